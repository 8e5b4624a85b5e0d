/*
 * Emits wood logs on a timer. Every _Interval seconds it instantiates _WoodLog under the level
 * object and, if the log has a SplineControl, starts it on _LogSpline at _Speed.
 */
using UnityEngine;

public class ObSaw : MonoBehaviour
{
	public float _Interval;
	private float mTimer;
	private bool mEmit;
	
	public GameObject _WoodLog;
	public GameObject _Stack;
	public Transform _LogSpline;
	public float _Speed;
	
	// Use this for initialization
	void Start () 
	{
		mTimer = _Interval;
		mEmit = true;
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		// Nothing is emitted without a spline.
		if(mEmit && _LogSpline!=null)
		{
			mTimer -= Time.deltaTime;
			
			if(mTimer <= 0)
			{
				// Resetting instead of subtracting means a long frame spawns at most one log and
				// drops the leftover time.
				mTimer = _Interval;
				
				GameObject aWoodLog = (GameObject)Instantiate(_WoodLog)  ;
				aWoodLog.transform.parent = BeaversManager.pInstance.pLevelObject.transform;
							
				SplineControl aSplineControl = aWoodLog.GetComponent<SplineControl>();
	
				if( aSplineControl != null )
				{
					aSplineControl.SplineObject = _LogSpline;
					aSplineControl.ResetSpline() ;
					aSplineControl.SetPosOnSpline(0);
					aSplineControl.Speed = _Speed;
				}
			}
		}
	}
}

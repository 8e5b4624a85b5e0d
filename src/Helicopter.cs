/*
 * Plays the helicopter's ambient sound and slows it at the end of the level. Start uses ObFloat on
 * the same object, falling back to SplineControl, and registers the helicopter with
 * BeaversManager. Once the level ends and structure checking is on, Update disables the float
 * mover or lowers the spline speed each frame until it reaches idle velocity. OnDisable stops the
 * ambient and destroys the renderers' material instances.
 */
using UnityEngine;

//attach this script to any glocal object

public class Helicopter : MonoBehaviour
{
	private ObFloat mHelicopterFloat;
	private SplineControl mHelicopterSpline;
	
	private Vector3 mExtremeYPos = new Vector3();
	
	private bool mIsAmbientSet;
	
	public float _SpeedReduceRate=0.1f;
	
	void Start ()
	{
		mHelicopterFloat = this.gameObject.GetComponent<ObFloat>();
		if(mHelicopterFloat==null)
		{
			mHelicopterSpline = this.gameObject.GetComponent<SplineControl>();
		}
		else
		{
			// The lowest point is the start position minus the absolute vertical float speed; it
			// stays zero when there is no ObFloat.
			mExtremeYPos = this.gameObject.transform.position - new Vector3(0.0f,Mathf.Abs(mHelicopterFloat._Speed.y),0.0f);
		}
 		BeaversManager.pInstance.pHelicopterRef = this ;
	}

	void Update ()
	{
		//play ambient
		if(!mIsAmbientSet)
		{
			BeaversSoundManager.pInstance.PlayHelicopterAmbient();
			mIsAmbientSet = true;
		}
		
		//for level ending
		if(BeaversManager.pInstance.pIsLevelEnd && BeaversManager.pInstance.pCheckStructureStatus)
		{
			if(mHelicopterFloat!=null)
			{
				mHelicopterFloat.enabled=false;
			}
			else if(mHelicopterSpline!=null)
			{
				if(mHelicopterSpline.Speed > BeaversManager.pInstance._ObjectIdleVelocity){
					// Speed drops per frame, not per second: from 5 with rate 0.1 and idle 1, it
					// takes about 40 frames.
					mHelicopterSpline.Speed -= _SpeedReduceRate;
					if(mHelicopterSpline.Speed <= BeaversManager.pInstance._ObjectIdleVelocity){
						mHelicopterSpline.enabled=false;
					}
				}
			}
		}		
	}
	
	//stop ambient
	void OnDisable()
	{
		BeaversSoundManager.pInstance.StopHelicopterAmbient();
		
		//destroy material
		Renderer[] aChildren= this.gameObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer child in aChildren)
		{
			foreach(Material mat in child.materials)
			{
				Destroy(mat);
			}
		}
		
	}
	

	public Vector3 GetExtremePos()
	{
		return mExtremeYPos;
	}
	

}

/*
 * When ObImpact destroys the object, enables ScoreScale on each listed message object, but only
 * when a message string is set.
 */
using UnityEngine;

public class ObDestroy : MonoBehaviour
{
	public GameObject[] _MsgObjs;
	public string _Message;
	public float _ExplosionForce = 50.0f;
	
	private ObImpact mImpact;
 
	//===================================
	// Use this for initialization
	void Start () 
	{
  		mImpact = (ObImpact)this.gameObject.GetComponent(typeof(ObImpact));
	}
	
	
	/// <summary>
	/// pIsDestroying tells a real destruction apart from scene teardown.
	/// </summary>
	void OnDestroy()
	{
		//IMP NOTE:CALLED ON LEVEL UNLOAD TOO

		if(mImpact != null && mImpact.pIsDestroying)
        {
            ApplyExplosionForce ();
        }
	}
	
	private void ApplyExplosionForce()
	{
		if(!string.IsNullOrEmpty(_Message))
		{
			
			foreach(GameObject msgObj in _MsgObjs)
			{
				if(msgObj!=null)
				{
					ScoreScale aScoreScale = (ScoreScale)msgObj.GetComponent(typeof(ScoreScale));
					aScoreScale.enabled=true;
				}
			}
		}
	 
	}
}

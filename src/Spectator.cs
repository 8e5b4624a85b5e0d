/*
 * Crowd member that registers on the manager's message list until destroyed, turns its head toward
 * the ammo in flight or else the beaver, and plays, stops or resets its celebrate animation.
 */
using UnityEngine;

public class Spectator : MonoBehaviour 
{
	public string _CelebrateAnim;
	public string _HeadPath = "MainRoot/Root/HeadAim/Head";
	private Transform mHead;
	
	void Start () 
	{
		mHead = gameObject.transform.Find(_HeadPath);
		
		BeaversManager.pInstance._MsgObjectList.Add(this.gameObject);
	}
	
	void Update()
	{
		if(BeaversManager.pInstance.pBeaverObj != null && mHead != null)
		{
			if(BeaversManager.pInstance._AmmoInFlight != null)
			{
				mHead.LookAt(BeaversManager.pInstance._AmmoInFlight.transform);
			}
			else
			{
				mHead.LookAt(BeaversManager.pInstance.pBeaverObj.transform);
			}
		}
	}
	
	void StopAnim()
	{
		gameObject.animation.Stop(_CelebrateAnim);
	}
	
	void LevelReset()
	{
		// Sampling the clip at time 0 restores its first pose before stopping, so the spectator
		// does not stay frozen mid-celebration.
		gameObject.SampleAnimation(gameObject.animation.GetClip(_CelebrateAnim), 0);		
		gameObject.animation.Stop(_CelebrateAnim);
	}
	
	void OnDestroy()
	{
		BeaversManager.pInstance._MsgObjectList.Remove(this.gameObject);		
	}
	
	void EnemiesCleared()
	{
		gameObject.animation[_CelebrateAnim].wrapMode = WrapMode.Loop;
		gameObject.animation.Play(_CelebrateAnim);
	}
	
}

using UnityEngine;

public class AmmoSwapPath : MonoBehaviour {
    public float pSwapDuration;
	Vector3 mStartPos;
	Vector3 mTargetPos;
	float mElapsedTime;
	bool mIsSwapTriggered;
	Vector3 mCenter;
	Transform mObjTransform;
	GameObject mMessageObj;
	bool mIsTowardsLaunchPos;
	
	// Use this for initialization
	void Awake () 
	{
		// Stays off until TriggerSwap, so Update costs nothing while idle.
		enabled = false;
        mObjTransform = gameObject.transform;
	}	
	
	public void TriggerSwap( Vector3 startPos, Vector3 targetPos, GameObject messageObj, bool isTowardLaunchPos)
	{		
		//Turn on the system		
		mIsTowardsLaunchPos = isTowardLaunchPos;
		mMessageObj = messageObj;
		enabled = true;
        mStartPos = startPos;
		mTargetPos = targetPos;
		mElapsedTime = 0;
		mIsSwapTriggered = true;
		// The arc pivots around the midpoint; slerping the offsets from it gives a curved path,
		// not a straight one.
		mCenter = (mStartPos + mTargetPos)/2;
        
	}
	
	void Update () 
	{
		if (mIsSwapTriggered)
		{
			mElapsedTime += Time.deltaTime;
			float percentage = mElapsedTime/ pSwapDuration;			
			//To maintain the balance of slerping height when object moves to the SwapLaunch Point from the TailOfBeaver
			if (percentage < 1)
			{
				// Lowering the pivot every frame raises and flattens the arc. Because this runs
				// per frame, the shape depends on frame rate.
				mCenter-= new Vector3(0, 0.1f,0); ///The vector jus lowers the arc of the movement (hover above the tail)
				
				Vector3 relativeStartPos = mStartPos - mCenter;
				Vector3 relativeTargetPos = mTargetPos - mCenter;				
				
				mObjTransform.position = Vector3.Slerp(relativeStartPos, relativeTargetPos, percentage);
				mObjTransform.position += mCenter;
			}
			else
			{				
				if(mIsTowardsLaunchPos)
				{					
					// Snaps to the tail's current position in case the tail moved during the
					// flight.
					mObjTransform.position = BeaversManager.pInstance.pBeaverTailTransform.position;
				}
				else
				{
					mObjTransform.position = mTargetPos;
				}
	
				// The message is sent after the final position is set, so the receiver sees the
				// object already in place.
				mMessageObj.SendMessage("SetAmmoOnLaunchStatus", mIsTowardsLaunchPos, SendMessageOptions.DontRequireReceiver);		
				mIsSwapTriggered = false;
				enabled = false;
			}			
		}
	}
}

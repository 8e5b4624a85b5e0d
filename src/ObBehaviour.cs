/*
 * Feeds this rigidbody into the level's stability check and freezes it once the level-end screen
 * shows.
 */
using UnityEngine;

public class ObBehaviour : MonoBehaviour
{
	private Rigidbody mObjRigidBody ;
  
	//===================================
	// Use this for initialization
	void Start () 
	{
		mObjRigidBody = (Rigidbody)this.gameObject.GetComponent(typeof(Rigidbody));
	}
	
	//===================================
	// Update is called once per frame
	void Update () 
	{
		//check structure stability
		if(BeaversManager.pInstance.pCheckStructureStatus)
		{
			// This can only lower the shared flag: one body at or above idle velocity makes it
			// false.
			BeaversManager.pInstance.pIsStructureStable = (BeaversManager.pInstance.pIsStructureStable) 
															&& (mObjRigidBody.velocity.magnitude < BeaversManager.pInstance._ObjectIdleVelocity);
		}
	}
	
	void LateUpdate()
	{
		// Kinematic bodies ignore forces, so the structure stays still behind the end screen.
		if(!mObjRigidBody.isKinematic && UiBeavers.pInstance.IsLevelEndScreenVisible())
		{
			mObjRigidBody.isKinematic=true;	
		}
	}
}

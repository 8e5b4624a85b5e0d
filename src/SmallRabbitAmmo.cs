/*
 * Small rabbit that, after its first collision, stops its Fly animation and waits until its speed
 * falls below the manager's idle velocity, then destroys itself and spawns an explosion particle
 * where it stood.
 */
using UnityEngine;

public class SmallRabbitAmmo : MonoBehaviour 
{
	public GameObject _ExplodeParticle;
	public int _ExplodeParticlePriority;
	
	private Rigidbody mObjRigidBody;
	private bool mCheckIdle; 
	
	void Start () 
	{
		mObjRigidBody = gameObject.rigidbody;	
	}
	
	void Update () 
	{
		if(mCheckIdle)
		{
			if(mObjRigidBody.velocity.magnitude < BeaversManager.pInstance._ObjectIdleVelocity)
			{
				Destroy(this.gameObject);
				if(_ExplodeParticle != null)
				{
					PrParticleManager.pInstance.CreateParticle(_ExplodeParticle, _ExplodeParticlePriority, transform.position);				
				}
			} 
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(mObjRigidBody != null)
		{
			mCheckIdle = true;
			if(animation.IsPlaying("Fly"))
			{
				animation.Stop();
			}
		}
	}

}

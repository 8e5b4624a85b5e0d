/*
 * Squirrel ammo swaps itself for a flying copy at launch: Update instantiates _FlySquirrelObj with
 * the same impulse, hands it the in-flight role and deactivates the standing object, which the
 * copy destroys when it is itself destroyed. A single tap then boosts the flyer along its current
 * heading and frees the next shot.
 */
using UnityEngine;

public class SquirrelAmmo : BeaverAmmunition 
{
	public GameObject _FlySquirrelObj;
	public GameObject _ReleaseParticles;
	public int _ReleaseParticlePriority;
	
	public float _ForceOnDown = 80;
	public float _ForceOnUp = 100;
	
	private bool mIsTapped;
	private GameObject mStandAmmoRef;
	private bool mIsFlySet;
	private GameObject mSpeedTrail;

	public override void Start ()
	{
		base.Start();
		// Only the flying copy has mStandAmmoRef set, because its fields are assigned right after
		// Instantiate and before its Start runs.
		if(mStandAmmoRef != null) mAmmoRigidBody.isKinematic = false;
	}
	
	public override void Update ()
	{
		base.Update ();
		if(mIsAmmoInFlight && !mIsFlySet)
		{
			InstantiateFlySquirrel();
		}	
		
		if(pIsAmmoInFlight)
		{
			mObjTransform.LookAt(mObjTransform.position + mAmmoRigidBody.velocity.normalized);
		}
	}
	
	public override void OnTapInFlight (Vector3 mouspos)
	{
		base.OnTapInFlight (mouspos);
		if(!mIsTapped)
		{
			Vector3 forceDirection = rigidbody.velocity.normalized;
			rigidbody.velocity = Vector3.zero;
			float force = 0;	
			
			// Heading upward uses _ForceOnUp (100 by default), otherwise _ForceOnDown (80);
			// velocity was zeroed first, so the impulse alone sets the new speed.
			if(forceDirection.y > 0)
			{ 
				force = _ForceOnUp;
			}
			else 
			{
				force = _ForceOnDown;
			}
			rigidbody.AddForce(forceDirection * force, ForceMode.Impulse);
			mIsTapped = true;
			BeaversSoundManager.pInstance.PlaySquirrelSpeedSnd();
						
			if(mTrailRenderer != null) mTrailRenderer.enabled = false;

			StartTrail();
			BeaversManager.pInstance.pIsAmmoShootAllowed = true;
		}
	}
	
	void StartTrail()
	{
		if(_ReleaseParticles != null)
		{
			mSpeedTrail = PrParticleManager.pInstance.CreateParticle(_ReleaseParticles, _ReleaseParticlePriority, mObjTransform.position);
			if(mSpeedTrail != null)
			{
				mSpeedTrail.transform.parent = gameObject.transform;
			}
		}
	}
	
	void InstantiateFlySquirrel()
	{
		GameObject flySquirrelObj = (GameObject)Instantiate(_FlySquirrelObj, mObjTransform.position, mObjTransform.localRotation);
		SquirrelAmmo flySquirrelAmmo = flySquirrelObj.GetComponent<SquirrelAmmo>();
		Rigidbody flyObjRigidbody = flySquirrelObj.rigidbody;
		flyObjRigidbody.AddForce(pAppliedForce, ForceMode.Impulse);
		flySquirrelAmmo.PlayAnim("Fly");
		flySquirrelAmmo.mStandAmmoRef = gameObject;
		flySquirrelAmmo.mIsAmmoInFlight = true;
		// Setting mIsFlySet stops the copy from spawning another flyer in its own Update.
		flySquirrelAmmo.mIsFlySet = true;
		flySquirrelAmmo.mIsLaunched = true;
		flySquirrelObj.transform.parent = mObjTransform.parent;
		gameObject.SetActiveRecursively(false);
		BeaversManager.pInstance._AmmoInFlight = flySquirrelAmmo;
	}
	
	void OnDestroy()
	{
		if(mStandAmmoRef != null)
		{
			Destroy(mStandAmmoRef);
		}
	}
	
	public override void OnCollisionEnter(Collision collision)
	{
		base.OnCollisionEnter (collision);
		// Collision ends the speed trail, which was parented to the squirrel so that it follows
		// it.
		if(mSpeedTrail != null)
		{
			Destroy(mSpeedTrail);
			mSpeedTrail = null;
		}
	}
}

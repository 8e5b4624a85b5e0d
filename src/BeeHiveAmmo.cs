/*
 * Makes a beehive projectile that explodes either when tapped in flight or a set time after its
 * first collision while its rigidbody is not kinematic. Exploding calls DestroyAmmo, applies area
 * force and damage through ExplosionManager, spawns blast particles when a prefab is set, and
 * plays the blast sound. A tap also has BeaversManager check the remaining ammo, re-enables
 * shooting and starts the camera focus countdown.
 */
using UnityEngine;

public class BeeHiveAmmo : BeaverAmmunition
{
	public float _ExplosionForce = 100;
	public float _ExplosionRadius = 30;
	public float _BeeHiiveCountDownTime = 2;
	public GameObject _BlastParticles;
	public int _BlastParticlePriority;
	public float _DamageAmountAtCenter=50;
	public float _DamageAmtPercentageAtRadius=10;

	bool mIsTapped = false;
	bool mIsBeehiveCountDownStarted = false;
	float mTimer = 0.0f;
    Rigidbody[] mRigidBodyArray;
    bool mIsRigidbodyArrayPopulated = false;
	
	public override void OnTapInFlight (Vector3 mouspos)
	{
		if (!mIsTapped) 
		{
			// Set before exploding, so repeated taps run the tap path only once.
			mIsTapped=true;//so that on OnTapInFlight can't be executed again
			ExplodeBeehive();

			BeaversManager.pInstance.CheckAmmoCleared ();//Check whether to spawn the next ammo or the user has cleared all the ammunition available for shooting.
			BeaversManager.pInstance.pIsAmmunitionDragged = false;
			BeaversManager.pInstance.pIsAmmoShootAllowed = true;
			CameraMovement.pInstance.StartFocusCountDown();
		}
	}

	public override void Update ()
	{
		base.Update();
        if (mIsBeehiveCountDownStarted) 
		{
			mTimer += Time.deltaTime;
			// With the default of 2, the explosion fires on the first frame where the accumulated
			// time exceeds 2 seconds.
			if (mTimer > _BeeHiiveCountDownTime) 
			{
				ExplodeBeehive();
                return;
			}
		}
	}

	void ExplodeBeehive(){
		DestroyAmmo ();
        ExplosionManager.pInstance.ExplodeObject(_ExplosionForce, mObjTransform.position, _ExplosionRadius, _DamageAmtPercentageAtRadius, _DamageAmountAtCenter);
		ShowExplosionEffect ();
		BeaversSoundManager.pInstance.PlayBeehiveBlast ();
	}

	/// <summary>
	/// Shows the blast effect at the beehive position
	/// </summary>
	void ShowExplosionEffect()
	{
		if (_BlastParticles != null) 
			PrParticleManager.pInstance.CreateParticle (_BlastParticles,_BlastParticlePriority,mObjTransform.position);
	}

	public override void OnCollisionEnter (Collision collision)
	{
		base.OnCollisionEnter (collision);
		// Only the first non-kinematic collision arms the countdown; later hits do not restart the
		// timer.
		if (!mIsBeehiveCountDownStarted && !mAmmoRigidBody.isKinematic) {
			mIsBeehiveCountDownStarted = true;
		}
	}
}

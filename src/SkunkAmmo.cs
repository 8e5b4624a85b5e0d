using UnityEngine;

/// <summary>
/// Stink bomb derives from beaveramo 
/// imparts constant force on tap
/// </summary>
public class SkunkAmmo : BeaverAmmunition
{
	//release particles instantiate on tap
	public GameObject _ReleaseParticles;
	public int _ReleaseParticlePriority;
	
	//force to be imparted on tap
	public float _ChangeForceOnTap = 50;
	//duration of force application on screen tap
	public float _ForceApplyTime = 0.5f;
	//max number of taps allowed in a round of shift
	public int _AllowedTapCount = 3;
	
	//tap counter to evaluate number of forces created on tap in air
	private int mTapCounter;
	//timer object
	private float mTimer;
	private Vector3 mTargetLocation;
	private bool mHasCollided;
	private Vector3 mForceDirection;
	private bool mIsTapped;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	public override void Start ()
	{
		base.Start ();
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	public override void Update ()
	{
		base.Update ();
	}
	
	/// <summary>
	/// Fixeds the update.
	/// </summary>
	public void FixedUpdate()
	{
		if(pIsAmmoInFlight)
		{
			// Faces the skunk along its velocity during flight.
			mObjTransform.LookAt(mObjTransform.position + mAmmoRigidBody.velocity.normalized);
		}
		
		if(mIsTapped)
		{
			mAmmoRigidBody.AddForce(mForceDirection * _ChangeForceOnTap, ForceMode.Force);
			// Time.deltaTime inside FixedUpdate gives the fixed step, so the force lasts about
			// _ForceApplyTime seconds; at 0.5 s and a 0.02 s step that is 25 pushes.
			mTimer += Time.deltaTime;
			if(mTimer >= _ForceApplyTime)
			{
				mIsTapped = false;
			}
		}
	}

	/// <summary>
	/// Raises the tap in flight event.
	/// </summary>
	/// <param name='mouspos'>
	/// Mouspos.
	/// </param>
	public override void OnTapInFlight (Vector3 mouspos)
	{
		// No more taps count after the first hit or after the tap limit.
		if(pIsAmmoInFlight && !mHasCollided && mTapCounter < _AllowedTapCount)
		{
			mTapCounter++;
			Vector3 hitPoint = CameraMovement.pInstance.GetScreenToWorldPos(mouspos);
			mForceDirection = Vector3.Normalize(hitPoint - transform.position);
			mObjTransform.LookAt(hitPoint, Vector3.up);
			// Velocity is cleared so the push starts from rest toward the tapped point.
			mAmmoRigidBody.velocity = Vector3.zero;
			InstantiateReleaseParticles();
			BeaversSoundManager.pInstance.PlaySkunkParticlesSnd();
			mIsTapped = true;
			mTimer = 0;
			// The last allowed tap unlocks the next shot.
			if(mTapCounter == _AllowedTapCount)
			{
				BeaversManager.pInstance.pIsAmmoShootAllowed = true;
			}
		}
	}
	
	/// <summary>
	/// Raises the collision enter event.
	/// </summary>
	/// <param name='collision'>
	/// Collision.
	/// </param>
	public override void OnCollisionEnter(Collision collision)
	{
		base.OnCollisionEnter(collision);
		if(pIsAmmoInFlight)
		{
			// A hit cancels any push still running and blocks later taps.
			mHasCollided = true;
			mTimer = 0;
			mIsTapped = false;
		}
	}
	
	/// <summary>
	/// Instantiates the release particles.
	/// </summary>
	void InstantiateReleaseParticles()
	{
		if(_ReleaseParticles != null)
		{
			PrParticleManager.pInstance.CreateParticle(_ReleaseParticles, _ReleaseParticlePriority, mObjTransform.position);
		}
	}
}

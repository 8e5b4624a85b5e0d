/*
 * Spawns up to _NumberOfSmallRabits small rabbits from the flying ammo, one per tap, each pushed
 * away with an impulse; the last spawn lets the player shoot again.
 */
using UnityEngine;

public class RabbitAmmo : BeaverAmmunition
{
	public GameObject _SmallRabbit;
	public float _LaunchInterval = 0.5f;
	public float _RabbitVelocityForLaunch = 100;
	public int _NumberOfSmallRabits = 3;
	public Vector3 _SmallRabbitFirePos = new Vector3(0, -0.5f, 0);
	public Vector3 _SmallRabbitFireDirection = new Vector3(0.6f, -1, 0);
	
	private int mLaunchedRabbitNumber = 0;
	
	public override void OnTapInFlight (Vector3 mouspos)
	{
		if(pIsAmmoInFlight && mLaunchedRabbitNumber < _NumberOfSmallRabits)
		{
			LaunchRabbit();
			mLaunchedRabbitNumber++;
			if(mLaunchedRabbitNumber == _NumberOfSmallRabits)
			{
				BeaversManager.pInstance.pIsAmmoShootAllowed = true;
			}
		}
	}
	
	private void LaunchRabbit()
	{
		GameObject smallRabbitObj = (GameObject)Instantiate(_SmallRabbit, mObjTransform.position + _SmallRabbitFirePos, Quaternion.identity);
		smallRabbitObj.transform.localEulerAngles = _DefaultOrientation;
		smallRabbitObj.transform.parent = mObjTransform.parent;
		// An impulse of velocity times mass changes velocity by _RabbitVelocityForLaunch along an
		// unnormalized direction, so 100 with (0.6, -1, 0) gives a speed of about 116.6.
		float force = _RabbitVelocityForLaunch * smallRabbitObj.rigidbody.mass;
		// Copying the constraints keeps each spawn locked to the same axes as this ammo.
		smallRabbitObj.rigidbody.constraints = mAmmoRigidBody.constraints;
		smallRabbitObj.rigidbody.AddForce(_SmallRabbitFireDirection * force, ForceMode.Impulse);
		
		BeaversSoundManager.pInstance.PlayAmmoLaunchSnd(AmmoType.SMALL_RABBIT);
	}
	
}

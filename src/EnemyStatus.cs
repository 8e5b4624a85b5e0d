using UnityEngine;

/// <summary>
/// Status for the enemy
/// Handles the direction of the basics impact for the enemy also.
/// Plays the victory animation if the game is cleared
/// </summary>
public class EnemyStatus : ObImpact 
{
	/* 
	 * Animation component for enemy
	 */
	private Animation mEnemyAnimation;	

	/* 
	 * Flag to track if the victory animation is played
	 */
	private bool mIsVictoryAnimPlayed = false;

	/* 
	 * To track the Enemy idle time
	 */
	private float mIdleInvokeCounter = 0f;

	/*
	 * For random time interval
	 */
	private float mRandomInterval;

	/*
	 * For tracking idle clip number
	 */
	private int mCurrentIdleClipNum = 0;
	
	/* 
	 * Method to set the data on initialisation
	 */
	public override void Start ()
	{
		// Runs before the enemy flags are set so they override what base.Start assigns.
		base.Start();
		_IsEnemyObj = true;
		_DestructableType = ObjectType.ENEMY;
		
		// The flag makes sure each enemy is counted once, even if Start runs again.
		if(!mIsEnemyCountSet)
		{
			BeaversManager.pInstance.pEnemyCount ++;
			mIsEnemyCountSet = true;
		}
		
		mEnemyAnimation = gameObject.animation;
		PlayAnim("Idle");
		SetRandomInterval();
	}
	
	void Update()
	{		
		// Idle sounds play only while ammo remains and the enemy is on screen, so enemies out of
		// view stay silent.
		if(BeaversManager.pInstance.pAmmosCount != 0 && CameraMovement.pInstance.IsVisibleOnScreen(mObjTransform.position))
		{
			mIdleInvokeCounter += Time.deltaTime;
			
			//enemy idle sound
			if(mIdleInvokeCounter >= mRandomInterval)
			{
				BeaversSoundManager.pInstance.PlayEnemyIdleSnd();
				mIdleInvokeCounter = 0f;
				SetRandomInterval();			
			}
		}
	}
	
	/* 
	 * Plays the victory animation when all ammunitions are cleared 
	 * and the game is cleared for successful
	 */
	public override void LateUpdate()
	{
		base.LateUpdate();
		//When all enemies destroyed and fails to destroy all the structure
		//Checking using a flag for checking whether the victory animation played or not 
		if(!mIsVictoryAnimPlayed && BeaversManager.pInstance.pAmmosCount == 0 && BeaversManager.pInstance.pIsStructureStable)
		{			
			PlayAnim("Victory");
			mIsVictoryAnimPlayed = true;
		}
	}
	
	/// <summary>
	/// Plays the animation.
	/// </summary>
	/// <param name="animName">Animation name.</param>
	private void PlayAnim(string animName)
	{
		if(!mEnemyAnimation)
		{
			return;	
		}
		mEnemyAnimation.Play(animName);
		// A random start point desynchronises enemies that play the same clip.
		mEnemyAnimation[animName].normalizedTime = Random.Range(0f, 1f);
	}
	
	/// <summary>
	/// Sets the random interval between idle animation and idle sound
	/// </summary>
	private void SetRandomInterval ()
	{
		// Each wait is drawn anew between the sound manager's lower and upper bounds.
		mRandomInterval = Random.Range(BeaversSoundManager.pInstance._EnIdleInvokeLowerTime,BeaversSoundManager.pInstance._EnIdleInvokeUpperTime);
	}
}

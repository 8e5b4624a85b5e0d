/*
 * Controls one projectile in a slingshot-style launch from a beaver's tail. It handles dragging it
 * against the tail, firing it with an impulse, following it with the camera, and removing it after
 * it lands. A press on an ammo resting on the launch position starts a drag. Update then moves the
 * ammo and stretches the tail until release, and MouseUp applies the launch force and hands the
 * ammo to the shared BeaversManager as the one in flight. LateUpdate drops trajectory dots and
 * drives the camera for that ammo. OnCollisionEnter ends the flight, arms the destroy timers and
 * grades the hit. Much of this state is mirrored in BeaversManager flags, such as
 * pIsAmmunitionDragged, pIsAmmoShootAllowed and _AmmoInFlight.
 */
using UnityEngine;

[RequireComponent (typeof(Rigidbody))]
public class BeaverAmmunition : MonoBehaviour 
{
	/// <summary>
	/// Together with mTimeInterval and mMaximumPowerTrailLength, this sets up the dotted power
	/// trail in SetPositionOfPowerTrail: up to 75 dots, each 1/45 s apart along the arc.
	/// </summary>
	private int			mPowerTrailArrayLength	=	75;
    private int         mTimeInterval  = 45;
	private float		mMaximumPowerTrailLength=	6.8f;
	/// <summary>
	/// Minimum XY distance the ammo must travel before LateUpdate drops another trajectory dot.
	/// </summary>
	private float 		mTrailGap;
	private float 		mCatapultLength;
    private GameObject  mTrailObj;
	private Vector3 	mNewAmmoPos;
	private Vector3		mousePos;
	private Vector3		mForceVector;
	private GameObject[]mPowerIndicatorObjArray;
	
	private Collider	mAmmoCollider;
	private Quaternion	mInitialOrientation;
	
	protected TrailRenderer mTrailRenderer;
	protected bool		mIsLaunched;
	protected bool		mIsAmmoInFlight;
	private int			mIndexInList;
	
	private Vector3		mIdlePosition;
	private bool		mIsAmmoOnTailDragged;
	private bool		mIsAmmoDragged;
	
	private Vector2		mPrevTrailPos;
	
	private bool		mIsInited;
	private Vector3		mTargetPoint;		
	private Vector3		mMoveDirection;
	/// <summary>
	/// Time.time at launch; OnCollisionEnter ignores contacts for _CollisionCheckTime seconds after
	/// it. Before any launch it is 0, so the window counts from scene start.
	/// </summary>
	private float 		mTimeOnRelease;

	[System.NonSerialized]		
	public Transform	mObjTransform;
	
	private Transform	mLaunchPosRef;
	private bool		mIsAmmoOnLaunchPos;
	
	private Vector3		mSaveVelocity;
    private AmmoSwapPath mAmmoSwapTraj;
	private float		mSwapSpeed;
	
	private Vector3     mDragInitPos;
	[System.NonSerialized]
    public Vector3		pAppliedForce;

	private Animation	mAmmoAnimation;
	private Transform	mRootTransform;
	public	bool		pIsAmmoSwitchingPos;
	private bool		mIsDestroyTimerTriggered;
	private float		mDestroyTimer;
	private AmmoStand	mAlternateObjRef;	

	public	string		_RootName			=	"Root_J";
	public	GameObject	_ScoreParticles;

    public	bool		pIsAmmoInFlight
    {
        get
        {
            return mIsAmmoInFlight;
        }
    }

    public AmmoType    _AmmoType;
    public	int			_AmmoLeftScore      =   1000;

	public  Vector3     _DefaultOrientation =   new Vector3(0,90,0);
	public	Vector3		_IdlePositionOffset	=	new Vector3(0,0,0);
    public float        _AmmoIdleVelocity   =   0.25f;
    public	float		_ForceDestroyTime	=	15.0f;

	public	GameObject	_DestroyParticle;
	public	int			_DestroyParticlePriority;
	
	public	GameObject	_ImpactParticles;
	public	int			_ImpactParticlePriority;
	public float		_CollisionCheckTime	=	0.5f;
	
	/// <summary>
	/// Counts down while above zero and forces DestroyAmmo when it reaches zero, whether or not the
	/// ammo has come to rest.
	/// </summary>
	private float		mForceDestroyTimer;

	[System.NonSerialized]
    public GameObject	pReplacementObj;
	
	[System.NonSerialized]
	public	Rigidbody	mAmmoRigidBody	=	null;
	[System.NonSerialized]
	public  bool		pIsBeehive;

    public int pIndexInList
    {
        get { return mIndexInList; }
        set { mIndexInList = value; }
    }

	public Vector3		pIdlePosition
    {
		get { return mIdlePosition;		}
        set { mIdlePosition = value;    }
    }

	/// <summary>
	/// Reports the live drag flag (mIsAmmoDragged), not mIsAmmoOnTailDragged.
	/// </summary>
	public	bool		pIsAmmoOnTailDragged
	{
		get
		{
			return mIsAmmoDragged;
		}
	}

    public	bool		pIsAmmoOnLaunchPos
    {
        set
        {
            mIsAmmoOnLaunchPos = value;
        }
    }

	private bool		mIsAmmoHitStatusSet;
	private bool		mAmmoHitFailed;

	/// <summary>
	/// Caches components on wake. The root bone's world rotation is stored after
	/// _DefaultOrientation is applied, so PlayAnim can restore that pose before each clip.
	/// </summary>
	private void Awake()
    {
        mObjTransform               = this.gameObject.transform;
		mAmmoCollider 				= mObjTransform.GetComponentInChildren<Collider>();
		mAmmoAnimation				= this.gameObject.animation;
        mObjTransform.localEulerAngles   = _DefaultOrientation;
		mRootTransform				= mObjTransform.Find(_RootName);
		mInitialOrientation			= mRootTransform.rotation;
		mAmmoRigidBody				= this.gameObject.rigidbody;
		mTrailRenderer				= this.GetComponentInChildren<TrailRenderer>();
	}
	
	/// <summary>
	/// The constraints keep the ammo in the XY plane and let it spin only around Z. It stays
	/// kinematic until MouseUp releases it. The idle setup, swap path and help check run only for
	/// an ammo that has no alternate stand reference and is not already flying.
	/// </summary>
	public virtual void Start() 
	{
		mAmmoRigidBody.constraints	=	RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		mAmmoRigidBody.isKinematic	= 	true;
		
		mPowerIndicatorObjArray	= new GameObject[mPowerTrailArrayLength];
		mLaunchPosRef			= BeaversManager.pInstance.pBeaverTailTransform;
		
		if (mAlternateObjRef	==	null && !mIsAmmoInFlight) 
		{
			mObjTransform.position		+=	_IdlePositionOffset;
			
			PlayAnim ("Idle");
            mAmmoSwapTraj               =   this.gameObject.AddComponent<AmmoSwapPath>();
			mAmmoSwapTraj.pSwapDuration	=	BeaversManager.pInstance._SwapDuration;
			
			mIdlePosition		= 	mObjTransform.position;
			
			ABAchievementManager.pInstance.UnlockAmmoAchievement(_AmmoType);

			//Help
			// The help pop-up for each ammo type is shown once: the stored flag flips from 0 to 1
			// after it is queued.
			int showHelp = PreviewLabs.PlayerPrefs.GetInt(_AmmoType.ToString() + "PopUpStatus", 0);
			if(showHelp == 0)
			{
				UiABHelp.pInstance.AddToAmmoHelpInstr(_AmmoType);
				PreviewLabs.PlayerPrefs.SetInt(_AmmoType.ToString() + "PopUpStatus", 1);
			}
		}
		
		mTrailObj 		= BeaversManager.pInstance._TrailObject;		
		mTrailGap		= BeaversManager.pInstance._TrailGap;

		mAmmoAnimation.wrapMode	=	WrapMode.Loop;
	}
	
	/// <summary>
	/// Each frame while unpaused, this does five things in turn. It keeps a resting loaded ammo
	/// pinned to the tail, follows the pointer during a drag, passes in-flight taps to
	/// OnTapInFlight, and runs the idle and forced destroy timers.
	/// </summary>
	public virtual void Update()
	{		
		if (BeaversManager.pInstance.pIsGamePaused)
		{
			return;
		}

		if (mIsAmmoOnLaunchPos && !mIsAmmoDragged)
		{
			SyncWithLaunchPos();
		}

		if (mIsAmmoDragged)
		{
			Vector3 mousePos	=	new Vector3();
			bool isMouseUp		=	false;
			
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// Mobile reads only the first touch; a touch the system cancels ends the drag as a
				// release does, so the next frame, with no touch, does not read one.
				Touch touch	=	Input.GetTouch(0);
				mousePos	=	touch.position;
				isMouseUp	=	(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled);
			}
			else
			{
				mousePos	=	Input.mousePosition;
				isMouseUp	=	Input.GetMouseButtonUp(0);
			}
			
			//If Enemies are cleared return Ammos back to backets		
			if (BeaversManager.pInstance.pIsEnemiesCleared)
			{
				mIsAmmoDragged							=	false;
				BeaversManager.pInstance.pIsAmmunitionDragged	=	false;
				
				BeaversManager.pInstance.ResetTail();
				
				BeaversManager.pInstance._AmmoInFlight	=	null;
				
				return;
			}
			
			// Clamps the pointer to a circle around where the drag began. For example, with a
			// radius of 1.5 and the pointer 3 units away, the ammo is placed 1.5 units along the
			// same direction.
			mNewAmmoPos		= GetScreenToWorldPos(mousePos);	
			mCatapultLength	= Vector3.Distance(mNewAmmoPos, mDragInitPos);
			
			if (mCatapultLength	> BeaversManager.pInstance._RadiusOFCatapult)
			{
				Vector3 dirVec	=	Vector3.Normalize(mNewAmmoPos - mDragInitPos);	
				mNewAmmoPos =	mDragInitPos + dirVec * BeaversManager.pInstance._RadiusOFCatapult;
			}			

			// The angle is measured between the beaver-to-ammo direction and world left. When it
			// reaches _MaxTailAngle the position is not updated, so the ammo stays where it was
			// last frame.
			Vector3 normVecBetween  = Vector3.Normalize(mNewAmmoPos - BeaversManager.pInstance.pBeaverObj.transform.position);
			float   angle           = Vector3.Angle(normVecBetween, Vector3.left);

			if (angle < BeaversManager.pInstance._MaxTailAngle)
			{
				mObjTransform.position = mNewAmmoPos;
				
				BeaversManager.pInstance.StretchTail(mDragInitPos - mObjTransform.position);				
			}
			
			if (isMouseUp)		
			{
				MouseUp();
				CameraMovement.pInstance.ResetMouseBtn();
			}
		}		
		
		if (mIsAmmoInFlight && Input.GetMouseButtonDown(0) && BeaversManager.pInstance.IsTapAllowed())
		{
			OnTapInFlight(Input.mousePosition);
		}
		
		// After the full _AmmoDestroyTime, an ammo still moving faster than _AmmoIdleVelocity
		// restarts the wait from 0 rather than being destroyed. Only a slow one is removed.
		if(mIsDestroyTimerTriggered)
		{
			mDestroyTimer	+=	Time.deltaTime;
			
			if(mDestroyTimer	>=	BeaversManager.pInstance._AmmoDestroyTime)
			{
				if(mAmmoRigidBody.velocity.magnitude > _AmmoIdleVelocity)
				{
					mDestroyTimer	=	0;
				}
				else
				{
					DestroyAmmo();
				}
			}
		}
		
		if(mForceDestroyTimer	>	0)
		{
			mForceDestroyTimer	-=	Time.deltaTime;
			
			if(mForceDestroyTimer	<=	0)
			{
				DestroyAmmo();
			}
		}		
	}
	
	/// <summary>
	/// Creates _PowerTrailObject dots as children of this ammo and fills mPowerIndicatorObjArray,
	/// which SetPositionOfPowerTrail then positions.
	/// </summary>
	private void PopulatePowerIndicatorArray()
	{
        for (int count = 0; count < mPowerTrailArrayLength; count++)
		{
			mPowerIndicatorObjArray[count]					= (GameObject)Instantiate(BeaversManager.pInstance._PowerTrailObject);
			mPowerIndicatorObjArray[count].transform.parent	= this.gameObject.transform;
		}
	}
	
	/// <summary>
	/// Samples projectile motion from the current position at t = count/45, with y adding -4.9·t².
	/// Once |x offset| passes 6.8, later dots are hidden and the point that crossed is still shown.
	/// For example, with velocity.x = 10, dot 31 (t ≈ 0.689, x ≈ 6.89) is the last one shown.
	/// </summary>
	private void SetPositionOfPowerTrail(Vector3 velocity)
	{
		float 	interval		=	0.0f;
		float 	xPos			=	transform.position.x;
		float 	yPos			=	transform.position.y;
		float	xValue			=	0.0f;
		
		bool	isLengthExceeded=	false;
		
		for (int count = 0; count < mPowerTrailArrayLength; count++)
		{
            if (isLengthExceeded)
            {
                mPowerIndicatorObjArray[count].SetActiveRecursively(false);
                continue;
            }
            else
            {
                interval = (float)count / mTimeInterval;
                xValue = velocity.x * interval;

                xPos = transform.position.x + xValue;
                yPos = transform.position.y + (velocity.y * interval + (-0.5f * 9.8f) * (interval * interval));

				if (Mathf.Abs(xValue) > mMaximumPowerTrailLength)
				{
					isLengthExceeded = true;
				}
				
				mPowerIndicatorObjArray[count].SetActiveRecursively(true);
                mPowerIndicatorObjArray[count].transform.position = new Vector3(xPos, yPos, transform.position.z);
			}
		}
	}

	/// <summary>
	/// Runs after Update so the camera follows the position physics produced this frame. Only the
	/// ammo registered as _AmmoInFlight drives the camera and trail. Any other ammo just clears its
	/// launched flag.
	/// </summary>
	private void LateUpdate()
	{
		if (BeaversManager.pInstance.pIsGamePaused)
		{
			return;
		}
		
		if(BeaversManager.pInstance._AmmoInFlight	==	this)
		{		
			if (mIsLaunched && !CameraMovement.pInstance.pIsAmmunitionOutOfRange)
			{
				Vector3 velocity	= mAmmoRigidBody.velocity;
				
				CameraMovement.pInstance.FollowAmmunition(mIsAmmoInFlight, velocity, mObjTransform.position);
								
				if(CameraMovement.pInstance.pIsCamInUserControl)
				{
					// Once the user has taken over the camera and the ammo has landed, clearing
					// mIsLaunched stops this ammo from pulling the camera back.
					if (!mIsAmmoInFlight)
					{
						mIsLaunched	=	false;
					}
				}			
			}
			
			if (mIsAmmoInFlight)
			{
				Vector2 pos = new Vector2(mObjTransform.position.x, mObjTransform.position.y);
				
				if (Vector2.Distance(mPrevTrailPos, pos) > mTrailGap)
				{
					DrawTrajectory();
				}
				
				// Leaving range to the right of the view, where viewport x > 1, ends the flight
				// and schedules removal in 0.5 s. Leaving on another side keeps the ammo alive.
				if(CameraMovement.pInstance.pIsAmmunitionOutOfRange)
				{
					Vector3 viewportPoint = Camera.main.WorldToViewportPoint(mObjTransform.position);
					if(viewportPoint.x > 1.0f) ///Right of the view port
					{		
						mIsAmmoInFlight                     				= false;
						BeaversManager.pInstance.pIsAmmunitionDragged		= false;
						
						Invoke("DestroyAmmo",0.5f);
						
						CameraMovement.pInstance.StartFocusCountDown();
					}
				}
			}
		}
		else if(mIsLaunched)
		{
			mIsLaunched				= false;
		}
	}
	
	/// <summary>
	/// A DeathPlane contact removes the ammo at once. Any other contact hides the trail, ends the
	/// flight on the first hit and, except for beehives, arms both destroy timers. Contacts at or
	/// above _SoundTreshold are graded as a failed or successful hit for sound.
	/// </summary>
	public virtual void OnCollisionEnter(Collision collision)
	{	
		if (Time.time - mTimeOnRelease < _CollisionCheckTime)
		{
			return;
		}		
		
		if(collision.gameObject.tag	==	"DeathPlane")
		{
			CameraMovement.pInstance.StartFocusCountDown();
			
			DestroyAmmo();
			
			return;
		}
			
		if(mTrailRenderer	!=	null)
		{
			mTrailRenderer.enabled	=	false;
		}
		
		if (mIsAmmoInFlight)
		{	
			if (BeaversManager.pInstance._AmmoInFlight	==	this)
			{
				BeaversManager.pInstance.pIsAmmunitionDragged			=	false;
				BeaversManager.pInstance.pIsAmmoShootAllowed			=	true;

				CameraMovement.pInstance.GetFocusPos();
				
				// Only the ammo registered as in flight reopens shooting and asks for a structure
				// check, so a stale ammo landing late does not change the manager's state.
				BeaversManager.pInstance.pCheckStructureStatus			=	true;
			}
			
			mIsAmmoInFlight   			=   false;
			
			if(mAmmoAnimation.IsPlaying("Fly"))
			{
				mAmmoAnimation.Stop();
			}
			
			//Destroy in few seconds
			if(_AmmoType	!=	AmmoType.BEEHIVE)
			{
				mIsDestroyTimerTriggered	=	true;
				mForceDestroyTimer			= 	_ForceDestroyTime;
			}			
		}
		
		if(collision.impactForceSum.magnitude >= BeaversManager.pInstance._SoundTreshold)
		{
			if(_ImpactParticles	!=	null)
			{
				PrParticleManager.pInstance.CreateParticle(_ImpactParticles, _ImpactParticlePriority, mObjTransform.position);
			}

			//Check Ammo bounce off
			ObImpact oImpact			=	collision.gameObject.GetComponent<ObImpact>();
			
			bool	isHitFailed			=	false;
			
			// A hit fails when the target has no ObImpact, or when its current damage plus this
			// impact stays below _MaxThresholdDamage. For example, 20 + 30 < 60 is a failure.
			if(oImpact	==	null)
			{
				isHitFailed	=	true;
			}
			else if(oImpact.pCurrentDamage	+	collision.impactForceSum.magnitude	<	oImpact._MaxThresholdDamage)
			{
				isHitFailed	=	true;		
			}
			
			SetAmmoHitStatus(isHitFailed);
			
			if(mAmmoHitFailed)
			{
				BeaversSoundManager.pInstance.PlayAmmoFail(_AmmoType);
			}
			else
			{
				BeaversSoundManager.pInstance.SetHappySndCounter();
			}
		}
		
		// The hit status is cleared at the end of every collision, so SetAmmoHitStatus's
		// first-call-wins guard lasts only within one collision.
		mIsAmmoHitStatusSet	=	false;
	}
	
	/// <summary>
	/// Has two paths. An ammo already on the launch position starts a drag, unless enemies are
	/// cleared. Any other ammo is swapped onto the tail, but only when nothing is being dragged and
	/// the manager reports the ammos as settled.
	/// </summary>
	public void MouseDown()
	{
		if (mIsAmmoInFlight)
        {
			return;
        }
		
		if (mIsAmmoOnLaunchPos)
		{	
			if (!BeaversManager.pInstance.pIsEnemiesCleared)
			{
				if(!CameraMovement.pInstance.IsCamFocusOnBeaverPos())
				{
					CameraMovement.pInstance.ResetMouseBtn();
				
					CameraMovement.pInstance.SetCamFocusToBeaver();
				}
			
				mIsAmmoDragged									= 	true;
				BeaversManager.pInstance.pIsAmmunitionDragged	=	true;
				
				mAmmoRigidBody.isKinematic 			= 	true;
				// The drag anchor is the ammo's position at press time, and Update measures the
				// drag radius from it.
				mDragInitPos		   				=   mObjTransform.position;
			
				BeaversManager.pInstance.pInitTailPos = mLaunchPosRef.position;
				BeaversManager.pInstance.PlayBeaverAnim("Idle", false);
			
				BeaversManager.pInstance._AmmoInFlight = this;
				
				mIsAmmoOnTailDragged                   = true;
			}
		}
		else if(!BeaversManager.pInstance.pIsAmmunitionDragged	&&	BeaversManager.pInstance.IsAmmosSettled())
		{
			BeaversManager.pInstance.SwapAmmos();
			
			BeaversManager.pInstance.pAmmoOnTail	=	this.gameObject;			
			
			MoveToLaunch();
			PlayAnim("Pick");
		}
	}
	
	/// <summary>
	/// Releasing close to the beaver, within _CancelShotDistance of a point 0.25 above it, cancels
	/// the shot. mIsAmmoOnLaunchPos stays true, so Update snaps the ammo back onto the tail.
	/// </summary>
	private void MouseUp()
	{
        if (mIsAmmoDragged)
        {
			float  distance = Vector3.Distance(mObjTransform.position, BeaversManager.pInstance.pBeaverObj.transform.position	+	new Vector3(0,0.25f,0));
			
			BeaversManager.pInstance.pIsResetTail	=	true;		

			mIsAmmoDragged	=	false;	
			
			//Distance is too small cancel shot
			if (distance <= BeaversManager.pInstance._CancelShotDistance)
			{
				BeaversManager.pInstance.pIsAmmunitionDragged	=	false;
				
				return;
			}
			
			// These types keep pIsAmmoShootAllowed false until their flight ends in
			// OnCollisionEnter or DestroyAmmo.
			if(_AmmoType	==	AmmoType.RABBIT	||
				_AmmoType	==	AmmoType.SKUNK	||
				_AmmoType	==	AmmoType.SQUIREL	||
				_AmmoType	==	AmmoType.BEEHIVE)
			{
				BeaversManager.pInstance.pIsAmmoShootAllowed	=	false;
			}
			
			mIsAmmoOnLaunchPos		=	false;
			mAmmoRigidBody.isKinematic 	= 	false;
			
            // Impulse = speed × mass, so the velocity change equals velocityMagnitude whatever the
            // mass. For example, a pull of 2 units with a correction factor of 5 gives 10 units/s
            // toward pZeroPowerPosition.
            mForceVector	=	BeaversManager.pInstance.pZeroPowerPosition - mObjTransform.position;

            float velocityMagnitude = mForceVector.magnitude * BeaversManager.pInstance._VelocityCorrectionFactor;	
			mForceVector			=	Vector3.Normalize(mForceVector);

			float forceMagnitude	=	velocityMagnitude * mAmmoRigidBody.mass;
			pAppliedForce				=	forceMagnitude * mForceVector;
		
			mAmmoRigidBody.AddForce(pAppliedForce, ForceMode.Impulse);

			mIsLaunched    			=   true;
			mIsAmmoInFlight        	=   true;
		
			BeaversManager.pInstance.ClearPrevTrajectory();
			DrawTrajectory();
			
			BeaversManager.pInstance.TriggerNextAmmoCountDown();
			
			BeaversManager.pInstance.ChangeGhostTailPos();
			
			PlayAnim("Fly");
			BeaversManager.pInstance.CheckTailTension();

			BeaversSoundManager.pInstance.PlayAmmoLaunchSnd(_AmmoType);
			
			CameraMovement.pInstance.ResetOutOfRange();
			
			if(mTrailRenderer	!=	null && _AmmoType	!=	AmmoType.SQUIREL)
			{
				mTrailRenderer.enabled	=	true;
			}			

			// If the ammo came from an alternate stand, that stand is the object removed from the
			// idle list, and it is also removed from the ammo list.
			GameObject gObj = this.gameObject;
			if(mAlternateObjRef != null)
			{
				gObj = mAlternateObjRef.gameObject;
				BeaversManager.pInstance.RemoveAmmo(mAlternateObjRef.gameObject);
			}
			
			BeaversManager.pInstance.RemoveIdleAmmo(gObj);
			BeaversManager.pInstance.RemoveAmmo(this.gameObject);
			
			BeaversManager.pInstance._IsFirstAmmoLaunched		=	true;			
			
			ABAchievementManager.pInstance.UpdateAmmoShootAchievement();
			
			mTimeOnRelease			=	Time.time;
			mIsAmmoOnTailDragged    		=   false;
        }
	}
	
	/// <summary>
	/// Uses the ammo's depth in camera space as the screen point's z, so ScreenToWorldPoint lands
	/// on the ammo's own plane.
	/// </summary>
	private Vector3 GetScreenToWorldPos(Vector3 position)
	{
		position.z = Camera.main.transform.InverseTransformPoint(this.transform.position).z;
		return Camera.main.ScreenToWorldPoint(position);
	}
	
	/// <summary>
	/// Empty here; a derived ammo can override it to act on a tap during flight. Update calls it
	/// only while the ammo is in flight and BeaversManager allows taps.
	/// </summary>
	public virtual void OnTapInFlight(Vector3 mouspos)
	{
	}

	/// <summary>
	/// Records the dot's position so LateUpdate can measure the gap to the next one.
	/// </summary>
	private void DrawTrajectory()
	{
		//Allocate memory for trajectory object and set it position and parent
		
		GameObject trailObj =   InstantiateTrailObj(mTrailObj);
		
		mPrevTrailPos      =   new Vector2(trailObj.transform.position.x, trailObj.transform.position.y);
	}
	
	private GameObject InstantiateTrailObj(GameObject trailObj)
	{
		GameObject tmpObj               = (GameObject)Instantiate(trailObj);
		tmpObj.transform.position       = this.gameObject.transform.position;
		tmpObj.transform.parent         = BeaversManager.pInstance.pTrajectoryObj.transform;
		return tmpObj;
	}
	
	/// <summary>
	/// Clears mIsAmmoOnLaunchPos at once, so Update stops pinning the ammo to the tail while
	/// AmmoSwapPath moves it.
	/// </summary>
	public void MoveToTargetPosition(Vector3 targetPos, bool isTowardLaunchPos)
	{
		if (isTowardLaunchPos)
		{
			PlayAnim("Pick");
		}
		if (mAmmoSwapTraj != null && this.gameObject != null)
		{
			mAmmoSwapTraj.TriggerSwap(mObjTransform.position, targetPos, this.gameObject, isTowardLaunchPos);
		}
		mIsAmmoOnLaunchPos = false;
	}
	
	/// <summary>
	/// Arms the destroy timer in Update once speed is at or below _AmmoIdleVelocity.
	/// </summary>
	private void IsAmmoIdle()
	{
		if(mAmmoRigidBody.velocity.magnitude	<=	_AmmoIdleVelocity)
		{
			mIsDestroyTimerTriggered	=	 true;
		}					
	}

	/// <summary>
	/// Unity's Destroy takes effect at the end of the frame, so mObjTransform can still be read
	/// below for the particle and visibility checks. Any alternate stand object is destroyed with
	/// the ammo, and the manager's ammo count is decremented.
	/// </summary>
	public void DestroyAmmo()
	{
		Destroy(this.gameObject);
	
		if(_DestroyParticle	!=	null)
		{
			PrParticleManager.pInstance.CreateParticle(_DestroyParticle, _DestroyParticlePriority, mObjTransform.position);
		}

		if(this.mIsLaunched)
		{
			BeaversManager.pInstance.pIsAmmunitionDragged	=	false;
		}

		if(BeaversManager.pInstance._AmmoInFlight	==	this)
		{
			BeaversManager.pInstance.pIsAmmoShootAllowed	=	true;						
		}
		
		if(mAlternateObjRef	!=	null)
		{
			Destroy(mAlternateObjRef.gameObject);
		}

		BeaversManager.pInstance.DeductAmmoCount();

		if(CameraMovement.pInstance.IsVisibleOnScreen(mObjTransform.position))
		{
			BeaversSoundManager.pInstance.PlayAmmoDie();
		}
	}
	
	private void SaveRigidBodyValues()
	{
		mSaveVelocity	= mAmmoRigidBody.velocity;
	}
	
	private void SetRigidBodyValues()
	{
		mAmmoRigidBody.velocity		= mSaveVelocity;
	}
	
	/// <summary>
	/// Places the ammo at the tail plus _AmmoPosFromTail. The null check is on the manager's tail
	/// transform, while the position is read from mLaunchPosRef, which was cached in Start.
	/// </summary>
	private void SyncWithLaunchPos()
	{
		if (BeaversManager.pInstance.pBeaverTailTransform != null)
		{
			mObjTransform.position  =   mLaunchPosRef.position	+	BeaversManager.pInstance._AmmoPosFromTail;
		}
	}
	
	/// <summary>
	/// Resets the root bone's rotation and local position before playing, so each clip starts from
	/// the same pose. Idle gets a random start time so idle ammos don't move in step.
	/// </summary>
	public void PlayAnim(string animName)
	{
		mAmmoAnimation.Stop();
		
		mRootTransform.rotation			= mInitialOrientation;
		mRootTransform.localPosition		= new Vector3(0,0,0);
		
		mAmmoAnimation.Play(animName);
		if(animName == "Idle")
		{
			mAmmoAnimation[animName].normalizedTime	=	 UnityEngine.Random.Range(0.0f, mAmmoAnimation[animName].length);
		}			
	}
	
	public Collider GetAmmoCollider()
	{
		return mAmmoCollider;
	}
	
	public Vector3 GetAmmoPos()
	{
		return mObjTransform.position;
	}
	
	/// <summary>
	/// Only the first call after the flag was cleared takes effect. Later calls keep the earlier
	/// result until OnCollisionEnter clears the flag.
	/// </summary>
	public void SetAmmoHitStatus(bool isFailed)
	{
		if(mIsAmmoHitStatusSet)
		{
			return;
		}
		mAmmoHitFailed		=	isFailed;
		mIsAmmoHitStatusSet	=	true;
	}
	
	/// <summary>
	/// An ammo taken from a stand returns by re-enabling that stand. Otherwise the ammo itself
	/// moves back to the idle position saved in Start.
	/// </summary>
	public void MoveToIdlePosition()
	{
		if (mAlternateObjRef != null)
		{
			mAlternateObjRef.gameObject.SetActiveRecursively(true);
			mAlternateObjRef.MoveToIdlePos();
		}
		else
		{
			MoveToTargetPosition(mIdlePosition, false);
		}
	}
	
	/// <summary>
	/// Marks a swap as in progress; SetAmmoOnLaunchStatus clears it.
	/// </summary>
	public void MoveToLaunch()
	{
        MoveToTargetPosition(BeaversManager.pInstance.pBeaverTailTransform.position, true);
		
		BeaversManager.pInstance.pIsAmmoSwapping	=	true;
	}

	public void SetAlternateObjRef(AmmoStand altRef)
	{
		mAlternateObjRef	= altRef;
	}
	
	/// <summary>
	/// Plays Load and registers this as the tail's ammo when it lands on the launch position;
	/// otherwise it plays Idle.
	/// </summary>
	public void SetAmmoOnLaunchStatus(bool ammoOnTail)
	{
		mIsAmmoOnLaunchPos							=	ammoOnTail;
		BeaversManager.pInstance.pIsAmmoSwapping	=	false;
		
		if(mIsAmmoOnLaunchPos)
		{
			PlayAnim("Load");
			BeaversManager.pInstance.pAmmoOnTail	=	this.gameObject;
		}
		else
		{
			PlayAnim("Idle");
		}
	}
	
	/// <summary>
	/// Awards _AmmoLeftScore and shows score particles at the centre of the collider's bounds.
	/// </summary>
	public void UpdateAmmoScore()
	{
		BeaversManager.pInstance.UpdateScore(_AmmoLeftScore);
		BeaversManager.pInstance.InstantiateScoreParticles(_ScoreParticles, _AmmoLeftScore, mAmmoCollider.bounds.center);
	}
	
	/// <summary>
	/// Renderer.materials gives per-renderer material instances, which are not freed with the
	/// GameObject, so each one is destroyed here.
	/// </summary>
	void OnDestroy()
	{		
		Renderer[] enRenderers	=	this.gameObject.GetComponentsInChildren<Renderer>();	
		foreach(Renderer destroyRenderer in enRenderers)
		{
			foreach(Material destroyMat in destroyRenderer.materials)
			{
				Destroy(destroyMat);			
			}		
		}
	}	
}

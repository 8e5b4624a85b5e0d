using UnityEngine;

/// <summary>
/// Changes the camera focus in the level.
/// </summary>
public class CameraMovement : MonoBehaviour 
{	
	/* 
	 * Refers to the camera object
	 */
	private Transform mCamTransform;

	[Tooltip("Max Camera height during tracking ammunition"), SerializeField]
	public float _CamMaxYPos = 15.0f;
	[Tooltip("Time for camera to return to focus the beaver side"), SerializeField]
	public float _FocusBackTime = 2.0f;
	[Tooltip("The rate at which the camera moves away during following the ammo"), SerializeField]
	public float _CamMoveAwayRate = 5f;
	[Tooltip("Minimum speed for panning using touch"), SerializeField]
	public float _ThresholdMouseDragSpeed = 2f;
	[Tooltip("To zero the camera speed value if the distance is under 1"), SerializeField]
	public float _SettleCheckDist = 0.25f;
	[Tooltip("Camera looks at the ammo position while it crosses this position."), SerializeField]
	public float _AmmoXPosInViewPort = 0.5f;
	[Tooltip("Camera least looks at the ammo position while it crosses this position."),	SerializeField]
	public float _AmmoMaxYPosInViewPort = 0.97f;
	[Tooltip("Camera zoom level in scrolling method"), SerializeField]
	public float _ScrollSpeedMultiplier = 25f;
	[Tooltip("To set Horizontal FOV (field of view) of camera."), SerializeField]
	public float _HorizantalFOV = 38f;
	[Tooltip("Set to reduce the chance to less camera speed."), SerializeField]
	public float _MinSpeed = 0.1f;
	[Tooltip("To limit maximum zoom speed of scrolling"), SerializeField]
	public float _MaxScrollSpeed = 10f;
	/*
	 * Camera position to focus beaver side
	 */
	private Vector3 mCamPosToFocusBeaver;

	/* 
	 * Camera position to focus structre side
	 */
	private Vector3 mCamPosToFocusStructure;

	/* 
	 * The standard beaver position for focus. After zooming, this holds the standard position.
	 */
	private Vector3 mStdPosToFocusBeaver;

	/* 
	 * The standard structure position for focus.After zooming, this holds the standard position.
	 */
	private Vector3 mStdPosToFocusStructure;

	/* 
	 * Zoom out focus
	 */
	private Vector3 mZoomOutFocus;

	/* 
	 * Flag to ensure that the camera positions are set
	 */
	private bool mIsCamPosSet = false;

	/* 
	 * Flag to track if left mouse button is pressed or not
	 */
	private bool mIsMouseLeftBtnDown = false;

	/* 
	 * Flag to trigger the camera to move
	 */
	private bool mTriggerCamMove = false;
	
	/* 
	 * Holds the previous mouse position
	 */
	private float mPrevMousePos = 0.0f;

	/* 
	 * Time taken for the mouse button down
	 */
	private float mMouseDownTimer = 0.0f;

	/* 
	 * Flag to ensure camera is moving toward the beavers
	 */
	private bool mIsTowardBeavers = false;

	/* 
	 * Mouse down position
	 */
	private float mMouseDownPos = 0.0f;

	/* 
	 * Mouse up position
	 */
	private float mMouseUpPos = 0.0f;
	
	/* 
	 * Flag to trigger the focus counter
	 */
	private bool mCountDownInitFocusTime = false;
	
	/* 
	 * Return to focus counter
	 */
	private float mCounter = 0.0f;

	/* 
	 * Holds the mid point between the focus
	 */
	private float mMidPoint = 0;
	
	/* 
	 * Reference of camera component
	 */
	private Camera mCamera = null;
	
	/*
	 * Flag to check if cam is at the mid point 	
	 */
	private bool mIsCamAtMid = false;

	/*
	 * Holds the camera speed
	 */
	private Vector3 mSaveCamSpeed = Vector3.zero;
	
	/* 
	 * Flag to check if the input is available 
	 */
	private bool mIsInputAvailable = false;
	
	/* 
	 * Holds the input position.
	 */
	private Vector3 mInputPos;

	/* 
	 * Holds previous fingers distance while scrolling.
	 */
	private float mPrevFingersDist = 0.0f;

	/* 
	 * Holds the camera focus position. This is different from beaver pos.
	 */
	private Vector3 mCamFocusPos = Vector3.zero;

	/* 
	 * Initial Zoom Percentage
	 */
	private float mInitZoomPercentage = 0.0f;

	/* 
	 * Zoom Out percentage
	 */
	private float mCamZoomOutPercentage = 0.0f;
	
	/* 
	 * Time for which the mouse button should be down
	 */
	[Tooltip("Time for which the mouse button should be down")] 
	public float _MouseDownTime;

	/* 
	 * Flag to ensure is zooming or not.
	 */
	private bool mIsZooming = false;

	/* 
	 * Flag to track the initial setting.
	 */
	private bool mIsInitialZoomSetting = false;

	/* 
	 * Camera speed to move.
	 */
	[Tooltip("If something is moving away, at this speed we need to follow them")] 
	public float _SettleSpeed;

	/* 
	 * Holds the instance reference
	 */
	private static CameraMovement mInstance = null;

	/* 
	 * Camera transition speed
	 */
	private Vector3 mCamTransSpeed;

	/* 
	 * Refers the peak point of the level
	 */
	private float mPeakOfLevel = 0;

	/* 
	 * To ensure that the ammunition reaches outside the range
	 * Following Camera only when outside the range.
	 */
	private bool mIsAmmunitionOutOfRange = false;

	/* 
	 * Flag to track if player is moving the camera
	 */
	private bool mIsCamInUserControl = false;
	
	/* 
	 * Maximum angle that between zoom out for beaver and structure focus
	 */
	private float mMaxAngle;
	
	/// <summary>
	/// Properties to access flag to track if camera movement is triggered.
	/// </summary>
	/// <value><c>true</c> if camera move is triggered; otherwise, <c>false</c>.</value>
	public bool pTriggerCamMove
	{
		get
		{
			return mTriggerCamMove;
		}
		set
		{
			mTriggerCamMove = value;
		}
	}

	/// <summary>
	/// Properties to access flag to track if focus counter is triggered.
	/// </summary>
	/// <value><c>true</c> if focus counter is triggered; otherwise, <c>false</c>.</value>
	public bool pCountDownInitFocusTime
	{
		get
		{
			return mCountDownInitFocusTime;
		}
	}
	
	/// <summary>
	/// Properties to access flag to track if camera is at mid point
	/// </summary>
	/// <value><c>true</c> if this instance is cam at middle; otherwise, <c>false</c>.</value>
	public bool pIsCamAtMid
	{
		get
		{
			return mIsCamAtMid;
		}
	}

	/// <summary>
	/// Properties to access instance.
	/// </summary>
	/// <value>The instance.</value>
	public static CameraMovement pInstance
	{
		get
		{
			return mInstance;
		}
	}

	/// <summary>
	/// Properties to access _camTransSpeed.
	/// </summary>
	/// <value>The _camTransSpeed.</value>
	public Vector3 pCamTransSpeed
	{
		get
		{
			return mCamTransSpeed;
		}
	}	

	/// <summary>
	/// Properties to set and access peak of the level.
	/// </summary>
	/// <value>The peak of level.</value>
	public float pPeakOfLevel
	{
		get
		{
			return mPeakOfLevel;
		}
		set
		{
			mPeakOfLevel = value;
		}
	}

	/// <summary>
	/// Properties to set and access flag to track if ammunition is out of range.
	/// </summary>
	/// <value><c>true</c> if is ammunition out of range; otherwise, <c>false</c>.</value>
	public bool pIsAmmunitionOutOfRange
	{
		get
		{
			return mIsAmmunitionOutOfRange;
		}
		set
		{
			mIsAmmunitionOutOfRange = value;
		}
	}
	
	/// <summary>
	/// Properties to access flag to track if camera is in user control
	/// </summary>
	/// <value><c>true</c> if is in user control; otherwise, <c>false</c>.</value>
	public bool pIsCamInUserControl
	{
		get
		{
			return mIsCamInUserControl;
		}
	}

	/// <summary>
	/// Called on the initialisation
	/// </summary>
	void Start ()
	{
		mInstance = this;
		mCamTransform = gameObject.transform;
		mCamera = gameObject.camera;
		
		SetFOV();

		DontDestroyOnLoad(gameObject);
	}
	
	/* 
	 * Called during every frame update.
	 */
	void Update ()
	{
		// Every per-frame step below reads BeaversManager, so nothing runs until a level is loaded
		// and the game is unpaused.
		if(!BeaversManager.pInstance.pIsLevelLoaded || BeaversManager.pInstance.pIsGamePaused)
		{
			return;	
		}	
		
		// Camera end points are copied from the standard positions once per level; Reset clears
		// the flag so the next loaded level runs InitCamPos again.
		if(!mIsCamPosSet && BeaversManager.pInstance != null)
		{	
			//Initialising Cam positions
			InitCamPos();
			// Clears any input carried over from the load so the first frames do not start a drag
			// or a zoom.
			Input.ResetInputAxes();			
		}		
		
		if(mCountDownInitFocusTime)
		{
			// The counter runs only while the focus countdown is active; dragging ammunition
			// restarts it from zero.
			mCounter += Time.deltaTime;
			
			if(BeaversManager.pInstance.pIsAmmunitionDragged)
			{
				ResetFocusTime();
			}			
			
			if(mCounter >= _FocusBackTime)
			{
				bool isToFocusBeaverSide = true;
				
				// Returning to the launcher side waits for the structure to settle. It is skipped
				// when enemies remain and no ammo is left, so the camera stays on the structure at
				// the end of a lost level.
				if(!IsCamFocusOnBeaverPos() && BeaversManager.pInstance.pIsStructureStable)
				{
					if(!BeaversManager.pInstance.pIsEnemiesCleared && !BeaversManager.pInstance.IsAmmoLeft())
					{
						isToFocusBeaverSide = false;	
					}						
					
					if(isToFocusBeaverSide)
					{					
						mCounter = 0;
						SetCamFocusToBeaver();
					}
				}
			}
		}
		
		/* If Auto move is trigger, move the camera by translating based on the translate speed
		 * Once reached on the settle position, reset speed value to zero and set the final position
		 */
		if(mTriggerCamMove)
		{
			// The speed is saved before the step so SetPrevCamSpeed can resume an auto move that a
			// zoom interrupted.
			mSaveCamSpeed = mCamTransSpeed;
			TranslateCam();
			mTriggerCamMove = !CheckSettlePointReached();

			if(!mTriggerCamMove)
			{
				/*If structure needs to be focused, set camera position to structure side
				 * Else focus to beaver side
				 */
				if(mCamTransform.position.x < mZoomOutFocus.x)
				{				
					mCamTransform.position = mCamPosToFocusBeaver;	
					mCamFocusPos = mStdPosToFocusBeaver;					
					ResetOutOfRange();
				}
				else
				{
					mCamTransform.position = mCamPosToFocusStructure;
					mCamFocusPos = mStdPosToFocusStructure;
				}
				mSaveCamSpeed = Vector3.zero;
			}
		}
		
		/*If left mouse button is pressed then move camera using auto move method, by setting speed for the camera.
		 */ 
		if(!BeaversManager.pInstance.pIsAmmunitionDragged && mIsMouseLeftBtnDown && !BeaversManager.pInstance.pIsEnemiesCleared && !UiBeavers.pInstance.IsLevelEndScreenVisible())
		{
			mInputPos = Input.mousePosition;			
			float X = mInputPos.x;
			float threshold = 5f;
			
			// A previous position of zero means this is the first frame of the press, so no speed
			// is taken from it.
			if(mPrevMousePos != 0)
			{
				// Example: a 4 pixel move to the left gives a speed of 20.
				float mouseSpeed = (mPrevMousePos - X)*threshold;
				
				// A finger held still stops any auto move at once and re-derives the focus point
				// from where the camera stands.
				if(mouseSpeed == 0)
				{
					X = 0f;
					if(mTriggerCamMove)
					{
						mCamTransSpeed = Vector3.zero;
						mTriggerCamMove = false;
						mCamFocusPos = mCamTransform.position;
						GetFocusPos();						
					}
				}
				else if(mMouseDownTimer > _MouseDownTime)
				{
					mIsTowardBeavers = mPrevMousePos - X < 0;
					SetCamSpeed(Mathf.Abs(mouseSpeed));
					Vector3 camPos = mCamTransform.position;  

					// The camera moves only while it is still inside the two end points in the
					// direction of travel. Overshoot from the step is clamped back to the nearer
					// end point.
					if((!mIsTowardBeavers && camPos.x <= mCamPosToFocusStructure.x) || (mIsTowardBeavers && camPos.x >= mCamPosToFocusBeaver.x))
					{
						TranslateCam ();
						camPos = mCamTransform.position;
						if(camPos.x < mCamPosToFocusBeaver.x)
						{
							mCamTransform.position = mCamPosToFocusBeaver;
						}
						else if(camPos.x > mCamPosToFocusStructure.x)
						{
							mCamTransform.position = mCamPosToFocusStructure;
						}
						GetFocusPos();						
					}					
				}
			}
			mPrevMousePos = X;
			mMouseDownTimer += Time.deltaTime;
		}
		
		//Check the input once the level is loaded
		//Frame count is added to set the intial camera position.		
		if(Time.frameCount - BeaversManager.pInstance.pLevelLoadedFrame > 2)
		{
			if(Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
			{			
				bool isMouseInputActive = true;
				
				if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
				{
					// A second finger on a device means a pinch zoom, so the press and release
					// edges are not used for panning.
					if(Input.touchCount > 1)
					{
						isMouseInputActive = false;
					}
				}
				if(isMouseInputActive)
				{
					mIsMouseLeftBtnDown = Input.GetMouseButton(0);
					SetInputStatus(true,Input.mousePosition);
				}
			}
		}		
		
		/*If left mouse button is down previously for some time. 
		 * Once button is released and if the speed is more than threshold then move the camera using auto move method.*/
		if(!BeaversManager.pInstance.pIsAmmunitionDragged && mIsInputAvailable && !mIsCamAtMid && mIsCamPosSet && !BeaversManager.pInstance.pIsEnemiesCleared && !UiBeavers.pInstance.IsLevelEndScreenVisible())
		{
			if(mIsMouseLeftBtnDown)
			{
				mMouseDownPos = mInputPos.x;
				ResetFocusTime();
				mIsCamInUserControl = true;
			}
			else
			{
				mIsCamInUserControl = false;
				mPrevMousePos = 0;
				mMouseUpPos = mInputPos.x;
					
				// A down position of zero means no press was recorded, so a release with no
				// matching press gives no flick.
				if(mMouseDownPos != mMouseUpPos && mMouseDownPos != 0)
				{				
					float speed = mMouseDownPos - mMouseUpPos;
					mIsTowardBeavers = speed < 0;
					SetCamSpeed(Mathf.Abs(speed));
					
					// Only a short press counts as a flick; it starts an auto move only when the
					// speed on x exceeds the threshold in either direction.
					if(mMouseDownTimer < _MouseDownTime)
					{	
						//Check for threshold speed.
						if(mCamTransSpeed.x > _ThresholdMouseDragSpeed || mCamTransSpeed.x < -_ThresholdMouseDragSpeed)
						{
							mTriggerCamMove = true;
						}				
					}
				}
				// Resetting the timer on release keeps the next press from counting this press's
				// hold time.
				mMouseDownTimer = 0f;
			}
		}
		
		// Added for Zooming camera. Using mouse scroll wheel and touch
		float scrollSpeed = Input.GetAxis("Mouse ScrollWheel");
		if(IsZoomingAllowed(scrollSpeed))
		{
			SetZoomLevel(scrollSpeed * _ScrollSpeedMultiplier);
		}
		
		// Forgetting the finger distance when the pinch ends keeps the next pinch from jumping by
		// the gap between the two pinches.
		if(Input.touchCount == 2)
		{
			Zoom();		
		}
		else if(mPrevFingersDist != 0f)
		{			
			mPrevFingersDist = 0.0f;
		}		
		
		// Input edges are consumed each frame so a single press or release is handled once.
		if(mIsInputAvailable)
		{
			//Removed once all other inputs are set.
			SetInputStatus(false,Vector3.zero);
		}			
	}
	
	/// <summary>
	/// Sets the cam speed when camera move is called.
	/// </summary>
	/// <param name="speed">Speed.</param>
	private void SetCamSpeed(float speed)
	{
		if(mIsTowardBeavers)
		{
			// The speed points at the target end point, so it can carry y and z parts as well as
			// x.
			mCamTransSpeed = (mCamPosToFocusBeaver - mCamTransform.position).normalized * speed;
		}
		else
		{
			mCamTransSpeed = (mCamPosToFocusStructure - mCamTransform.position).normalized * speed;
		}
		// Each axis with a non-zero part is pushed to at least _MinSpeed in magnitude, so a slow
		// move still reaches its end point. Example: with _MinSpeed 0.1, an x of 0.04 gains 0.06
		// and becomes 0.1.
		mCamTransSpeed = mCamTransSpeed + new Vector3(SetMinSpeed (mCamTransSpeed.x), SetMinSpeed (mCamTransSpeed.y), SetMinSpeed (mCamTransSpeed.z));
	}
	
	/*
	 * Sets min speed.
	 */	
	private float SetMinSpeed(float speed)
	{
		// Zero stays zero, so an axis that needs no travel never starts moving.
		float returnSpeed = 0;
		if(speed > 0)
		{
			if(speed < _MinSpeed)
			{
				returnSpeed = _MinSpeed - speed;
			}
		}
		else if(speed < 0)
		{
			if(speed > -_MinSpeed)
			{
				returnSpeed  = -(_MinSpeed + speed);
			}
		}
		
		return returnSpeed;
	}
	
	/* 
	 * Called later to Reset the Focus counter.
	 */
	void LateUpdate()
	{
		// While enemies are cleared and the structure still moves, the counter runs backwards.
		// This holds the return to the launcher side until things settle.
		if(BeaversManager.pInstance.pIsEnemiesCleared && !BeaversManager.pInstance.pIsStructureStable)
		{
			mCounter -= Time.deltaTime;
		}
	}
	
	/* 
	 * Moving the camera
	 */
	private void TranslateCam()
	{
		// Translate works in the camera's local space, so speeds match world axes only while the
		// camera is not rotated.
		mCamTransform.Translate(mCamTransSpeed*Time.deltaTime);		
	}

	/* 
	 * Checking the position whether to reach settle point.
	 * Once reached resetting the speed and return true.
	 */
	private bool CheckSettlePointReached()
	{
		//checking if moving towards beaver
		if(mIsTowardBeavers)
		{	
			CheckSpeedAndPos(mCamPosToFocusBeaver);
		}
		else
		{
			CheckSpeedAndPos(mCamPosToFocusStructure);
		}
		
		// A move counts as settled only when all three axes have reached the end point and been
		// zeroed.
		if(mCamTransSpeed == Vector3.zero)
		{
			return true;
		}		
		
		return false;
	}

	/// <summary>
	/// Method to check the speed and position to reset the speed 
	/// </summary>
	/// <param name="checkPos">Destination position.</param>
	private void CheckSpeedAndPos(Vector3 checkPos)
	{
		Vector3 currPos = mCamTransform.position;
		
		// Each axis stops on its own once it reaches or passes the target, and its position is
		// clamped to that target.
		if(mCamTransSpeed.x > 0 && currPos.x >= checkPos.x || mCamTransSpeed.x < 0 && currPos.x <= checkPos.x)
		{
			mCamTransSpeed = new Vector3(0,mCamTransSpeed.y,mCamTransSpeed.z);
			mCamTransform.position = new Vector3(checkPos.x,currPos.y,currPos.z);
		}
		
		if(mCamTransSpeed.y > 0 && currPos.y >= checkPos.y || mCamTransSpeed.y < 0 && currPos.y <= checkPos.y)
		{
			mCamTransSpeed = new Vector3(mCamTransSpeed.x,0,mCamTransSpeed.z);
			mCamTransform.position = new Vector3(currPos.x,checkPos.y,currPos.z);
		}
		
		if(mCamTransSpeed.z > 0 && currPos.z >= checkPos.z || mCamTransSpeed.z < 0 && currPos.z <= checkPos.z)
		{
			mCamTransSpeed = new Vector3(mCamTransSpeed.x,mCamTransSpeed.y,0);
			mCamTransform.position = new Vector3(currPos.x,currPos.y,checkPos.z);
		}
	}	
	
	/* 
	 * Setting the camera focus to beaver and enabling the cam speed and auto moving flag.
	 */
	public void SetCamFocusToBeaver()
	{
		// Uses the fixed _SettleSpeed, unlike the structure focus, whose speed equals the
		// remaining distance.
		mIsTowardBeavers = true;
		SetCamSpeed(_SettleSpeed);
		mTriggerCamMove = true;
		mCountDownInitFocusTime = false;
	}

	/// <summary>
	/// Sets the camera to follow the given ammunition position
	/// </summary>
	/// <param name="isAmmoInFlight">If set to <c>true</c> is ammunition in flight.</param>
	/// <param name="speed">Speed.</param>
	/// <param name="pos">Position.</param>
	public void FollowAmmunition(bool isAmmoInFlight, Vector3 speed, Vector3 pos)
	{		
		mIsTowardBeavers = false;
		Vector3 camPos = mCamTransform.position;
		
		// A press while the ammo is not flying ends the follow, so the player can take the camera
		// back.
		if(!isAmmoInFlight && Input.GetMouseButtonDown(0))
		{
			BeaversManager.pInstance.pIsAmmunitionDragged = false;	
		}
		
		if(camPos.x < mCamPosToFocusStructure.x)
		{			
			// A zoom during the follow skips one follow step, so the two moves do not add up in
			// the same frame.
			if(mIsZooming)
			{
				mIsZooming = false;
				return;
			}
			else
			{
				Vector3 moveBy = new Vector3();
				Vector3 ammoPos = mCamera.WorldToViewportPoint(pos);
				
				if(isAmmoInFlight)
				{
					/* While the ammo reaches the certain position in x, set the camera position to ammo position
					 * This is used to follow the ammo till it reaches the end
					 */
					if(ammoPos.x >= _AmmoXPosInViewPort)
					{
						moveBy = new Vector3(pos.x - camPos.x,0,0);
					}
				}
				else 
				{
					/* if ammo is not in flight and if the camera is not at the beaver side and not in structure side, check for speed 
					 * if speed is moderate set it to the position where the ammo is positioned
					 */
					if(Mathf.Abs (speed.x) > 0.75f && camPos.x > mCamPosToFocusBeaver.x && camPos.x < mCamPosToFocusStructure.x)
					{
						moveBy = new Vector3(pos.x - camPos.x,0,0);
					}
				}				
				
				/* 
				 * While the ammo is moving away, move the camera away from the ammo.
				 * Moving away in z position
				 * 
				 * If the camera pos is already less than the z position of the peak point, then focus back.
				 */
				if(isAmmoInFlight && speed.y > 0 && camPos.x < mZoomOutFocus.x && camPos.z - _CamMoveAwayRate*Time.deltaTime > mZoomOutFocus.z)
				{
					moveBy = moveBy + new Vector3(0,0,-_CamMoveAwayRate*Time.deltaTime);
				}
				else if(speed.y < -0.5f)
				{
					/* If ammo is moving in -y direction, set the camera position to the ammo
					 * If the camera position is greater than the structure position to focus, so that we consider the initial position to follow
					 */
					if(camPos.y >= mCamPosToFocusStructure.y)
					{
						Vector3 ammoLowerPos = mCamera.ViewportToWorldPoint(new Vector3(ammoPos.x,_AmmoMaxYPosInViewPort,ammoPos.z));
						// A falling ammo pulls the camera down a fraction of the gap each frame,
						// never below the structure height.
						float zoomingMove = (pos.y - ammoLowerPos.y)*Time.deltaTime;						
						
						if(camPos.y + zoomingMove < mCamPosToFocusStructure.y)
						{
							zoomingMove = 0;
						}
						moveBy = moveBy + new Vector3(0,zoomingMove,0);
					}					
					
					// While falling, the camera comes back toward the structure depth, not past
					// it.
					if(camPos.z + _CamMoveAwayRate*Time.deltaTime <= mCamPosToFocusStructure.z)
					{
						moveBy = moveBy + new Vector3(0,0, _CamMoveAwayRate*Time.deltaTime);
					}
				}
				
				/* If the ammo is moving up, set the position of the ammo only if the camera position is lesser than the maximum y position
				 * It should not go beyond the structure position Y
				 */
				if(ammoPos.y >= _AmmoMaxYPosInViewPort && speed.y > 0 && camPos.y < mZoomOutFocus.y + _CamMaxYPos)
				{
					// Upward tracking is skipped once the ammo is above the helicopter's extreme
					// position, so the camera does not climb without limit.
					bool isToZoomHelicopter = true;
					if(BeaversManager.pInstance.pHelicopterRef)
					{
						if(pos.y > BeaversManager.pInstance.pHelicopterRef.GetExtremePos().y)
						{
							isToZoomHelicopter = false;
						}
					}
					if(isToZoomHelicopter)
					{
						Vector3 ammoUpperPos = mCamera.ViewportToWorldPoint(new Vector3(ammoPos.x,_AmmoMaxYPosInViewPort,ammoPos.z));
						moveBy = moveBy + new Vector3(0,pos.y - ammoUpperPos.y,0);
					}
				}
				
				mCamTransform.Translate(moveBy);	
				
				/* If the camera in the z position at after moving is lesser tha beaver initial point
				 * Set the position back back to the initial point
				 */
				if(mCamTransform.position.z > mCamPosToFocusBeaver.z)
				{
					mCamTransform.position -= new Vector3(0,0,mCamTransform.position.z-mCamPosToFocusBeaver.z);
				}
			}			
		}
		else if(!BeaversManager.pInstance.pCheckStructureStatus)
		{
			//To move away the speed to zero to avoid moving the camera back
			if(!mIsCamAtMid && pos.x > mCamPosToFocusStructure.x)
			{
				mIsAmmunitionOutOfRange = true;
				BeaversManager.pInstance.pIsAmmunitionDragged = false;
			}
			
			SetCamFocusToStructure();
		}
	}
	
	/* 
	 * Setting the camera focus to structures
	 */
	public void SetCamFocusToStructure()
	{
		mIsTowardBeavers = false;
		// The speed equals the distance, so the camera settles in about one second, plus the
		// minimum-speed padding.
		float distance = Vector3.Distance(mCamPosToFocusStructure,mCamTransform.position);
		SetCamSpeed(distance);
		mTriggerCamMove = true;
	}
	
	/// <summary>
	/// Setting flag if the structure is stable or Trying to fall when enemies are cleared.Check to ensure which happened last.
	/// If the enemies are cleared, this will be trigger again.
	/// </summary>
	public void StartFocusCountDown()
	{
		// Starts only once per cycle and not when already on the launcher side; it also clears the
		// manager's structure check flag.
		if(!IsCamFocusOnBeaverPos() && !mCountDownInitFocusTime)
		{
			mCountDownInitFocusTime = true;
			mCounter = 0f;
			BeaversManager.pInstance.pCheckStructureStatus = false;
		}
	}

	/// <summary>
	/// Sets the level of the zoom. 
	/// This will focus outwards and focus inwards.
	/// </summary>
	/// <param name="scrollSpeed">Scroll speed.</param>
	private void SetZoomLevel(float scrollSpeed)
	{
		//setting zoom level for camera.
		BeaverAmmunition ammoScriptInFlight = BeaversManager.pInstance._AmmoInFlight;
			
		if(ammoScriptInFlight)
		{				
			// Zoom is blocked while the ammo's tail is dragged, so the pull is not thrown off.
			if(ammoScriptInFlight.pIsAmmoOnTailDragged)
			{
				return;
			}
		}
				
		Vector3 bCamTravelSpeed = Vector3.zero;
		bool isZoomAllowed = false;
		// The first call from InitCamPos skips the clamp, so the initial zoom distance can exceed
		// _MaxScrollSpeed.
		if(mIsInitialZoomSetting)
		{
			mIsInitialZoomSetting = false;
		}
		else if(scrollSpeed > _MaxScrollSpeed)
		{
			scrollSpeed = _MaxScrollSpeed;
		}
		else if(scrollSpeed < -_MaxScrollSpeed)
		{
			scrollSpeed = -_MaxScrollSpeed;
		}

		if(!mIsCamAtMid)
		{			
			// Positive values zoom in and need some zoom-out left; negative values zoom out while
			// the percentage is still at or below 100.
			if(scrollSpeed > 0 && mCamZoomOutPercentage > 0 || scrollSpeed < 0 && mCamZoomOutPercentage <= 100)
			{
				isZoomAllowed = true;	
			}
		}
		else if(scrollSpeed > 0)
		{			
			isZoomAllowed = true;				
			mIsCamAtMid = false;
		}				
		
		if(isZoomAllowed)
		{
			if(BeaversManager.pInstance.pIsAmmunitionDragged)
			{
				mIsZooming = true;
			}
			
			Vector3 stdBeaverDirection = new Vector3();
			Vector3 stdStructureDirection = new Vector3();
			Vector3 zoomOutDirection = new Vector3();
			
			/* Camera Focus depends on the ammunition position
			 */
			Vector3 bCamFocus = mCamFocusPos;
			Vector3 bCamAmmoFocus = mCamFocusPos;
			
			if(BeaversManager.pInstance.pIsAmmunitionDragged)
			{
				Vector3 ammoPosition = BeaversManager.pInstance._AmmoInFlight.GetAmmoPos();
				// While aiming, the zoom centres on the ammo's x, but never to the left of the
				// launcher focus.
				if(ammoPosition.x >= mStdPosToFocusBeaver.x)
				{
					bCamFocus = new Vector3(ammoPosition.x,mStdPosToFocusBeaver.y,mStdPosToFocusBeaver.z);
				}
				
				bCamAmmoFocus = new Vector3(ammoPosition.x,mStdPosToFocusBeaver.y,mStdPosToFocusBeaver.z);					
			}				
			
			//Assigning the direction for each camera			
			stdBeaverDirection = (mZoomOutFocus - mStdPosToFocusBeaver).normalized;
			stdStructureDirection = (mZoomOutFocus - mStdPosToFocusStructure).normalized;
			zoomOutDirection = (mZoomOutFocus - bCamFocus).normalized;	
			
			//Moving the camera end points in the opposite direction
			bCamTravelSpeed = bCamTravelSpeed - scrollSpeed*zoomOutDirection;
			mCamTransform.Translate(bCamTravelSpeed);
			
			//Finding the percentage to set zoom out.It helps to set the initial zoom.
			SetZoomOutPercentage();
			
			Vector3 camPos;
			// Below zero the camera would be closer than the standard positions, so it snaps to
			// the focus and lifts to keep the aimed ammo in view.
			if(mCamZoomOutPercentage < 0)
			{
				mCamTransform.position = bCamAmmoFocus;
			
				if(BeaversManager.pInstance.pIsAmmunitionDragged)
				{
					//When ammo again moves out, set the camera position.
					Vector3 ammoPosition = BeaversManager.pInstance._AmmoInFlight.GetAmmoPos();
					Vector3 bCamAmmoPos = mCamera.WorldToViewportPoint(ammoPosition);
					
					if(bCamAmmoPos.y >= _AmmoMaxYPosInViewPort)
					{						
						Vector3 bCamAmmoViewPos = mCamera.ViewportToWorldPoint(new Vector3(bCamAmmoPos.x,_AmmoMaxYPosInViewPort,bCamAmmoPos.z));
						mCamTransform.position += new Vector3(0,ammoPosition.y - bCamAmmoViewPos.y,0);
					}
				}	
			}
			else
			{
				//if go to mid position, then set camera to the mid point
				camPos = mCamTransform.position;
				// Reaching the zoom-out depth collapses both end points onto it, which puts the
				// camera in the mid state.
				if(camPos.z <= mZoomOutFocus.z)
				{		
					mCamPosToFocusBeaver = mCamPosToFocusStructure = mCamTransform.position = mZoomOutFocus;
					mIsCamAtMid = true;
					ResetFocusTime();
					return;
				}
			}
			
			camPos = mCamTransform.position;
			/* if cam pos less than the focus position, then set camera end points back to the direction
			 * Also it assigns the final position for the end points.
			 */
			if(camPos.x < mZoomOutFocus.x)
			{	
				// The end points move with the camera along their own directions. When the camera
				// passes the standard positions, both end points are restored together so they
				// stay paired.
				mCamPosToFocusBeaver -= scrollSpeed*stdBeaverDirection;
				mCamPosToFocusStructure -= scrollSpeed*stdStructureDirection;
					
				if(mCamPosToFocusBeaver.x < mStdPosToFocusBeaver.x)
				{					
					mCamPosToFocusBeaver = mStdPosToFocusBeaver;
					mCamPosToFocusStructure = mStdPosToFocusStructure;
				}
			}			
			else
			{
				mCamPosToFocusStructure -= scrollSpeed*stdStructureDirection;
				mCamPosToFocusBeaver -= scrollSpeed*stdBeaverDirection;
				
				if(mCamPosToFocusStructure.x > mStdPosToFocusStructure.x)
				{					
					mCamPosToFocusStructure = mStdPosToFocusStructure;
					mCamPosToFocusBeaver = mStdPosToFocusBeaver;
				}
			}
		}						
	}

	/* 
	 * Method to calculate the zoom out percentage
	 */
	private void SetZoomOutPercentage()
	{
		// Zero at the standard structure position, 100 at the zoom-out focus, negative when the
		// camera is nearer than the standard distance. Example: with a standard distance of 20 and
		// the camera 5 from the focus, the result is 75.
		float bDist = Vector3.Distance(mCamTransform.position, mZoomOutFocus);
		float sDist = Vector3.Distance(mStdPosToFocusStructure, mZoomOutFocus);
		mCamZoomOutPercentage = ((sDist - bDist)/sDist) * 100;
	}
	
	/* 
	 * Reset the focus time.
	 */
	private void ResetFocusTime()
	{
		// Within the first frames of a level, the countdown that InitCamPos started is kept
		// running.
		if(Time.frameCount - BeaversManager.pInstance.pLevelLoadedFrame < 2)
		{
			return;
		}
		
		if(mCountDownInitFocusTime)
		{
			mCountDownInitFocusTime = false;
			mCounter = 0f;
		}
	}

	/* 
	 * Method to set camera focus to mid point.
	 */
	private void SetCamFocusToMid()
	{
		mCamTransform.position = mZoomOutFocus;
		mCamPosToFocusBeaver = mCamTransform.position;
		mCamPosToFocusStructure = mCamTransform.position;
		mIsCamAtMid = true;
	}
	
	/// <summary>
	/// / Called when game is paused.
	/// Rendering the camera movements.
	/// </summary>
	/// <param name="isPaused">If set to <c>true</c> is paused.</param>
	public void OnApplicationPause(bool isPaused)
	{
		if(mCamera != null)
		{
			mCamera.Render();
		}
	}
	
	/// <summary>
	/// Resets mouse button down and position
	/// </summary>
	public void ResetMouseBtn()
	{
		mIsMouseLeftBtnDown = false;
		mMouseDownPos = 0f;	
		mPrevMousePos = 0f;
	}
	
	/// <summary>
	/// Resets flag that check if cam position is set or not
	/// </summary>
	public void Reset()
	{
		mIsCamPosSet = false;
	}
	
	/// <summary>
	/// Inits the camera position.
	/// </summary>
	public void InitCamPos()
	{			
		mCamPosToFocusBeaver = mStdPosToFocusBeaver;
		mCamPosToFocusStructure = mStdPosToFocusStructure;	
		
		mIsCamPosSet = true;
		mCountDownInitFocusTime = true;

		// Every level starts framed on the structure, and the countdown then brings the camera
		// back to the launcher side.
		mCamTransform.position = mCamPosToFocusStructure;	
		mMidPoint = (mCamPosToFocusStructure.x + mCamPosToFocusBeaver.x)/2;
		mCounter = 0;
		mTriggerCamMove = false;
		mIsCamAtMid = false;
		CalculateAngle();
		GetFocusPos();

		// The initial zoom applies only within (0, 100]. Example: 50 percent of a standard
		// distance of 20 zooms out by 10.
		if(mInitZoomPercentage > 0 && mInitZoomPercentage <= 100)
		{
			//Calculating distance to be added from the end points for initial zoom background
			float initZoomDist = Vector3.Distance(mStdPosToFocusStructure, mZoomOutFocus) * (mInitZoomPercentage/100);
			mCamZoomOutPercentage = mInitZoomPercentage;
			mIsInitialZoomSetting = true;
			SetZoomLevel(-initZoomDist);
		}
	}

	/// <summary>
	/// Sets the previous cam speed.
	/// Added to have easy zoom experience. Once zoom is done, previous speed of camera is set to camera as it used to set before.
	/// </summary>
	public void SetPrevCamSpeed()
	{
		// Does nothing unless a move was interrupted, so it cannot start a move from rest.
		if(mSaveCamSpeed != Vector3.zero)
		{
			mCamTransSpeed = mSaveCamSpeed;
			mSaveCamSpeed = Vector3.zero;
			mIsMouseLeftBtnDown = false;
			mTriggerCamMove = true;
		}
	}
	
	#region IDragableCameraListener implementation
	public void OnTouch () {

	}
	
	public void OnTap (int inFingers, Vector2 inVecPosition) {
		
	}
	
	public void OnFlick (int inFingers, Vector2 inVecPosition, int inDirection, int inMagnitude) {
		
	}
	
	public void OnZoom (bool inZoomIn, float inDist) {
		
	}
	
	public void OnRotate (bool inRight) {
		
	}
	
	public void OnDragStart (Vector2 inVecPosition, int inFingerID) {
		
	}
	
	public void OnDragEnd (Vector2 inVecPosition, int inFingerID) {
		
	}
	
	public void OnGesture (string inGesture) {
		
	}
	
	public void OnFingerDown (int inFingerId, Vector2 inVecPosition) {
		
	}
	
	public void OnFingerUp (int inFingerId, Vector2 inVecPosition) {
		
	}
	
	public void OnDrag (Vector2 inNewPosition, Vector2 inOldPosition, int inFingerID) {
		
	}
	#endregion
	
	/// <summary>
	/// Determines whether if the camera focus is on the beaver position or not
	/// </summary>
	/// <returns><c>true</c> if this instance is cam focus on beaver pos; otherwise, <c>false</c>.</returns>
	public bool IsCamFocusOnBeaverPos()
	{
		// Exact vector equality, so it holds only after a snap to the end point, not when the
		// camera is merely close to it.
		return mCamTransform.position == mCamPosToFocusBeaver;
	}
	
	/// <summary>
	/// Setting the static camera position used
	/// </summary>
	/// <param name="stdBeaverFocus">Std beaver focus.</param>
	/// <param name="zoomInBeaverFocus">Zoom in beaver focus.</param>
	/// <param name="stdStructureFocus">Std structure focus.</param>
	/// <param name="zoomInStructureFocus">Zoom in structure focus.</param>
	/// <param name="zoomOutFocus">Zoom out focus.</param>
	public void SetCamFocusPos(Vector3 stdBeaverFocus, Vector3 zoomInBeaverFocus, Vector3 stdStructureFocus,Vector3 zoomInStructureFocus, Vector3 zoomOutFocus, float initZoomPercentage)
	{
		mStdPosToFocusBeaver = stdBeaverFocus;
		mStdPosToFocusStructure = stdStructureFocus;
		mZoomOutFocus = zoomOutFocus;
		mInitZoomPercentage = initZoomPercentage;
	}
	
	/// <summary>
	/// Setting the input availability.
	/// </summary>
	/// <param name="inputAvailable">If set to <c>true</c> input available.</param>
	/// <param name="inputPos">Input position.</param>
	private void SetInputStatus(bool inputAvailable, Vector2 inputPos)
	{
		mIsInputAvailable = inputAvailable;
		mInputPos = inputPos;	
	}

	/// <summary>
	/// Method to check if the zooming is allowed or not
	/// </summary>
	/// <returns><c>true</c> if is zooming allowed the specified zoomSpeed; otherwise, <c>false</c>.</returns>
	/// <param name="zoomSpeed">Zoom speed.</param>
	private bool IsZoomingAllowed(float zoomSpeed)
	{
		// Zoom is allowed only between the launcher side depth and the zoom-out depth, and never
		// during an auto move.
		return !mTriggerCamMove && zoomSpeed != 0 && mCamTransform.position.z <= mStdPosToFocusBeaver.z && mCamTransform.position.z >= mZoomOutFocus.z && !UiBeavers.pInstance.IsLevelEndScreenVisible();
	}
	
	/// <summary>
	/// To set the zoom on touch
	///  The set value is divided to have less amount of scrolling.
	/// </summary>
	private void Zoom()
	{
		float fingerDist = Vector2.Distance(Input.touches[0].position,Input.touches[1].position);
		float speed = 0.0f;
		// The first frame of a pinch only records the distance, so it produces no zoom.
		if(mPrevFingersDist == 0)
		{
			mPrevFingersDist = fingerDist;
			UtDebug.Log("Initial distance" + mPrevFingersDist);
		}
		else
		{
			speed = fingerDist - mPrevFingersDist;
			mPrevFingersDist = fingerDist;
		}

		// Example: fingers spreading by 10 pixels zoom in by 2.
		speed = speed/5f;
		
		if(IsZoomingAllowed(speed))
		{
			SetZoomLevel(speed);
		}
	}

	/// <summary>
	/// Gets the camera focus position.
	/// Method to use for reframe to check the camera framing for structure
	/// </summary>
	public void GetFocusPos()
	{
		Vector3 viewPosition = mZoomOutFocus;
		Vector3 camCurrentPosition = mCamTransform.position - viewPosition;
		Vector3 beaverStdPosition = mStdPosToFocusBeaver - viewPosition;
		
		float angle = Vector3.Angle(camCurrentPosition, beaverStdPosition);
		float dist = (mStdPosToFocusStructure.x - mStdPosToFocusBeaver.x); 
		
		// Maps the camera's angle from the launcher line into x between the two standard focus
		// points. Example: at half of mMaxAngle with a distance of 30, the offset is 15.
		float focusXPos = (dist * angle)/mMaxAngle;
		if(focusXPos > dist)
		{
			focusXPos = dist;
		}
		else if(focusXPos < 0)
		{
			focusXPos = 0;
		}

		mCamFocusPos = (mStdPosToFocusBeaver + new Vector3(focusXPos,0,0));
	}

	/// <summary>
	/// Calculates the maximum angle between camera focus points.
	/// </summary>
	private void CalculateAngle()
	{
		// Works only on x and z, so height does not change the maximum angle that GetFocusPos
		// divides by.
		Vector2 viewPosition = new Vector2(mZoomOutFocus.x,mZoomOutFocus.z);
		Vector2 beaverStdPosition = (new Vector2(mStdPosToFocusBeaver.x,mStdPosToFocusBeaver.z) - viewPosition);
		Vector2 structureStdPosition = (new Vector2(mStdPosToFocusStructure.x,mStdPosToFocusStructure.z) - viewPosition);
		
		mMaxAngle = Vector2.Angle(beaverStdPosition, structureStdPosition);			
	}

	/// <summary>
	/// Converts the screen to world point from cam position.
	/// </summary>
	/// <returns>The to world pos.</returns>
	/// <param name="inputPos">Input position.</param>
	public Vector2 GetScreenToWorldPos(Vector3 inputPos)
	{
		// Subtracting the camera z gives the distance from the camera to z = 0 when the camera
		// sits at negative z, so the point lands on that plane.
		inputPos = inputPos - new Vector3(0,0,mCamTransform.position.z);
		return mCamera.ScreenToWorldPoint(inputPos);
	}
	
	/// <summary>
	/// Gets the camera position.
	/// </summary>
	/// <returns>The camera position.</returns>
	public Vector3 GetCameraPos()
	{
		return mCamTransform.position;
	}

	/// <summary>
	/// Method to check if the given pos is visible on screen or not
	/// </summary>
	/// <returns><c>true</c> if this instance is visible on screen the specified pos; otherwise, <c>false</c>.</returns>
	/// <param name="pos">Position.</param>
	public bool IsVisibleOnScreen(Vector3 pos)
	{
		Vector3 objInViewPortPos = mCamera.WorldToViewportPoint(pos);
		return objInViewPortPos.x > 0 && objInViewPortPos.x <= 1 && objInViewPortPos.y > 0 && objInViewPortPos.y <= 1;
	}
	
	/// <summary>
	/// Sets the FOV (field of view) of the camera.
	/// </summary>
	private void SetFOV()
	{
		float deviceAspectRatio = 0f;
		// The ratio is always taken as long side over short side, so portrait and landscape use
		// the same vertical field of view. Example: 38 at 16:9 gives about 21.4.
		if(Screen.width > Screen.height)
		{
			deviceAspectRatio = (float)Screen.width / Screen.height; 
		}
		else
		{
			deviceAspectRatio = (float)Screen.height / Screen.width; 
		}

		mCamera.fieldOfView = _HorizantalFOV / deviceAspectRatio;
	}

	/// <summary>
	/// Method to reset the ammo out of range flag and focus structure.
	/// </summary>
	public void ResetOutOfRange()
	{
		if(mIsAmmunitionOutOfRange)
		{
			mIsAmmunitionOutOfRange = false;
		}
	}

	/// <summary>
	/// Method to directly update the camera position
	/// </summary>
	/// <param name="pos">Position.</param>
	public void SetCameraPosition(Vector3 pos)
	{
		mCamTransform.position = pos;
	}
}

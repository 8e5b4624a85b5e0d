using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene-persistent sound singleton. Every play request goes through SnChannel pools, and mute and
/// pause act on those pools by name.
/// </summary>
public class BeaversSoundManager : MonoBehaviour
{
	public float _TiltSoundTime = 0.5f;								//minimum required time difference between two same tilt sounds
	public float _TailStretchIdleTime = 0.2f;						//time for which tail must be idle(said the sound if already playing).
	public float _EnIdleInvokeLowerTime = 3.0f;						//lower bound for invoke repeating
	public float _EnIdleInvokeUpperTime = 12.0f;					//upper bound for invoke repeating
	public float _HappySndDelay = 1.5f;								//delay after which beaver gets the happy sound of target destroyed and beaver alive
	public float _TiltAngleThreshold = 30.0f;						//the angle to check if tilt is > or < with this angle at start and end for searching tilt angles 
	public int _MaxSounds = 5;										//maximum sounds which can be played on a performance.
	public float _FPSTreshold = 20.0f;

	public WoodDestrctableSnd _WoodSFX;
	public MetalDestructableSound _MetalSFX;
	public SoundInfo _GlassBreak;
	public SoundInfo _TNTExplosion;
	public SoundInfo _TailIn;
	public SoundInfo _TailOut;
	public SoundInfo _LaunchStrong;
	public SoundInfo _LaunchWeak;
	public SoundInfo _MuteLand;
	public SoundInfo _AmmoDie;
	public SoundInfo _ForestCalmAmbient;
	public SoundInfo _ForestActiveAmbient;
	public SoundInfo _ABLevelWon;
	public SoundInfo _ABLevelLost;
	public SoundInfo[] _EnemyIdle;
	public SoundInfo[] _EnemyDamage;
	public SoundInfo _EnemyDie;
	public SoundInfo _SkunkParticleReleaseSnd;
	public SoundInfo _BeehiveBlast;
	public SoundInfo _SquirrelSpeedChangeSnd;
	public SoundInfo _FishLaunchSnd;
	public SoundInfo _BeehiveLaunchSnd;
	public SoundInfo _RabbitLaunchSnd;
	public SoundInfo _SquirrelLaunchSnd;
	public SoundInfo _SkunkLaunchSnd;
	public SoundInfo _MooseLaunchSnd;
	public SoundInfo _SmallRabbitLaunchSnd;
	public SoundInfo[] _AmmoSmallLand;
	public SoundInfo[] _AmmoHappy;
	public SoundInfo _ChainBreak;
	public SoundInfo _MiscBreak;
	public SoundInfo _Helicopter;
	public SoundInfo _MenuAmbient;
	public SoundInfo _MachinesPresent;
	public SoundInfo _MachinesAbsent;
	public SoundInfo _LunarAmbient;
	public SoundInfo _LaunchPadAmbient;
    public SoundInfo _IntroSceneSnd;
	/// <summary>
    /// time for which a sound is not allowed to play again if same play just happened
	/// </summary>
	private float mWoodTiltSndTimer;								//timer indicating the time passed after a wood tlit sound is played.
	private float mMetalTiltSndTimer;								//timer indicating the time passed after a metal tlit sound is played.
	private bool mCountDownWoodTiltTime;							//countdown begins after a wood tilt sound played
	private bool mCountDownMetalTiltTime;							//countdown begins after a metal tilt sound played
	private float mTailStretchIdle;									//time passed for which tail is idle
	private float mHappySndDelayTimer;								//timer indicating when is destructable sound cleared.
	private int mEnemyIdlePlayedIndex;								//index indicating the played enemy idle sound
	private int mWoodBreakPlayedIndex;								//index indicating the played wood break sound
	private int mWoodFallPlayedIndex;								//index indicating the played wood fall sound
	private int mMetalBreakPlayedIndex;								//index indicating the played metal break sound
	private int mMetalFallPlayedIndex;								//index indicating the played metal fall sound
	private int mSmallLandPlayedIndex;
	private int mEnemyHitPlayedIndex;								//index indicating the played enemy hit sound
	private float mMenuAmbientTimer;								//timer indicating if sound of menu scene is to played or not
	public float _MenuAmbientTriggerTime=60;						//time for which application is idle
	private bool mIsMusicOn=true;									//marker to check if ambient sound is on or off
	private bool mIsMachinesPresent;								//marker to check if scene got metal machines
	private bool mIsSFXOn=true;										//marker to check if sfx is on or off
	private bool mIsTailOutPlaying;									//sound for tail stretch out
	private bool mIsTailInPlaying;									//sound for tail stretch in
	private static BeaversSoundManager mInstance=null;				//Instance of this class so its singleton
	private SnIChannel mHelicopterChannel;							//hanlde for helicopter music.

	public static BeaversSoundManager pInstance
	{
		get
		{
			return mInstance;
		}
	}

	public bool pIsMusicOn
	{
		get
		{
			return mIsMusicOn;
		}
	}

	public bool pIsMachinesPresent
	{
		get
		{
			return mIsMachinesPresent;
		}
		set
		{
			mIsMachinesPresent = value;
		}
	}

	void Awake ()
	{
		// Assigned in Awake so other scripts can reach pInstance during their own Start. A second
		// copy loaded later replaces this reference.
		mInstance = this;
	}

	void Start ()
	{
		// Saved status is applied by calling the toggles, so it relies on mIsMusicOn and mIsSFXOn
		// still being true here. Each toggle flips its flag once.
		GetSoundStatus ();
		// Kept across scene loads so that mute state, timers and ambient channels carry over
		// between levels.
		DontDestroyOnLoad (gameObject);
	}

    void Update()
    {
		if(mWoodTiltSndTimer>0)
		{
			mWoodTiltSndTimer-= Time.deltaTime;
		}

		if(mMetalTiltSndTimer>0)
		{
			mMetalTiltSndTimer-= Time.deltaTime;
		}

		if(mHappySndDelayTimer>0)
		{
			mHappySndDelayTimer-= Time.deltaTime;
			// This fires only on the frame the timer crosses zero. StopSFX sets the timer straight
			// to 0, so it never gets here and the pending happy sound is cancelled.
			if(mHappySndDelayTimer<=0)
			{
				PlaySnd(_AmmoHappy[Random.Range(0,_AmmoHappy.Length)]);
			}
		}

		if(mMenuAmbientTimer>0)
		{
			mMenuAmbientTimer-= Time.deltaTime;
			// A strict less-than is used, so landing exactly on 0 stops the countdown without
			// replaying the menu ambient. PlayAmbient(true, ...) resets the timer, which makes the
			// menu ambient repeat every _MenuAmbientTriggerTime seconds.
			if(mMenuAmbientTimer<0)
			{
                PlayAmbient(true,false);
			}
		}
    }

	/// <summary>
	/// checks the sound status in previous session
	/// </summary>
	void GetSoundStatus()
	{
		// The saved format is "music,sfx," with 1 for on, for example "1,0,". After the Split,
		// values[0] is music and values[1] is sfx, and the trailing comma adds an empty third
		// entry. Only the value 1 counts as enabled.
		if (PlayerPrefs.HasKey ("SoundStatus"))
		{
			string temp=PlayerPrefs.GetString("SoundStatus");
			string[] values=temp.Split(new char[]{','});
			if(int.Parse(values[0])==1)//music enabled
			{
			
			}else//music disabled
			{
				// SetAmbient toggles rather than sets, so this mutes music only because music
				// starts out on.
				SetAmbient ();
			}
			if(int.Parse(values[1])== 1)//sfx enabled
			{
				
			}else//sfx disabled
			{
				// The same toggle rule applies here: SFX starts out on, so this call mutes it.
				SetSFX ();
			}
		}
    }
	
	/// <summary>
	/// plays play destructable sound.
	/// </summary>
	/// <param name="type">Type : Wood,metal,tnt,chain,misc
	/// The type of destructable which has been broken.</param>
	/// <param name="state">State: (fall,break,hit ground,tilt).</param>
	public void PlayDestructableSnd(ObjectType type,DestructableState state)
	{
		switch(type)
		{
		case ObjectType.WOOD:
			PlayWoodSFX(state);
			break;
		case ObjectType.METAL:
			PlayMetalSFX(state);
			break;
		case ObjectType.TNT:
			if(state==DestructableState.Break)
			{
                PlaySnd(_TNTExplosion);
			}
			break;
		case ObjectType.CHAIN:
			if(state==DestructableState.Break)
			{
				PlaySnd(_ChainBreak);
            }
			break;

		case ObjectType.MISC:
			if(state==DestructableState.Break)
			{
	            PlaySnd(_MiscBreak);
            }
			break;
		case ObjectType.METAL_AND_GLASS:
			// Glass plays its break sound both on a full break and on a strength reduction. All
			// other states are silent for glass.
			if(state==DestructableState.Break || state == DestructableState.StrengthReduce)
			{
				PlaySnd(_GlassBreak);
            }
			break;
		}
	}
	
	/// <summary>
	/// Plays the metal sfx.
	/// </summary>
	/// <param name="state">State(Fall,HitTround,Break,Tilt).</param>
	void PlayMetalSFX(DestructableState state)
	{		
		SoundInfo sndObj=null;
		switch(state)
		{
		case DestructableState.Break:
			// The index walks the array in order and reshuffles once every clip has played, so no
			// clip repeats until the whole set has been used. The array must not be empty.
			sndObj=_MetalSFX._MetalSnd._Break[mMetalBreakPlayedIndex];
			mMetalBreakPlayedIndex++;
			if(mMetalBreakPlayedIndex==_MetalSFX._MetalSnd._Break.Length)
			{
				//it means all the metal break sounds have been played so shuffle the remaining clips for next time
				ShuffleClips(ref _MetalSFX._MetalSnd._Break);
				mMetalBreakPlayedIndex=0;
			}
			break;
		case DestructableState.Tilt:
			// Tilt sounds are throttled. After one plays, another metal tilt is dropped until
			// _TiltSoundTime has elapsed, for example 0.5 s.
			if(mMetalTiltSndTimer<=0)//play the tilt sound only once the metal tilt timer has run out
			{
				sndObj=_MetalSFX._MetalSnd._Tilt;
				mMetalTiltSndTimer=_TiltSoundTime;
			}
			break;
		case DestructableState.Fall:
			sndObj=_MetalSFX._MetalSnd._Fall[mMetalFallPlayedIndex];
			mMetalFallPlayedIndex++;
			if(mMetalFallPlayedIndex==_MetalSFX._MetalSnd._Fall.Length)
			{
				//it means all the metal fall sounds have been played so shuffle the remaining clips for next time
				ShuffleClips(ref _MetalSFX._MetalSnd._Fall);
				mMetalFallPlayedIndex=0;
			}
			break;
		case DestructableState.HitGround:
			sndObj=_MetalSFX._MetalSnd._HitGround;
			break;

		case DestructableState.StrengthReduce:
			// StrengthReduce uses a metal-only clip. Wood has no such case, so it stays silent for
			// this state.
			sndObj=_MetalSFX._StrengthReduce;
			break;
		}
		
		if(sndObj!=null)
		{
			PlaySnd(sndObj);
		}
	}
	
	/// <summary>
	/// Plays the wood sfx of breaking,falling etc.
	/// </summary>
	/// <param name="state">State i.e break fall tilt etc.</param>
	void PlayWoodSFX(DestructableState state)
	{
		SoundInfo sndObj=null;
		switch(state)
		{
		case DestructableState.Break:
			// The same no-repeat cycling applies here, and the wood break array must contain at
			// least one clip.
			sndObj=_WoodSFX._WoodSnd._Break[mWoodBreakPlayedIndex];
			mWoodBreakPlayedIndex++;
			if(mWoodBreakPlayedIndex==_WoodSFX._WoodSnd._Break.Length)
			{
				//it means all the wood break sounds have been played so shuffle the remaining clips for next time
				ShuffleClips(ref _WoodSFX._WoodSnd._Break);
				mWoodBreakPlayedIndex=0;
			}
			break;
		case DestructableState.Tilt:
			if(mWoodTiltSndTimer<=0)//play the tilt sound only once the wood tilt timer has run out
			{
				sndObj=_WoodSFX._WoodSnd._Tilt;
				mWoodTiltSndTimer=_TiltSoundTime;
			}
			break;
		case DestructableState.Fall:
			sndObj=_WoodSFX._WoodSnd._Fall[mWoodFallPlayedIndex];
			mWoodFallPlayedIndex++;
			if(mWoodFallPlayedIndex==_WoodSFX._WoodSnd._Fall.Length)
			{
				//it means all the wood fall sounds have been played so shuffle the remaining clips for next time
				ShuffleClips(ref _WoodSFX._WoodSnd._Fall);
				mWoodFallPlayedIndex=0;
			}
			break;
		case DestructableState.HitGround:
			sndObj=_WoodSFX._WoodSnd._HitGround;
			break;			
		}
		
		if(sndObj!=null)
		{
			PlaySnd(sndObj);
		}
	}
	
	/// <summary>
	/// Plays the sound with sound info object
	/// </summary>
	/// <param name="snd">Sound info object conatining clip,pool,source etc data</param>
	void PlaySnd(SoundInfo snd)
	{
		// The sound is played with this object as the owner. This is presumably how OnSnEvent
		// receives the channel events.
		SnChannel.Play(snd._Clip, snd._Pool,snd._Priority,false,gameObject);
	}

    void OnSnEvent(SnEvent sndEvent)
    {
        if (sndEvent.mType == SnEventType.Kill)
        {
			// When either machines ambient clip is killed, playback falls back to the chapter
			// ambient. The machines clips are non-looping, so the chapter ambient follows them.
			if(SnUtility.SafeClipCompare(sndEvent.mClip,_MachinesPresent._Clip)||SnUtility.SafeClipCompare(sndEvent.mClip,_MachinesAbsent._Clip))
			{
				PlayAmbient(false,false);
			}
        }
    }

	/// <summary>
	/// Stretchs the tail sound.
	/// </summary>
	/// <param name="currentPos">Current pos.</param>
	/// <param name="prevPos">Previous pos.</param>
	public void StretchTail(Vector3 currentPos,Vector3 prevPos)
	{
		// Movements of 0.1 units or less count as idle, which keeps small jitter from toggling the
		// stretch sounds.
		if(Vector3.Distance(currentPos,prevPos)> 0.1f)
		{
			// Direction is judged on x alone: rightward means stretching out and leftward means
			// stretching in. Only one of the two sounds is playing at any time.
			if(currentPos.x>prevPos.x)//tail being stret out
			{
				if(mIsTailInPlaying)
				{
					EndClip(_TailIn._Clip);
					mIsTailInPlaying=false;
				}
				if(!(mIsTailOutPlaying))
				{
					PlaySnd(_TailOut);
					mIsTailOutPlaying=true;
				}

			}else if(currentPos.x<prevPos.x)//tail being stretched in.
			{
				//disable clip out if playing
				if(mIsTailOutPlaying)
				{
					EndClip(_TailOut._Clip);
					mIsTailOutPlaying=false;
				}
				if(!(mIsTailInPlaying))
				{
					PlaySnd(_TailIn);
					mIsTailInPlaying=true;
				}
			}

		}else
		{
			if(mIsTailInPlaying || mIsTailOutPlaying)
			{
				// Idle time only accumulates while a stretch sound is playing. Once it exceeds
				// _TailStretchIdleTime, for example 0.2 s, the sound ends and the counter resets.
				mTailStretchIdle+=Time.deltaTime;
				if(mTailStretchIdle>_TailStretchIdleTime)
				{
					if(mIsTailInPlaying)
					{
						EndClip(_TailIn._Clip);
						mIsTailInPlaying=false;
					}
					else if(mIsTailOutPlaying)
					{
						EndClip(_TailOut._Clip);
						mIsTailOutPlaying=false;
					}
					mTailStretchIdle=0;
				}
			}
		}

	}

	/// <summary>
	/// Ends the sound clip
	/// </summary>
	/// <param name="clip">Clip to end.</param>
	void EndClip(AudioClip clip)
	{
		// The event is built but never dispatched anywhere within this method.
		SnEvent snEvt = new SnEvent();
		snEvt.mClip = clip;
		snEvt.mType = SnEventType.Kill;
	}

	/// <summary>
	/// Plays the tail tension sound depending on the strength of tail.
	/// </summary>
	/// <param name="tension">Tension.</param>
	public void PlayTailTension(float tension)
	{
		SoundInfo sndInfoObj=null;
		// Tension above 0.5 picks the strong launch sound. Exactly 0.5 and anything below it picks
		// the weak one.
		if(tension>0.5f)
		{
			sndInfoObj=_LaunchStrong;
		}else
		{
			sndInfoObj=_LaunchWeak;
		}
		
		PlaySnd (sndInfoObj);
	}

	/// <summary>
	/// Plays the ammo fail.
	/// </summary>
	/// <param name="type">Type.</param>
	public void PlayAmmoFail(AmmoType type)
	{
		switch(type)
		{
		case AmmoType.FISH:
		case AmmoType.BEEHIVE:
			PlaySnd(_MuteLand);
			break;

		case AmmoType.RABBIT:
		case AmmoType.SQUIREL:
		case AmmoType.SKUNK:
            // Landing sounds for the small ammo cycle through the array without repeats, in the
            // same way as the break sounds. MOOSE and SMALL_RABBIT play nothing here.
            PlaySnd(_AmmoSmallLand[mSmallLandPlayedIndex]);
			mSmallLandPlayedIndex++;
			if(mSmallLandPlayedIndex== _AmmoSmallLand.Length)
			{
				ShuffleClips(ref _AmmoSmallLand);
				mSmallLandPlayedIndex=0;
			}
			break;
		}
	}

	/// <summary>
	/// Plays the ammo die.
	/// </summary>
	public void PlayAmmoDie()
	{
		PlaySnd(_AmmoDie);
	}                         

	/// <summary>
	/// Stops the ambient.
	/// </summary>
	public void StopAmbient()
	{
		SnChannel.StopPool("Ambient_Pool");
	}

	/// <summary>
	/// To activate or deactivate the Ambient sound if pause and resume and if status is saved.
	/// </summary>
	public void SetAmbient()
	{
		// The pool is muted when music is currently on, and the flag is then flipped, so each call
		// toggles the mute.
		SnChannel.MutePool ("Ambient_Pool", mIsMusicOn);

        if (mHelicopterChannel != null)
        {
            mHelicopterChannel.Mute(mIsMusicOn);
        }
		mIsMusicOn=!mIsMusicOn;
	}

	/// <summary>
	/// To activate or deactivate the SFX if pause and resume and if status is saved.
	/// </summary>
	public void SetSFX()
	{
        SnChannel.MutePool("GameSFX_Pool", mIsSFXOn);
        SnChannel.MutePool("AmmoSFX_Pool", mIsSFXOn);
        // While the helicopter is playing, the idle ammo pool is left alone because it carries the
        // helicopter ambient. This lets SFX muting leave it unaffected.
        if (mHelicopterChannel == null)
        {
            SnChannel.MutePool("AmmoIdleSFX_Pool", mIsSFXOn);
        }
		SnChannel.MutePool ("BreakableSFX_Pool", mIsSFXOn);
		SnChannel.MutePool ("EnemySFX_Pool", mIsSFXOn);
		// This toggles in the same way as SetAmbient: the pools are muted when SFX was on, and
		// then the flag is flipped.
		mIsSFXOn = !mIsSFXOn;
	}

	public bool pIsSFXOn
	{
		get
		{
			return mIsSFXOn;
		}
	}

	/// <summary>
	/// To stop all the SFX sounds
	/// </summary>
	public void StopSFX()
	{
        SnChannel.StopPool("GameSFX_Pool");
        SnChannel.StopPool("AmmoSFX_Pool");
        if (mHelicopterChannel == null)
        {
            SnChannel.StopPool("AmmoIdleSFX_Pool");
        }
		SnChannel.StopPool ("BreakableSFX_Pool");
		SnChannel.StopPool ("EnemySFX_Pool");
		// Zeroing the timer stops Update from playing a happy sound after everything has been
		// stopped.
		if(mHappySndDelayTimer>0)
		{
			mHappySndDelayTimer=0;
		}
	}

	/// <summary>
	/// Levels the end snd.
	/// </summary>
	/// <param name="isLevelWon">If set to <c>true</c> is level won.</param>
	public void LevelEndSnd(bool isLevelWon)
	{
		if(isLevelWon)
		{
			PlaySnd(_ABLevelWon);
		}else
		{

			PlaySnd(_ABLevelLost);
		}
	}

	/// <summary>
	/// Plays the enemy idle sound.
	/// </summary>
	public void PlayEnemyIdleSnd()
	{
		// The check happens before playing, so the first call uses the initial order and a shuffle
		// happens only once every clip has been used.
		if(mEnemyIdlePlayedIndex== _EnemyIdle.Length)
		{
			mEnemyIdlePlayedIndex=0;
			ShuffleClips(ref _EnemyIdle);
		}
		PlaySnd(_EnemyIdle[mEnemyIdlePlayedIndex]);
		mEnemyIdlePlayedIndex++;		
	}

	/// <summary>
	/// Plays the enemy hit snd.
	/// </summary>
	public void PlayEnemyHitSnd()
	{
		if(mEnemyHitPlayedIndex==_EnemyDamage.Length)
		{
			mEnemyHitPlayedIndex=0;
			ShuffleClips(ref _EnemyDamage);
		}
		PlaySnd(_EnemyDamage[mEnemyHitPlayedIndex]);
		mEnemyHitPlayedIndex++;
	}

	/// <summary>
	/// Plays the enemy die snd.
	/// </summary>
	public void PlayEnemyDieSnd()
	{
		PlaySnd(_EnemyDie);
	}

    public int GetEnemyIdleClipCount()
    {
        return _EnemyIdle.Length;
    }

	/// <summary>
	/// Plays the skunk particles snd.
	/// </summary>
	public void PlaySkunkParticlesSnd(){
		PlaySnd (_SkunkParticleReleaseSnd);
	}

	/// <summary>
	/// Plays the beehive blast.
	/// </summary>
	public void PlayBeehiveBlast(){
		PlaySnd (_BeehiveBlast);
    }

	/// <summary>
	/// Plays the sq change speed sound.
	/// </summary>
    public void PlaySquirrelSpeedSnd()
	{
		PlaySnd (_SquirrelSpeedChangeSnd);
    }

	/// <summary>
	/// Plays the sound of ammo when launch done.
	/// </summary>
	/// <param name="type">Ammo type.</param>
	public void PlayAmmoLaunchSnd(AmmoType type)
	{
		SoundInfo snd=null;
		switch (type)
		{
		case AmmoType.FISH:
			snd= _FishLaunchSnd;
			break;
		case AmmoType.BEEHIVE:
			snd= _BeehiveLaunchSnd;
			break;
		case AmmoType.SKUNK:
			snd= _SkunkLaunchSnd;
			break;
		case AmmoType.RABBIT:
			snd= _RabbitLaunchSnd;
			break;
		case AmmoType.MOOSE:
			snd= _MooseLaunchSnd;
			break;
		case AmmoType.SQUIREL:
			snd= _SquirrelLaunchSnd;
			break;
		case AmmoType.SMALL_RABBIT:
			snd= _SmallRabbitLaunchSnd;
			break;
		default:
			break;
		}
		if(snd!=null)
		{
            // This call passes no owner object, so its kill events are not routed through this
            // manager.
            SnIChannel snIChanObj=SnChannel.Play(snd._Clip,snd._Pool,snd._Priority,false);
            if (snIChanObj != null)
            {
                snIChanObj.pLoop = false;
            }
		}

	}
	/// <summary>
	/// Sets the happy snd counter so that after fixed time happy snd is played
	/// </summary>
	public void SetHappySndCounter()
	{
		mHappySndDelayTimer=_HappySndDelay;
	}

	/// <summary>
	/// Shuffles the clips.
	/// </summary>
	/// <param name="sndArray">Array of SoundInfo class to shuffle</param>
	void ShuffleClips( ref SoundInfo[] sndArray )
	{
		int length = sndArray.Length;
		List<int> pool = new List<int>(length);
		//to store indices in the list
		
		for (int i = 0; i < length; ++i)
			pool.Add(i);
		//now loop and take random indexes from list and set them to element of array

		while (pool.Count > 1)
		{
			int index = Random.Range(0,pool.Count);
			// Each pass swaps the picked slot with the last not-yet-fixed slot, pool.Count-1, and
			// the pool shrinks by one per pass. The inequality check compares against pool.Count,
			// not pool.Count-1, so self-swaps still happen and are harmless.
			if(pool[index]!=pool.Count)
			{
				SoundInfo temp=sndArray[pool[index]];
				sndArray[pool[index]] = sndArray[pool.Count-1];
				sndArray[pool.Count-1]=temp;
			}
			pool.RemoveAt(index);
		}
	}

    /// <summary>
    /// Plays the helicopter ambient.
    /// </summary>
    public void PlayHelicopterAmbient()
    {
        // The helicopter does not start at all while music is off.
        if (!mIsMusicOn) { return; }
        // The idle ammo pool is unmuted so the helicopter can be heard even when SFX is muted.
        // StopHelicopterAmbient restores the mute to match the SFX flag.
        SnChannel.MutePool("AmmoIdleSFX_Pool", false);
        mHelicopterChannel = SnChannel.Play(_Helicopter._Clip, _Helicopter._Pool, _Helicopter._Priority, true);
        mHelicopterChannel.pLoop = true;
    }

    /// <summary>
    /// Stops the helicopter ambient.
    /// </summary>
    public void StopHelicopterAmbient()
    {
        if (mHelicopterChannel != null)
        {
            mHelicopterChannel.Stop();
            mHelicopterChannel.pLoop = false;
            mHelicopterChannel = null;
            SnChannel.MutePool("AmmoIdleSFX_Pool", !mIsSFXOn);
        }
    }

	/// <summary>
	/// Plays the ambient based on the scene conditions.
	/// </summary>
	/// <param name="isMenuAmbient">If set to <c>true</c> is menu scene is the scene to play ambient.</param>
	/// <param name="isMetalSnd">If set to <c>true</c> is scene should play metal ambience such as machines.</param>
	public void PlayAmbient(bool isMenuAmbient,bool isMetalSnd)
	{
		SoundInfo ambientToPlay=null;
		bool loopAmbient = false;
		// The menu ambient plays once and rearms the idle timer, which makes Update replay it
		// after _MenuAmbientTriggerTime.
		if(isMenuAmbient)
		{
			ambientToPlay=_MenuAmbient;
			loopAmbient=false;
			mMenuAmbientTimer=_MenuAmbientTriggerTime;
		}else if(isMetalSnd)
		{
			if(mIsMachinesPresent)
			{
				ambientToPlay=_MachinesPresent;
			}else
			{
				ambientToPlay=_MachinesAbsent;
			}
			loopAmbient=false;
			// Clearing the menu timer stops the menu ambient from cutting in over the machines
			// sound.
			mMenuAmbientTimer=0;
		}
		else
		{
			// Chapters 0, 1 and 2 each have their own ambient. Any other chapter leaves
			// ambientToPlay null, and the _Clip access below then fails.
			switch(BeaversManager.pInstance.pChapterSelected)
			{
			case 0:
				ambientToPlay=_ForestCalmAmbient;
				break;
			case 1:
				ambientToPlay=_LaunchPadAmbient;
				break;
			case 2:
				ambientToPlay=_LunarAmbient;
				break;
			}
			loopAmbient=true;
		}

		if(ambientToPlay._Clip!=null)
		{
			SnIChannel ambientIChan=SnChannel.Play(ambientToPlay._Clip,ambientToPlay._Pool,ambientToPlay._Priority,true,gameObject);
			ambientIChan.pLoop=loopAmbient;
		}
    }

	/// <summary>
	/// Saves the state of the music and sfx button.
	/// </summary>
	public void SaveSndBtnsStatus()
	{
		string snData=string.Empty;
		int boolval=0;
		
		//save the music status
		if(mIsMusicOn)
		{
			boolval=1;
		}
		// The trailing comma is written on purpose. GetSoundStatus only reads the first two
		// fields.
		snData+=boolval.ToString();
		snData+=",";
		
		//save sfx button status
		boolval=0;
		if(mIsSFXOn)
		{
			boolval=1;
		}
		snData+=boolval.ToString();
		snData+=",";
		
		PlayerPrefs.SetString("SoundStatus",snData);

	}

	/// <summary>
	/// Sets the sound pause status.
	/// </summary>
	/// <param name="isPaused">If set to <c>true</c> pauses all the sounds, if not then resumes them.</param>
	public void SetSoundStatus(bool isPaused)
	{
		if(isPaused){
			SnChannel.PauseAll();
		}else{
			SnChannel.PlayAll();
		}
    }

    public void PlayIntroSnd()
    {
        SnIChannel introSndChan = SnChannel.Play(_IntroSceneSnd._Clip, _IntroSceneSnd._Pool, true);
        introSndChan.pLoop = false;
		// Clearing the menu timer stops the menu ambient from replaying over the intro.
		mMenuAmbientTimer=0;
    }


}

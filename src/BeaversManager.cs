/*
 * Runs a slingshot-style level loop as a persistent singleton. Chapter scenes are loaded, a level
 * template found in them is cloned, ammo is spawned at marker positions, and then Update and
 * LateUpdate poll flags to hand out ammo, detect when enemies or ammo run out, score leftover ammo
 * and show the level-end screen. Progress lives in the PlayerPrefs store as one comma-separated
 * star string per chapter, keyed by the chapter's scene name (-1 locked, 0 unlocked, 1-3 stars),
 * plus per-level and per-chapter score keys. mStarStatusArray mirrors the current chapter's string
 * and must be filled by SetStarStatus before star saving or level-lock queries. Other components
 * reach the manager through pInstance and report back through calls such as DeductEnemyCount,
 * DeductAmmoCount, RemoveIdleAmmo and TriggerNextAmmoCountDown.
 */
using UnityEngine;
using System;

public class BeaversManager : MonoBehaviour
{
#region PrivateFields
    /// <summary>
    /// Passed to AnalyticAgent.StartSession in Start; the session is closed in OnApplicationQuit.
    /// </summary>
    private const string API_KEY = "YOUR_ANALYTICS_API_KEY";
    /// <summary>
    /// Key for the all-levels-unlocked flag, stored as bool text and read back with bool.Parse in
    /// Start.
    /// </summary>
    private const string PREF_BEAVERS_UNLOCKED = "BEAVERS_UNLOCKED";
    /// <summary>
    /// Key for the skip count, rewritten on every pSkipsLeft assignment.
    /// </summary>
    private const string PREF_SKIPS_LEFT = "SKIPS_LEFT";
    
    /// <summary>
    /// One-based level within the selected chapter. Lookups subtract one, so the current level is
    /// mLevelsInfo[mLevelNumber - 1] and mStarStatusArray[mLevelNumber] is the next level's entry.
    /// </summary>
    private int mLevelNumber = 1;
    /// <summary>
    /// Ammo still waiting to launch, in spawn order. RemoveIdleAmmo drops entries, and
    /// MoveNextAmmoToLaunchPos indexes into the list with mAmmoIndexToLaunch.
    /// </summary>
    private System.Collections.Generic.List<GameObject> mIdleAmmos = 
        new System.Collections.Generic.List<GameObject>();
    /// <summary>
    /// All ammo of the level, used for click hit-testing and for leftover-ammo scoring, which
    /// consumes the list from its end.
    /// </summary>
    private System.Collections.Generic.List<GameObject> mAmmosObj = 
        new System.Collections.Generic.List<GameObject>();
    /// <summary>
    /// Chapter whose scene is currently loaded. Starting at -1 means no chapter index matches, so
    /// the first LoadScene always loads a chapter scene.
    /// </summary>
    private int mPrevSelectedChapter = -1;
    
    /// <summary>
    /// Set by UpdateRemainAmmoScore; while it is true, Update awards leftover ammo one at a time.
    /// </summary>
    private bool mIsUpdateLeftAmmoScore = false;
    /// <summary>
    /// Gates the OnGUI text-command box; OnGUI clears it again after one command has run.
    /// </summary>
    private bool mEnableCheatArea = false;
    #endregion
    
#region PublicFields
    public GameObject _TrailObject;
    public GameObject _PowerTrailObject;
    public float _TrailGap = 0.5f;
    public float _SoundTreshold = 0.5f;
    
    public ChaptersInfo[] _Chapters;
    
    /// <summary>
    /// While pCheckStructureStatus is set, FixedUpdate sets this true on each physics step, so it
    /// stays false only if it is cleared after that step. LateUpdate will not end a level while it
    /// is false, unless _LevelEndTimeOut expires first.
    /// </summary>
    public bool pIsStructureStable = true;
    
    /// <summary>
    /// Divisor in CheckTailTension: the tail's distance from rest divided by this is the tension
    /// value passed to the sound manager.
    /// </summary>
    public float _RadiusOFCatapult = 1.0f;
    public float _VelocityCorrectionFactor = 6.0f;
    public GameObject _GhostTail;
    
    public TextureText _TextureText;
    public Font _TextFont;
    
    public GameObject _ScoreObj;
    public int _ScorePriority;
    public string _TotalScoreID;
    
    public string _LevelsContainerObjName = "Levels";
    
    /// <summary>
    /// Seconds Update waits after a countdown is triggered before moving the next ammo onto the
    /// tail.
    /// </summary>
    public float _NextAmmoTimeGap = 2.0f;
    public Vector3 _AmmoPosFromTail = new Vector3(0.5f, 0.5f, 0.0f);
    /// <summary>
    /// Full width and height of the world-space box, centred on each ammo, that counts as a click
    /// on it. CheckAmmoSelected uses half of each per side, so the default 10 by 10 accepts clicks
    /// within 5 units either way.
    /// </summary>
    public Vector2 _AmmoSelectionBox = new Vector2(10.0f, 10.0f);
    public float _AmmoDestroyTime = 0.5f;
    
    /// <summary>
    /// Cap on the number of children under mScoreParticlesHolder before default score popups stop
    /// spawning; checked by IsScoreParticlesAllowed.
    /// </summary>
    public int _MaxParticleOnSceen = 5;
    public int _FloorLayerNumber = 23;
    public float _ObjectIdleVelocity = 0.2f;
    /// <summary>
    /// Delay in seconds between LateUpdate invoking the level end and Update showing the level-end
    /// screen.
    /// </summary>
    public float _LevelEndInvokeTime = 2.0f;
    public float _CancelShotDistance = 0.3f;
    public float _SwapDuration = 1.25f;
    public int _RemainAmmoScore = 1000;
    public int _ScoreParticlesAllowed = 5;
    public int _RateCount = 3;
    public int _RateHours = 24;
    
    
    public string _RateTitle = "If you like Beaver's Revenge please rate it.";
    public int _RateTitleID = 22;
    public string _RateMsg = "Your ratings keep the updates coming.";
    public int _RateMsgID = 23;
    public string _RateURL = 
        "http://appstore.example/app/game-rating/id0000000";
    public string _YesMsg = "Rate It Now";
    public int _YesMsgID = 35;
    public string _NotNowMsg = "Remind Me Later ";
    public int _NotNowMsgID = 36;
    public string _NeverMsg = "Never";
    public int _NeverMsgID = 37;
    
    public string _BeaverTail02Root;
    public Vector3 _AmmoOffSetFromTail;
    
    public bool pIsAmmunitionDragged = false;
    public float _MaxTailAngle = 0.0f;
    public int _RateLaunchCount = 0;
    public string _IntroSceneName = "ABIntroMovie3D";
    /// <summary>
    /// Seconds LateUpdate waits on an unstable structure before forcing pIsStructureStable true, so
    /// a level end is not held back forever by physics that never settles.
    /// </summary>
    public float _LevelEndTimeOut = 15.0f;

    /// <summary>
    /// Added to pSkipsLeft by AddSkips, which also persists the result through the property setter.
    /// </summary>
    public int _SkipsPerPurchase = 3;
    /// <summary>
    /// In minutes; Awake multiplies it by 60 into the seconds countdown mRealPlayerAchTimer.
    /// </summary>
    public float _RealPlayerAchTime = 60.0f;
    
    public bool _IsFirstAmmoLaunched = false;
    
    /// <summary>
    /// Turns on the structure-stability wait. InitGame clears it, and LateUpdate clears it once the
    /// level end is invoked.
    /// </summary>
    public bool pCheckStructureStatus = false;
    
    /// <summary>
    /// Only x is recomputed in Start, to centre the box horizontally; y, width and height keep
    /// their inspector values.
    /// </summary>
    public UnityEngine.Rect _CheatGUIRect = new Rect(10.0f,10.0f,200.0f,20.0f);
    
    /// <summary>
    /// Gap in seconds between successive leftover-ammo awards in Update.
    /// </summary>
    public float _AmmoLeftScoreTimeGap = 2.0f;
    
    /// <summary>
    /// Subtracted from a score popup's spawn position, so the default moves popups up by 0.1 and
    /// toward the camera by 1 on z.
    /// </summary>
    public Vector3 _ScoreOffSet  = new Vector3(0.0f, -0.1f, 1.0f);
    /// <summary>
    /// Receivers of the "LevelReset" and "EnemiesCleared" broadcasts. Awake replaces any inspector
    /// list with an empty one, so receivers have to be added after Awake.
    /// </summary>
    public System.Collections.Generic.List<GameObject> _MsgObjectList;
    
    public GameObject _MenuAmmoManager;
    /// <summary>
    /// Pixel size of the top-left screen corner in which IsTapAllowed rejects taps.
    /// </summary>
    public Vector2 _TapRejectArea  = new Vector2(300.0f, 300.0f);
    #endregion
    
#region Methods
    /// <summary>
    /// Publishes the singleton before any Start runs, and creates the score-popup parent marked to
    /// survive scene loads.
    /// </summary>
    private void Awake()
    {
        mInstance = this;
        mScoreParticlesHolder = new GameObject("ScoreParticles");
        DontDestroyOnLoad(mScoreParticlesHolder);
        _MsgObjectList = new System.Collections.Generic.List<GameObject>();
        
        // Converts minutes to seconds: the default of 60 gives 3600 seconds of unpaused play
        // before the real-player achievement fires.
        mRealPlayerAchTimer = _RealPlayerAchTime * 60.0f;
    }
    private void Start()
    {
        // Centres the box horizontally: on an 800-pixel-wide screen with a width of 200, x becomes
        // 300.
        _CheatGUIRect = new Rect(Screen.width / 2 - _CheatGUIRect.width / 2.0f,
                                 _CheatGUIRect.y,
                                 _CheatGUIRect.width,
                                 _CheatGUIRect.height);

        // One slot per chapter holding that chapter's total saved stars; IsNextChapterUnlocked
        // compares a slot against the chapter's unlock requirement.
        mChaptersStarCount = new int[_Chapters.Length];
        BeaversSoundManager.pInstance.PlayAmbient(true, false);
        for (int x = 0; x < mChaptersStarCount.Length; x++)
        {
            mChaptersStarCount[x] = GetStarCount(x);    
        }
        AnalyticAgent.StartSession(API_KEY);
        LocaleTable.Init();
        // Keeps the manager alive across the chapter scene loads started by LoadScene.
        DontDestroyOnLoad (gameObject);
        
        // An absent key yields the false string, so a fresh install starts locked; bool.Parse
        // throws on any other unparsable text.
        pAllLevelsUnlocked = bool.Parse(
            PreviewLabs.PlayerPrefs.GetString(
                PREF_BEAVERS_UNLOCKED,
                bool.FalseString));
        pSkipsLeft = PreviewLabs.PlayerPrefs.GetInt(
            PREF_SKIPS_LEFT, 0);
    }
    
    
    private void Update()
    {
        // Counts down only while positive, so the achievement call happens once per run.
        // Time.deltaTime is zero while timeScale is zero, so paused time does not count.
        if (mRealPlayerAchTimer > 0.0f)
        {
            mRealPlayerAchTimer -= Time.deltaTime;
            if (mRealPlayerAchTimer <= 0.0f)
            {
                ABAchievementManager.pInstance.UpdateRealPlayerAch();
            }
        }
        
        // Paused frames skip input, level pickup, the ammo countdown, the end-screen delay and
        // leftover scoring.
        if (mIsGamePaused)
        {
            return;
        }
        
        // A click is tested against ammo only once a level is running, shooting is allowed, no
        // swap is in progress and the end screen is hidden.
        if ((mIsLevelLoaded && Input.GetMouseButtonDown(0)) && mIsAmmoShootAllowed)
        {
            if (!mIsAmmoSwapping && !UiBeavers.pInstance.IsLevelEndScreenVisible())
            {
                CheckAmmoSelected();
            }
        }
        
        // Runs once per scene load. After OnLevelWasLoaded sets mIsSceneLoaded and the additive
        // load has finished, the object named in mLevelsInfo is found, hidden and cloned; setting
        // mIsLevelLoaded stops this block from running again.
        if (mIsSceneLoaded && !Application.isLoadingLevel && !mIsLevelLoaded)
        {
            mLevelObjRef = GameObject.Find(mLevelsInfo[mLevelNumber - 1]._level);
            // The found object stays as an inactive template in mLevelObjRef. ActivateLevel plays
            // a clone of it, and later resets clone it again instead of reloading the scene.
            mLevelObjRef.SetActiveRecursively(false);
            mIsLevelLoaded = true;
            SendBeaverzMessage("LevelReset");
            ActivateLevel();
            // The root joint's pose is captured after ActivateLevel has created the launcher and
            // beaver, so PlayBeaverAnim can snap back to this pose before each clip.
            mBeaversRoot_JTrans = mBeaverObj.transform.Find("Root_J");
            mBeaverRoot_JIdlePos = mBeaversRoot_JTrans.position;
            mBeaverRoot_jIdleRotation = mBeaversRoot_JTrans.localEulerAngles;
            mBeaverAnimation = mBeaverObj.animation;
            PlayBeaverAnim("Idle", true);
            mBeaverTailTransform = mBeaverObj.transform.Find(_BeaverTail02Root);
            RsResourceManager.DestroyLoadScreen();
            
            // Exposed through pLevelLoadedFrame so other code can tell which frame the level went
            // live; ResetLevel restamps it.
            mLevelLoadedFrame = Time.frameCount;
        }
        // Holds the next ammo back for _NextAmmoTimeGap seconds; CheckAmmoCleared can end the wait
        // early through EndAmmoCountDown.
        if (mIsCountDownTriggered)
        {
            mTimer += Time.deltaTime;
            if (mTimer >= _NextAmmoTimeGap)
            {
                EndAmmoCountDown();
            }
        }
        
        // ResetTail runs every frame until it clears mIsResetTail itself.
        if (mIsResetTail)
        {
            ResetTail();
        }
        
        // With the default of 2 seconds, the end screen appears on the first frame on which the
        // accumulated time reaches 2; the timer is zeroed either way.
        if (mIsLevelEndInvoked)
        {
            mLevelEndInvokeTimer += Time.deltaTime;
            if (mLevelEndInvokeTimer >= _LevelEndInvokeTime)
            {
                EnableLevelEndScreen();
                mLevelEndInvokeTimer = 0;
            }
        }
        
        if (mIsUpdateLeftAmmoScore)
        {
            mAmmoLeftTimer -= Time.deltaTime;
            if (mAmmoLeftTimer <= 0.0f)
            {
                // Inactive ammo at the end of the list are dropped without scoring, so only active
                // ammo earn leftover points, last spawned first, one per _AmmoLeftScoreTimeGap.
                while (mAmmosObj.Count > 0 && !mAmmosObj[mAmmosObj.Count - 1].active)
                {
                    mAmmosObj.RemoveAt(mAmmosObj.Count - 1);
                }
                if (mAmmosObj.Count > 0)
                {
                    mAmmosObj[mAmmosObj.Count - 1].SendMessage("UpdateAmmoScore", SendMessageOptions.DontRequireReceiver);
                    mAmmosObj.RemoveAt(mAmmosObj.Count - 1);
                    mAmmoLeftTimer = _AmmoLeftScoreTimeGap;
                }
                // Once the list is empty, scoring stops and mAmmosCount is forced to zero, which
                // lets LateUpdate's mAmmosCount == 0 branch invoke the level end.
                if (mAmmosObj.Count <= 0)
                {
                    mIsUpdateLeftAmmoScore = false;
                    mAmmosCount = 0;
                }
            }
        }
    }
 
    /// <summary>
    /// Unity calls this after a scene load. It starts the additive load of the current level and
    /// flags the scene, so Update can pick up the level once loading is done.
    /// </summary>
    private void OnLevelWasLoaded(int levelIndex)
    {
        LoadAdditiveScene();
        mIsLevelLoaded = false;
        mIsSceneLoaded = true;
    }
    private void FixedUpdate()
    {
        if (pCheckStructureStatus)
        {
            pIsStructureStable = true;
        }
    }
    
    /// <summary>
    /// Judges the level end only while no ammo is in flight. Once mIsLevelEnd is set and the
    /// structure is stable or has timed out, a win waits for the camera to return to the beaver,
    /// scores leftovers and plays the victory clip. With no ammo counted, it sets
    /// mIsLevelEndInvoked for Update's delayed end screen.
    /// </summary>
    private void LateUpdate()
    {
        if (_AmmoInFlight == null)
        {
            if (mIsLevelEnd && mIsLevelLoaded)
            {
                if (!UiBeavers.pInstance.IsLevelEndScreenVisible())
                {
                    if (pCheckStructureStatus && !pIsStructureStable)
                    {
                        // Time accumulates only while the structure is unstable; InitGame and the
                        // level-end invoke reset it.
                        mLevelEndTimer += Time.deltaTime;
                        if (mLevelEndTimer >= _LevelEndTimeOut)
                        {
                            pIsStructureStable = true;
                        }
                    }                    
                    if (pIsStructureStable && !mIsLevelEndInvoked)
                    {
                        if (CameraMovement.pInstance.IsCamFocusOnBeaverPos())
                        {
                            if (mIsEnemiesCleared)
                            {
                                if (mAmmosCount > 0 && !mIsUpdateLeftAmmoScore)
                                {
                                    UpdateRemainAmmoScore();
                                }
                                if (!mBeaverAnimation.IsPlaying("Victory"))
                                {
                                    PlayBeaverAnim("Victory", true);
                                    BeaversSoundManager.pInstance.LevelEndSnd(true);
                                }
                                    
                            }
                        }
                        else if ((mIsEnemiesCleared) && !CameraMovement.pInstance.pCountDownInitFocusTime
                            && !CameraMovement.pInstance.pTriggerCamMove)
                        {
                            // Enemies are gone but the camera is elsewhere, so a focus countdown
                            // starts unless one is already pending or the camera is already
                            // moving.
                            CameraMovement.pInstance.StartFocusCountDown();
                        }
                        // While ammo remain after a win, the end waits for Update's leftover
                        // scoring to drive mAmmosCount to zero.
                        if (mAmmosCount == 0)
                        {
                            bool allCleared = true;
                            // A win also needs the camera back on the beaver, while a loss with
                            // enemies still standing ends regardless of the camera.
                            if (mIsEnemiesCleared && !CameraMovement.pInstance.IsCamFocusOnBeaverPos())
                            {
                                allCleared = false;
                            }
                            
                            if (allCleared)
                            {
                                pCheckStructureStatus = false;
                                // Only the losing sound plays here; the winning sound starts with
                                // the victory clip above.
                                if (!mIsEnemiesCleared)
                                {
                                    BeaversSoundManager.pInstance.LevelEndSnd(false);
                                }
                                mIsLevelEndInvoked = true;
                                mLevelEndTimer = 0.0f;
                            }
                        }
                    }
                }
            }
            else if (pCheckStructureStatus && pIsStructureStable)
            {
                // During normal play, once a shot's structure has settled, the camera is sent back
                // toward the beaver.
                CameraMovement.pInstance.StartFocusCountDown();
            }
        }
    }
    /// <summary>
    /// Resets per-level state and spawns ammo each time ActivateLevel creates a level clone.
    /// mEnemyCount starts at zero, and DeductEnemyCount clears the level only when a decrement
    /// lands exactly on zero, so the count must be raised through pEnemyCount before enemies are
    /// removed.
    /// </summary>
    private void InitGame()
    {
        FindPeak(mLevelObject);
        // Fresh parent for trajectory markers; ClearPrevTrajectory swaps it out for an empty one.
        mTrajectoryObj = new GameObject("Trajectory");
        mEnemyCount = 0;
        mScore = 0;
        UiBeavers.pInstance.UpdateScoreTxt(mScore);
        
        mIsEnemiesCleared = false;
        pCheckStructureStatus = false;
        pIsStructureStable = true;
        mLevelEndTimer = 0.0f;
        InstantiateAmmos(); 
    }
    private void FindPeak(GameObject go)
    {
        Transform[] children = go.GetComponentsInChildren<Transform>();
        float max = 0;
        for (int i = 0; i < children.Length; ++i)
        {
            float y = children[i].position.y;
            if (y > max)
            {
                max = y;
            }
        }
    }
    /// <summary>
    /// Destroying the parent removes every trajectory marker under it at once, and an empty
    /// replacement is made for the next shot.
    /// </summary>
    public void ClearPrevTrajectory()
    {
        Destroy(mTrajectoryObj);
        mTrajectoryObj = new GameObject("Trajectory");
    }
    
    /// <summary>
    /// The first call after a chapter scene load gathers the level container and location under one
    /// root, so DestroyAdditiveObj can remove them together, and reads the level table. A null root
    /// means either a first call or a call after DestroyAdditiveObj.
    /// </summary>
    private void LoadAdditiveScene()
    {
        if (mAdditiveSceneObjects == null)
        {
            mAdditiveSceneObjects = new GameObject("AdditiveSceneObjects");
            GameObject levelOrderObj = GameObject.Find(_LevelsContainerObjName);
            levelOrderObj.transform.parent = mAdditiveSceneObjects.transform;
            mLocationObj = GameObject.Find("Location");
            mLocationObj.transform.parent = mAdditiveSceneObjects.transform;
            GetIndividualLevels(levelOrderObj);
        }
        
        
        mIsLevelLoaded = false;
        // The scene name comes from mLevelsInfo[mLevelNumber - 1], and Update finds the loaded
        // object by that same name.
        RsResourceManager.LoadLevelAdditive(mLevelsInfo[mLevelNumber - 1]._level);
        BeaversSoundManager.pInstance.pIsMachinesPresent = 
            mLevelsInfo[mLevelNumber - 1]._IsMachinesPresent;
    }
    /// <summary>
    /// Drops the current clone, then either reloads the level scene, when no template is held
    /// because ClearCurrentLevel dropped it or it was never loaded, or clones the held template.
    /// </summary>
    private void InstantiateLevel()
    {
        if (mLevelObject != null)
        { 
            Destroy(mLevelObject);
            mLevelObject = null;
        }
        
        if (mLevelObjRef == null)
        {
            LoadAdditiveScene();    
        }
        else
        {
            ActivateLevel();
        }
        
        
    }
    /// <summary>
    /// Needs mLevelObjRef and mAdditiveSceneObjects to be set. It clones and activates the
    /// template, runs InitGame, opens shooting and shows the game menu.
    /// </summary>
    private void ActivateLevel()
    {        
        mLevelObject = (GameObject)Instantiate(mLevelObjRef);
        mLevelObject.SetActiveRecursively(true);
        mLevelObject.transform.parent = mAdditiveSceneObjects.transform;
        InitGame();
        mIsAmmoShootAllowed = true;
        pIsAmmunitionDragged = false;
        BeaversSoundManager.pInstance.PlayAmbient(false, true);
        UiBeavers.pInstance.SetGameMenuVisibility(true);
        // ResetLevel destroys the holder with DestroyImmediate, so it is recreated here; this
        // replacement is not marked to survive scene loads.
        if (mScoreParticlesHolder == null)
        {
            mScoreParticlesHolder = new GameObject("ScoreParticles");    
        }
        mIsLevelEnd = false;
    }
    
    /// <summary>
    /// Places the launcher at the level's PfAmmoLaunchMarker, then clones each prefab in the
    /// level's AmmoGroup onto mAmmosIdlePos in order. SetAmmosIdlePos must already have supplied at
    /// least as many positions as there are prefabs. Finally it triggers the countdown that moves
    /// the first ammo onto the tail.
    /// </summary>
    private void InstantiateAmmos()
    {
        Vector3 ammoPos = 
            mLevelObject.transform.Find(
                "PfAmmoLaunchMarker").position;
        mAmmosObj.Clear();
        mIdleAmmos.Clear();
        
        // The launcher is reused across level resets and is destroyed only by ResetParams, after
        // which Unity's null comparison makes it be recreated from the chapter's prefab.
        if (mLaunchObj == null)
        {
            mLaunchObj = (GameObject)Instantiate(
                     _Chapters[mChapterSelected]._AmmoLaunch); 
        }
        mLaunchObj.transform.position = ammoPos;
        mLaunchObj.transform.parent = mAdditiveSceneObjects.transform;
        
        mBeaverObj = mLaunchObj.transform.Find(
                          "PfBeaver").gameObject;
        
        mZeroPowerPosition = 
            mLaunchObj.transform.Find("PfZeroPowerLocation").position;
        
        GameObject ammoArryGameObj = 
            mLevelObject.transform.Find(
                "PfAmmoGrp").gameObject;
        AmmoGroup ammoGrp = ammoArryGameObj.GetComponent<AmmoGroup>();
        
        mAmmos = new GameObject("Ammos");
        int i = 0;
        foreach (GameObject obj in ammoGrp._AmmoArray)
        {   
            GameObject ammoObj = (GameObject)Instantiate(obj);
            ammoObj.transform.position = mAmmosIdlePos[i];
            mIdleAmmos.Add(ammoObj);
            mAmmosObj.Add(ammoObj);
            ammoObj.transform.parent = mAmmos.transform;
            
            i++;
        }
        // With 4 prefabs, both counts become 4. mAmmosCount then falls with DeductAmmoCount, while
        // mAmmoCountAtLevelStart stays fixed for the one-shot check.
        mAmmoCountAtLevelStart = mAmmosCount = i;
        mAmmos.transform.parent = mAdditiveSceneObjects.transform;
        mIsCountDownTriggered = true;
        mAmmoIndexToLaunch = 0;
    }
    
    /// <summary>
    /// The level table comes from the LevelOrder component on the container object.
    /// </summary>
    private void GetIndividualLevels(GameObject levelsObj)
    {
        LevelOrder levelsInfoObj = levelsObj.GetComponent<LevelOrder>();
        mLevelsInfo = levelsInfoObj._LevelInfo;
        
    }
    /// <summary>
    /// Takes one of three paths. The first level of chapter 0 loads the intro scene additively and
    /// returns, until the intro is marked played. The already-loaded chapter shows the location and
    /// clones the level with no scene load. Any other chapter drops the additive root and loads its
    /// scene, and OnLevelWasLoaded continues from there.
    /// </summary>
    public void LoadScene()
    {
        if (mChapterSelected == 0 && mLevelNumber == 1 && !mIsIntroClipPlayed)
        {
            RsResourceManager.LoadLevelAdditive(_IntroSceneName);
            BeaversSoundManager.pInstance.StopAmbient();
            BeaversSoundManager.pInstance.PlayIntroSnd();
            return;
        }
        
        // mPrevSelectedChapter starts at -1, so the first call always takes the scene-load branch.
        if (mPrevSelectedChapter == mChapterSelected)
        {
            SetLocationVisibility(true);
            mIsSceneLoaded = true;
            InstantiateLevel();
        }
        else
        {
            DestroyAdditiveObj();
            RsResourceManager.LoadLevel(_Chapters[mChapterSelected]._SceneName);
            mPrevSelectedChapter = mChapterSelected;
        }
        _IsFirstAmmoLaunched = false;
    }
    
    /// <summary>
    /// Loads a chapter's saved star string into mStarStatusArray, one entry per level, and entries
    /// missing from the string become -1. For example, a saved "3,0" with 4 levels gives
    /// [3,0,-1,-1], and no save gives all -1. int.Parse throws on an entry that is not a number.
    /// </summary>
    public void SetStarStatus(int chapterNumber)
    {
        string saveString = 
            PreviewLabs.PlayerPrefs.GetString(_Chapters[chapterNumber]._SceneName, string.Empty);
        
        int levelCount = _Chapters[chapterNumber]._NumberOfLevels;
        mStarStatusArray = new int[levelCount];
        string[] status = null;
        int splitLength = 0;
        if (saveString.Length > 0)
        {
            status = saveString.Split(new Char[]{','});
            splitLength = status.Length;
        }
        
        for (int i = 0; i < levelCount; i++)
        {
            if (saveString.Length > 0 && i < splitLength)
            {
                mStarStatusArray[i] = int.Parse(status[i]);
            }
            else
            {
                mStarStatusArray[i] = -1;
            }
        }
    }
    
    public int GetChaptersCount()
    {
        return _Chapters.Length;
    }
    public int GetLevelCount()
    {
        return _Chapters[mChapterSelected]._NumberOfLevels;
    }
    /// <summary>
    /// The tail bone's current world position, so it follows the tail while it is stretched.
    /// </summary>
    public Vector3 GetLaunchPosition()
    {
        return mBeaverTailTransform.position;
    }
    
    private void MoveNextAmmoToLaunchPos()
    {
        if (mIdleAmmos.Count > 0)
        {
            // The ammo moves itself on receiving the message, and it is recorded as the tail ammo
            // that SwapAmmos later sends back.
            mIdleAmmos[mAmmoIndexToLaunch].SendMessage("MoveToLaunch", SendMessageOptions.DontRequireReceiver);
            mAmmoOnTail = mIdleAmmos[mAmmoIndexToLaunch];
        }
    }
    /// <summary>
    /// After removal, the same index points at the ammo that followed, so that ammo launches next,
    /// and removing the last one wraps to 0. With idle [A,B,C], removing B leaves index 1, which is
    /// C, and removing C gives index 0, which is A.
    /// </summary>
    public void RemoveIdleAmmo(GameObject go)
    {
        int passedAmmoIndex = mIdleAmmos.IndexOf(go);
        if (passedAmmoIndex == mIdleAmmos.Count - 1)
        {
            passedAmmoIndex = 0;
        }
        mAmmoIndexToLaunch = passedAmmoIndex;
        mIdleAmmos.Remove(go);    
    }
    
    public void RemoveAmmo(GameObject go)
    {
        mAmmosObj.Remove(go);
    }
    
    /// <summary>
    /// Update waits _NextAmmoTimeGap before moving the next ammo. mIsAmmoSwapping blocks ammo
    /// clicks in Update until it is cleared through pIsAmmoSwapping.
    /// </summary>
    public void TriggerNextAmmoCountDown()
    {
        mIsCountDownTriggered = true;
        mIsAmmoSwapping = true;
    }
    
    /// <summary>
    /// Destroys the root holding the level container, location, clones, launcher, ammo and ghost
    /// tail, and nulls it so LoadAdditiveScene rebuilds it after the next scene load.
    /// </summary>
    public void DestroyAdditiveObj()
    {
        Destroy(mAdditiveSceneObjects);
        mAdditiveSceneObjects = null;
    }
    public void SetLocationVisibility(bool set)
    {
        mLocationObj.SetActiveRecursively(set);
    }
    /// <summary>
    /// Tears down the per-level objects and clears load flags before a chapter change; the template
    /// in mLevelObjRef is not touched here.
    /// </summary>
    public void ResetParams()
    {
        CameraMovement.pInstance.Reset();
        mIsSceneLoaded = false;
        mIsLevelLoaded = false;
        mIsUpdateLeftAmmoScore = false;
        mIsCountDownTriggered = false;
        mTimer = 0.0f;
        Destroy(mTrajectoryObj);
        Destroy(mAmmos);
        Destroy(mLevelObject);
        Destroy(mLaunchObj);
        Destroy(mGhostTail);
        SetLocationVisibility(false);
    }
    /// <summary>
    /// Only the decrement that lands exactly on zero marks the level cleared: with 3 enemies, the
    /// third call fires once.
    /// </summary>
    public void DeductEnemyCount()
    {
        mEnemyCount--;
        if (mEnemyCount == 0)
        {
            mIsEnemiesCleared = true;
            mIsLevelEnd = true;
            SendBeaverzMessage("EnemiesCleared");
        }
    }
    /// <summary>
    /// Restarts the level at mLevelNumber from the held template, or reloads its scene if
    /// ClearCurrentLevel dropped the template. LoadNextLevel uses it after incrementing
    /// mLevelNumber.
    /// </summary>
    public void ResetLevel()
    {
        if (mAmmosObj != null)
        {
            mIdleAmmos.Clear();
            mAmmosObj.Clear();
            Destroy(mAmmos);
        }
        if (mGhostTail != null)
        {
            mGhostTail.SetActiveRecursively(false);
        }
        
        Destroy(mTrajectoryObj);
        // Immediate destruction makes the holder compare as null within this same frame, so
        // ActivateLevel, reached through InstantiateLevel, creates a new one instead of reusing
        // the old one.
        DestroyImmediate(mScoreParticlesHolder);
        
        InstantiateLevel();
        PlayBeaverAnim("Idle", true);
        CameraMovement.pInstance.Reset();
        _AmmoInFlight = null;
        _IsFirstAmmoLaunched = false;
        mIsUpdateLeftAmmoScore = false;
        mLevelLoadedFrame = Time.frameCount;
        SendBeaverzMessage("LevelReset");
    }
    
    /// <summary>
    /// Sends the ammo currently on the tail back to its idle spot.
    /// </summary>
    public void SwapAmmos()
    {
        mAmmoOnTail.SendMessage("MoveToIdlePosition", SendMessageOptions.DontRequireReceiver);
    }
    
    /// <summary>
    /// The zero guard keeps extra calls from going negative, and reaching zero flags the level end
    /// for LateUpdate.
    /// </summary>
    public void DeductAmmoCount()
    {
        if (mAmmosCount == 0)
        {
            return;
        }
        mAmmosCount--;
        if (mAmmosCount == 0)
        {
            mIsLevelEnd = true;
        }
    }
    
    /// <summary>
    /// The one-shot achievement fires when exactly one ammo has left the idle list: 4 at start and
    /// 3 still idle gives 1. A zero timer makes the first award happen on the next Update.
    /// </summary>
    public void UpdateRemainAmmoScore()
    {
        if ((mAmmoCountAtLevelStart - mIdleAmmos.Count) == 1)
        {
            ABAchievementManager.pInstance.UpdateOneShotLevelComplete();
        }
        mIsUpdateLeftAmmoScore = true;
        mAmmoLeftTimer = 0.0f; // Start scoring immediately
    }
    
    /// <summary>
    /// Thresholds are checked from the highest down: with thresholds of 1000, 2000 and 3000, a
    /// score of 2500 returns 2.
    /// </summary>
    public int GetStarLevelForCurrentScore()
    {
        if (mScore >= mLevelsInfo[mLevelNumber - 1]._ThreeStarThreshold)
        {
            return 3;
        }
        if (mScore >= mLevelsInfo[mLevelNumber - 1]._TwoStarThreshold)
        {
            return 2;   
        }
        if (mScore >= mLevelsInfo[mLevelNumber - 1]._OneStarThreshold)
        {
            return 1;
        }
        
        return 0;
    }
    
    /// <summary>
    /// starsEarned receives only the improvement: stored 1 and now 3 gives 2, stored -1 gives 3,
    /// and no improvement leaves it untouched. The entry, the unlock and the save happen only with
    /// at least one star and an improvement.
    /// </summary>
    public int SaveStarStatus(ref int starsEarned)
    {
        int status = mStarStatusArray[mLevelNumber - 1];
        int starsCount = GetStarLevelForCurrentScore();
        if (starsCount > status)
        {
            if (status < 0)
            {
                starsEarned = starsCount; 
            }
            else
            {
                starsEarned = starsCount - status;
            }
        }
        if ( starsCount > 0 && starsCount > status)
        {
            mStarStatusArray[mLevelNumber - 1] = starsCount;
            
            
            // A later level in this chapter is unlocked by raising -1 to 0. On the last level, the
            // next chapter gets a fresh string such as "0,-1,-1" for 3 levels, but only when its
            // first saved entry reads -1, which GetStars also returns when no save exists.
            if (mLevelNumber < _Chapters[mChapterSelected]._NumberOfLevels)
            {
                if (mStarStatusArray[mLevelNumber] < 0)
                {
                    mStarStatusArray[mLevelNumber] = 0;
                }
            }
            else if (!pAllLevelsUnlocked && (mChapterSelected + 1 < _Chapters.Length) &&
                   _Chapters[mChapterSelected + 1]._NumberOfLevels > 0 &&
                GetStars(mChapterSelected + 1, 0) == -1)
            {
                string saveString = "0";
                for (int i = 1; i < _Chapters[mChapterSelected + 1]._NumberOfLevels; i++)
                {
                    saveString += ',';
                    saveString += (-1).ToString();
                }
                PreviewLabs.PlayerPrefs.SetString(_Chapters[mChapterSelected + 1]._SceneName, saveString);
            }
            SaveStateToPref(mChapterSelected);
        }
        return starsCount;
    }
    
    /// <summary>
    /// Joins the in-memory entries with commas, so [3,0,-1] becomes "3,0,-1", and stores the result
    /// under the chapter's scene name. The array must hold at least one entry.
    /// </summary>
    private void SaveStateToPref(int chapNum)
    {
        string saveString = string.Empty;
        for (int i = 0; i < mStarStatusArray.Length - 1; i++)
        {
            
            saveString += mStarStatusArray[i].ToString();
            saveString += ",";
        }
        saveString += mStarStatusArray[mStarStatusArray.Length - 1].ToString();
        
        PreviewLabs.PlayerPrefs.SetString(_Chapters[chapNum]._SceneName, saveString);
    } 
    
    
    /// <summary>
    /// Called from Update after the delay; the invoked flag is cleared only when the screen is
    /// actually shown.
    /// </summary>
    private void EnableLevelEndScreen()
    {
        if (!UiBeavers.pInstance.IsLevelEndScreenVisible())
        {
            UiBeavers.pInstance.SetLevelEndVisibility(true);
            mIsLevelEndInvoked = false;
        }
    }
    
    public bool IsAmmosSettled()
    {
        return true;
    }
    
    /// <summary>
    /// The slot checked is the next level's in-memory entry, or on the last level the next
    /// chapter's first saved entry; a value of 0 or more means it is unlocked.
    /// </summary>
    public bool IsNextLevelAvailable()
    {
        bool ret = false;
        if (IsNextLevelPlayable() && (mLevelNumber < _Chapters[mChapterSelected]._NumberOfLevels ?
            mStarStatusArray[mLevelNumber] : GetStars(mChapterSelected + 1, 0)) >= 0)
        {
            ret = true;
        }
        return ret;
    }
    
    /// <summary>
    /// A next level exists either later in this chapter or as level 1 of a following chapter that
    /// has levels.
    /// </summary>
    public bool IsNextLevelPlayable()
    {
        return ((mLevelNumber < _Chapters[mChapterSelected]._NumberOfLevels) || 
                    (mChapterSelected + 1 < _Chapters.Length && _Chapters[mChapterSelected + 1]._NumberOfLevels > 0));
    }
    
    public void UpdateScore(int score)
    {
        mScore += score;
        UiBeavers.pInstance.UpdateScoreTxt(mScore);
    }
    /// <summary>
    /// The tail is placed at the initial position minus pos, so pos is the pull offset;
    /// pInitTailPos must be set first.
    /// </summary>
    public void StretchTail(Vector3 pos)
    {
        Vector3 oldPos = mBeaverTailTransform.position;
        mBeaverTailTransform.position = mInitTailPos - pos;
        
        BeaversSoundManager.pInstance.StretchTail(mBeaverTailTransform.position, oldPos);
    }
    
    /// <summary>
    /// Once the tail passes the rest position on x or y, it is snapped exactly there and the beaver
    /// returns to idle.
    /// </summary>
    public void ResetTail()
    {
        Vector3 currTailPos = mBeaverTailTransform.position;
        mBeaverTailTransform.Translate(
            mInitTailPos - currTailPos * Time.deltaTime, Space.World);
        if (mBeaverTailTransform.position.x > mInitTailPos.x ||
            mBeaverTailTransform.position.y > mInitTailPos.y)
        {
            mIsResetTail = false;
            mBeaverTailTransform.position = mInitTailPos;
            PlayBeaverAnim("Idle", true);
        }
    }
    /// <summary>
    /// The ghost tail is created once and parented under the additive root, so it is removed with
    /// the chapter. Its two joints copy the tail's parent and the tail bone.
    /// </summary>
    public void ChangeGhostTailPos()
    {
        if (mGhostTail == null)
        {
            mGhostTail = (GameObject)Instantiate(_GhostTail);
            
            mGhostTail01_JTransform = 
                mGhostTail.transform.Find("Tail01_J");
            
            mGhostTail02_JTransform = 
                mGhostTail.transform.Find("Tail01_J/Tail02_J");
            
            mGhostTail.transform.parent = mAdditiveSceneObjects.transform;
        }
        else if (!mGhostTail.active)
        {
            mGhostTail.SetActiveRecursively(true);
        }
        
        mGhostTail01_JTransform.position = 
            mBeaverTailTransform.parent.transform.position;
        
        mGhostTail02_JTransform.position = 
            mBeaverTailTransform.position;  
    }
    
    /// <summary>
    /// Before each clip, the root joint is snapped back to the pose captured at level load, so
    /// every clip starts from the same place. Stopping affects only the named clip, and only while
    /// it is playing.
    /// </summary>
    public void PlayBeaverAnim(string animName, bool play)
    {
        if (play)
        {
            mBeaversRoot_JTrans.position = mBeaverRoot_JIdlePos;
            mBeaversRoot_JTrans.localEulerAngles = mBeaverRoot_jIdleRotation;
            mBeaverAnimation.Play(animName);
        }
        else
        {
            if (mBeaverAnimation.IsPlaying(animName))
            {
                mBeaverAnimation.Stop(animName);
            }
        }
    }
    /// <summary>
    /// Converts the click to world space and tests each active ammo's selection box. The first hit
    /// gets MouseDown, and the loop breaks so one click selects at most one ammo.
    /// </summary>
    private void CheckAmmoSelected()
    {
        Vector2 mouseClick = 
            CameraMovement.pInstance.GetScreenToWorldPos(Input.mousePosition);
        
        foreach (GameObject ammoObj in mAmmosObj)
        {
            if (ammoObj.active)
            {
                Vector3 ammoPos = ammoObj.transform.position;
                if (mouseClick.x < (ammoPos.x + _AmmoSelectionBox.x / 2.0f)
                    && mouseClick.x > (ammoPos.x - _AmmoSelectionBox.x / 2.0f)
                    && mouseClick.y < (ammoPos.y + _AmmoSelectionBox.y / 2.0f)
                    && mouseClick.y > (ammoPos.y - _AmmoSelectionBox.y / 2.0f))
                {
                    ammoObj.SendMessage("MouseDown", SendMessageOptions.DontRequireReceiver);
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// levelNumber is a zero-based index into the current chapter's array.
    /// </summary>
    public int GetStarStatusForLevel(int levelNumber)
    {
        return mStarStatusArray[levelNumber];
    }
    
    /// <summary>
    /// True while any ammo still waits to launch.
    /// </summary>
    public bool IsAmmoLeft()
    {
        return mIdleAmmos.Count > 0;
    }
    
    /// <summary>
    /// A null scoreObj means the default popup: it is spawned only under the particle cap, and its
    /// text is set to the score. A caller-supplied object is always spawned, with no cap and no
    /// text change.
    /// </summary>
    public void InstantiateScoreParticles(GameObject scoreObj,
        int score, Vector3 pos)
    {
        bool userObject = true;
        if (scoreObj == null)
        {
            scoreObj = _ScoreObj;
            userObject = false;
        }
        
        if (!userObject)
        {
            if (!IsScoreParticlesAllowed())
            {
                scoreObj = null;    
            }
        }
        
        if (scoreObj != null)
        {
            pos -= _ScoreOffSet;
            GameObject scoreSpOBj = (GameObject)Instantiate(
                scoreObj, pos, Quaternion.identity);
            scoreSpOBj.transform.parent = mScoreParticlesHolder.transform;
            
            if (!userObject)
            {
                if (scoreSpOBj != null)
                {
                    ObParticleText particleText =
                        scoreSpOBj.GetComponent<ObParticleText>();
                    particleText.pPointsText = score.ToString();
                }
            }
        }
    }
    
    /// <summary>
    /// The marker order sets the order in which InstantiateAmmos assigns ammo to slots.
    /// </summary>
    public void SetAmmosIdlePos(GameObject[] markers)
    {
        mAmmosIdlePos = new Vector3[markers.Length];
        for (int i = 0; i < markers.Length; i++)
        {
            mAmmosIdlePos[i] =  markers[i].transform.position;
        }
    }
    public bool IsScoreParticlesAllowed()
    {
        return (mScoreParticlesHolder.transform.childCount 
            < _MaxParticleOnSceen);
    }
    
    /// <summary>
    /// For example, a tail 0.5 units from rest with _RadiusOFCatapult 1 gives a tension of 0.5.
    /// </summary>
    public void CheckTailTension()
    {
        float stretchVal = Vector3.Distance(
            mBeaverTailTransform.position , mInitTailPos) / _RadiusOFCatapult;
        BeaversSoundManager.pInstance.PlayTailTension(stretchVal);
    }
    
    /// <summary>
    /// Runs a two-word text command of a word and a number, once Enter adds a trailing newline.
    /// Chapter numbers in commands are one-based. The changed star array is written back through
    /// UpdateStarStatus only when a helper reports a change, and int.Parse throws if the second
    /// word is not a number.
    /// </summary>
    private void OnGUI()
    {
        if (!mEnableCheatArea)
        {
            return;
        }
        mCheatWord = UnityEngine.GUI.TextArea(_CheatGUIRect, mCheatWord, 25);
        // For example, "clearstars 2" followed by Enter splits into two words and targets chapter
        // index 1.
        if (!string.IsNullOrEmpty(mCheatWord) && mCheatWord[mCheatWord.Length - 1] == '\n')
        {
            string[] words = mCheatWord.Split(new char[]{' '});
            if (words.Length != 2)
            {
                return;
            }
            bool dataModified = false;
            int val = int.Parse(words[1]);
            int chapNum = -1;
            switch(words[0].ToLower())
            {
                case "clearstars": 
                    chapNum = val - 1;
                    dataModified = ClearChapterStars(chapNum);
                    break;
                case "steelwoodlevel":
                    chapNum = 0; 
                    dataModified = ClearLevelStars(chapNum, val);
                    break;
                case "launchpadlevel":
                    chapNum = 1;
                    dataModified = ClearLevelStars(chapNum, val);
                    break;
                case "resetchapter":
                    chapNum = val - 1;
                    dataModified = ResetLockStatus(chapNum);
                    break;    
                case "unlockchapter":
                    chapNum = val - 1;
                    UnlockChapter(chapNum - 1);
                    break;
                case "unlocklevels":
                    chapNum = val - 1;
                    dataModified = UnlockLevels(chapNum);
                    break;
                case "maxspeed":
                    CameraMovement.pInstance._MaxScrollSpeed = val;
                    break;
            }
            if (dataModified)
            {
                UpdateStarStatus(chapNum);
            }
            mCheatWord = string.Empty;
            mEnableCheatArea = false;
        }
    }
    
    /// <summary>
    /// With a save present, the in-memory array becomes all zeros, so every level reads as unlocked
    /// with no stars.
    /// </summary>
    private bool ClearChapterStars(int chapterNum)
    {
        bool retVal = false;
        
        if (PreviewLabs.PlayerPrefs.HasKey(_Chapters[chapterNum]._SceneName))
        { 
            mStarStatusArray = new int[_Chapters[chapterNum]._NumberOfLevels];
            retVal = true;
        }
        return retVal;
    }
    
    /// <summary>
    /// Loads the chapter's saved state, then sets the one-based level's entry to 0.
    /// </summary>
    private bool ClearLevelStars(int chapterNum, int levelNum)
    {
        bool retVal = false;
        if (PreviewLabs.PlayerPrefs.HasKey(_Chapters[chapterNum]._SceneName) &&
            levelNum > 0 && levelNum <= _Chapters[chapterNum]._NumberOfLevels)
        {
            SetStarStatus(chapterNum);
            mStarStatusArray[levelNum - 1] = 0;
            retVal = true;
        }
        return retVal;
    }
    
    /// <summary>
    /// Rebuilds the chapter with the first level unlocked and the rest locked: 3 levels give
    /// [0,-1,-1].
    /// </summary>
    private bool ResetLockStatus(int chapNum)
    {
        
        if (PreviewLabs.PlayerPrefs.HasKey(_Chapters[chapNum]._SceneName))
        {
            mStarStatusArray = new int[_Chapters[chapNum]._NumberOfLevels];
            mStarStatusArray[0] = 0;
            for (int i = 1; i < _Chapters[chapNum]._NumberOfLevels; i++)
            {
                mStarStatusArray[i] = -1;
            }
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Sets the chapter's star tally to its unlock requirement, which makes IsNextChapterUnlocked
    /// true for it; the change is in memory only.
    /// </summary>
    private void UnlockChapter(int chapNum)
    {
        if (chapNum < mChaptersStarCount.Length)
        {
            mChaptersStarCount[chapNum] = _Chapters[chapNum]._StarsCountToUnlockNextChapter;
        }
    }
    
    /// <summary>
    /// Saved entries below zero become 0, so every level opens while earned stars are kept; without
    /// a save, every entry is 0.
    /// </summary>
    private bool UnlockLevels(int chapNum)
    {
        bool starsDataPresent = 
            PreviewLabs.PlayerPrefs.HasKey(_Chapters[chapNum]._SceneName);
        
        string saveString = 
            PreviewLabs.PlayerPrefs.GetString(
            _Chapters[chapNum]._SceneName);
        
        string[] status = saveString.Split(new Char[]{','});
        mStarStatusArray = new int[_Chapters[chapNum]._NumberOfLevels];
        for (int i = 0; i < mStarStatusArray.Length; i++)
        {
            int starsCountForLevel = 0;
            if (starsDataPresent)
            {
                starsCountForLevel = int.Parse(status[i]);
            }
            if (starsCountForLevel >= 0)
            {
                mStarStatusArray[i] = starsCountForLevel;
            }
            else
            {
                mStarStatusArray[i] = 0;
            }
        }
        
        return true;
    }

    /// <summary>
    /// Produces the same format as SaveStateToPref; starting from null works because string
    /// concatenation treats null as empty.
    /// </summary>
    private void UpdateStarStatus(int chapterNum)
    {
        string saveString = null;
        
        for (int i = 0; i < mStarStatusArray.Length - 1; i++)
        {
            saveString += mStarStatusArray[i].ToString();
            saveString += ',';
        }
        saveString += mStarStatusArray[mStarStatusArray.Length - 1].ToString();
        PreviewLabs.PlayerPrefs.SetString(
            _Chapters[chapterNum]._SceneName, saveString);
    }
    
    /// <summary>
    /// Lets other code end the ammo countdown early instead of waiting out _NextAmmoTimeGap.
    /// </summary>
    public void CheckAmmoCleared()
    {
        if (mIsCountDownTriggered)
        {
            EndAmmoCountDown();
        }
    }
    
    /// <summary>
    /// The ammo is moved only once the level is loaded, but the timer resets either way.
    /// </summary>
    private void EndAmmoCountDown()
    {
        mIsCountDownTriggered = false;
        if (mIsLevelLoaded)
        {
            MoveNextAmmoToLaunchPos();
        }
        mTimer = 0.0f;
    }
    
    /// <summary>
    /// Null entries, including destroyed objects, are skipped, and receivers without the named
    /// method are ignored.
    /// </summary>
    private void SendBeaverzMessage(string msg)
    {
        foreach (GameObject obj in _MsgObjectList)
        {
            if (obj != null)
            {
                obj.SendMessage(msg, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    
    private void OnApplicationQuit()
    {
        AnalyticAgent.EndSession();
    }
    
    public void CancelLevelEndInvoke()
    {
        if (mIsLevelEndInvoked)
        {
            mIsLevelEndInvoked = false;
            mLevelEndInvokeTimer = 0.0f;
        }
    }
    public void AddAmmoToList(GameObject go)
    {
        mAmmosObj.Add(go);
    }
    
    /// <summary>
    /// Posts only on the mobile players, using the selected chapter's leaderboard id.
    /// </summary>
    public void SaveToSocialNetwork()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer
            || Application.platform == RuntimePlatform.Android)
        {
            SocialNetworkClient.PostLeaderboardScore(mScore, 
                _Chapters [mChapterSelected]._LeaderBoardId);
            ABAchievementManager.pInstance.UpdateGCTotalScore(_TotalScoreID, 
                _Chapters [mChapterSelected]._LeaderBoardId, mScore);
        }
    }
    
    /// <summary>
    /// With the template gone, the next InstantiateLevel reloads the level scene.
    /// </summary>
    public void ClearCurrentLevel()
    {
        Destroy(mLevelObjRef);
        mLevelObjRef = null;
    }
    
    public Rigidbody[] GetRigidBodyArray()
    {
        return mLevelObject.GetComponentsInChildren<Rigidbody>();   
    }
    
    /// <summary>
    /// A true entry means playable, and index 0 always is. In chapter mode, a chapter is open when
    /// its first saved entry is 0 or more, and other entries keep their passed-in values. In level
    /// mode, entries come from mStarStatusArray. lockedInfo must not be longer than the chapter or
    /// level count.
    /// </summary>
    public void GetLockedInfo(bool isChapterInfo, ref bool[] lockedInfo)
    {
        lockedInfo[0] = true;
        if (pAllLevelsUnlocked)
        {
            for (int i = 1; i < lockedInfo.Length; i++)
            {
                lockedInfo[i] = true;
            }
        }
        else if (isChapterInfo)
        {
            for (int i = 1; i < lockedInfo.Length; i++)
            {
                int starCount = GetStars(i, 0);
                if (starCount > -1)
                {
                    lockedInfo[i] = true;    
                }
            }
        }
        else
        {
            for (int i = 1; i < lockedInfo.Length; i++)
            {
                lockedInfo[i] = (mStarStatusArray[i] >= 0);
            }
        }
    }
    
    /// <summary>
    /// True once the chapter's star tally reaches the requirement set on that chapter.
    /// </summary>
    public bool IsNextChapterUnlocked(int chapNum)
    {
        if (mChaptersStarCount[chapNum] >= 
            _Chapters[chapNum]._StarsCountToUnlockNextChapter)
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Sums only the positive entries: "3,2,-1" gives 5.
    /// </summary>
    private int GetStarCount(int chapNum)
    {
        int val = 0;
        if (PreviewLabs.PlayerPrefs.HasKey(_Chapters[chapNum]._SceneName))
        {
            string saveString = PreviewLabs.PlayerPrefs.GetString(
                _Chapters[chapNum]._SceneName);
            string[] starsData = saveString.Split(new Char[]{','});
            for (int i = 0; i < starsData.Length; i++)
            {
                int starStatus = int.Parse(starsData[i]);
                if (starStatus > 0)
                {
                    val += starStatus;
                }
            }
        }
        
        return val;
    }
    
    public void SetPauseStatus(bool isPaused)
    {
        mIsGamePaused = isPaused;
        if (isPaused)
        {
            Time.timeScale = 0;
            // Writes pending preferences to storage while the game is paused.
            PreviewLabs.PlayerPrefs.Flush();
        }
        else
        {
            Time.timeScale = 0.9999999f;
        }
    
    }
    public void AddSkips()
    {
        pSkipsLeft += _SkipsPerPurchase;
    }
    /// <summary>
    /// Reads one level's stars straight from the saved string, or returns -1 when the chapter has
    /// no save. levelIdx is 0-based and must be within the saved entry count.
    /// </summary>
    public int GetStars(int chapterIdx, int levelIdx)
    {
        if (PreviewLabs.PlayerPrefs.HasKey(_Chapters[chapterIdx]._SceneName))
        {
            string saveString = PreviewLabs.PlayerPrefs.GetString(
                _Chapters[chapterIdx]._SceneName);
            string[] starsData = saveString.Split(new Char[]{','});
            return int.Parse(starsData[levelIdx]);
        }
        return -1;
    }
    /// <summary>
    /// Marks the level index as unlocked with no stars, then saves the whole array under chapNum,
    /// so mStarStatusArray must already hold that chapter.
    /// </summary>
    public void SetStars(int chapNum, int level, int stars)
    {
        mStarStatusArray[level] = 0;
        SaveStateToPref(chapNum);
    }
    
    /// <summary>
    /// Makes two passes, one per player id, and skips any pass without an id. Each pass keeps a
    /// played-flag string per player and chapter, with 1 for played and 0 for not. For example, 3
    /// levels with level 2 newly played gives "0,1,0," with a trailing comma. The 20-slot buffer
    /// limits this to chapters of at most 20 levels.
    /// </summary>
    public void SaveChapterProgressInfo(ref bool isChapProgressed)
    {
        int chapNum = mChapterSelected;
        int levelNum = mLevelNumber;
        bool isGCPass = true;
        for (int i = 2; i > 0; i--)
        {
            int[] levelsPlayedInfo = new int[20];
            string infotoSave = null;
            string id = null;
            if (isGCPass)
            {
                id = ABAchievementManager.pInstance.GetGCPlayerId();
            }
            else
            {
                id = ABAchievementManager.pInstance.GetOFPlayerId();
            }
            // isGCPass is cleared after the id is chosen, so the next pass reads the OF id; the
            // achievement call below asks i which network this pass is.
            isGCPass = false;
            string chap = null;
            if (string.IsNullOrEmpty(id))
            {
                continue;
            }
            chap = "ABChapter" + chapNum.ToString() + id;
           
            if (PreviewLabs.PlayerPrefs.HasKey(chap))
            {
                string saveString = PreviewLabs.PlayerPrefs.GetString(chap);
                string[] playedInfo = saveString.Split(new Char[]{','});
                // The current level's old flag decides progress: a 0 means this is the first time
                // it has been played.
                isChapProgressed = (int.Parse(playedInfo[levelNum - 1]) == 0);
                for (int j = 0; j < _Chapters[chapNum]._NumberOfLevels; j++)
                {
                    if (j == levelNum - 1)
                    {
                        levelsPlayedInfo[j] = 1;
                    }
                    else
                    {
                        levelsPlayedInfo[j] = int.Parse(playedInfo[j]);
                    }
                    infotoSave += levelsPlayedInfo[j].ToString();
                    infotoSave += ",";
                }
            }
            else
            {
                levelsPlayedInfo[levelNum - 1] = 1;
                isChapProgressed = true;
                for (int j = 0; j < _Chapters[chapNum]._NumberOfLevels; j++)
                {
                    infotoSave += levelsPlayedInfo[j].ToString();
                    infotoSave += ",";
                }
            }
            
            if (isChapProgressed)
            { 
                ABAchievementManager.pInstance.UpdateChapterProgressionAchievement(i == 2, mChapterSelected);
            }
            PreviewLabs.PlayerPrefs.SetString(chap, infotoSave);
            
        }
    }
    
    /// <summary>
    /// Saves the best score only when it improves, and adds only the gain to the chapter total: a
    /// previous 1200 and now 1500 adds 300.
    /// </summary>
    public bool IsScoredMore()
    {
        int prevScore = GetPrevLevelCompletionScore();
        if (prevScore < mScore)
        {
            SaveLevelCompletionScore();
            SaveChapterTotalScore(mChapterSelected, mScore - prevScore);
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Keyed as the scene name plus "_Level_" plus the one-based level number, with 0 when nothing
    /// is saved.
    /// </summary>
    public int GetPrevLevelCompletionScore()
    {
        return PreviewLabs.PlayerPrefs.GetInt(
            _Chapters[mChapterSelected]._SceneName +
             "_Level_" + mLevelNumber, 0);
    }
    
    public void SaveLevelCompletionScore()
    {
        PreviewLabs.PlayerPrefs.SetInt(
            _Chapters[mChapterSelected]._SceneName +
             "_Level_" + mLevelNumber, mScore);
    }  
    
    /// <summary>
    /// Adds score to the running total stored under the selected chapter's "_TotalScore" key.
    /// </summary>
    public void SaveChapterTotalScore(int chapNum, int score)
    {
        int prevSavedVal = GetTotalScore(chapNum);
        PreviewLabs.PlayerPrefs.SetInt(
            _Chapters[mChapterSelected]._SceneName + 
            "_TotalScore", prevSavedVal + score);
    }
    
    public int GetTotalScore(int chapNum)
    {
        return PreviewLabs.PlayerPrefs.GetInt(
            _Chapters[chapNum]._SceneName + 
            "_TotalScore", 0);
    }
    
    public int GetPrevSavedStarsCount(int chapNum)
    {
        return PreviewLabs.PlayerPrefs.GetInt(
            _Chapters[chapNum]._SceneName + 
            "_StarsCount", 0);
    }
    
    /// <summary>
    /// Adds earnedStars to the chapter's saved "_StarsCount" tally.
    /// </summary>
    public void SaveChapterStarCount(int chapNum, int earnedStars)
    {
        int prevSavedStars = GetPrevSavedStarsCount(chapNum);
        PreviewLabs.PlayerPrefs.SetInt(
            _Chapters[chapNum]._SceneName + 
            "_StarsCount", prevSavedStars + earnedStars);
    }
    
    public void SetMenuAmmoVisibility(bool visible)
    {
        _MenuAmmoManager.SetActiveRecursively(visible);
    }
    
    /// <summary>
    /// Flips y so the origin is top-left, and rejects a tap only when it lies inside the area on
    /// both axes. With a 300 by 300 area, a tap at (100, 50) is rejected and one at (400, 50) is
    /// allowed.
    /// </summary>
    public bool IsTapAllowed()
    {
        Vector2 tapPos = new Vector2(Input.mousePosition.x,Screen.height - Input.mousePosition.y) - _TapRejectArea;
        return ((tapPos.x > 0) || (tapPos.y > 0));
    }
    
    /// <summary>
    /// The next level is allowed when one exists and either everything is unlocked, a won level's
    /// end screen is showing, or the next slot already reads 0 or more in the save.
    /// </summary>
    public bool IsNextLevelAllowed()
    {
        bool starStatus = false;
        if (mLevelNumber < _Chapters[mChapterSelected]._NumberOfLevels)
        {
            starStatus = (GetStars(mChapterSelected, mLevelNumber) >= 0);    
        }
        else
        {
            if (mChapterSelected + 1 < _Chapters.Length && GetStars(mChapterSelected + 1, 0) >= 0)
            {
                starStatus = true;
            }
        }
        
        return (IsNextLevelPlayable() &&
            (pAllLevelsUnlocked || ((UiBeavers.pInstance.IsLevelEndScreenVisible() && mIsEnemiesCleared) || starStatus)));
    }
    
    /// <summary>
    /// Within a chapter, it increments the level and resets, which reloads the level scene because
    /// the template was cleared. Otherwise it advances the chapter, tears down and loads the new
    /// scene, then reads its stars. Callers should first check IsNextLevelPlayable, since the
    /// incremented chapter index is used directly.
    /// </summary>
    public void LoadNextLevel()
    {
        ClearCurrentLevel();
        CancelLevelEndInvoke();
        if (mLevelNumber < _Chapters[mChapterSelected]._NumberOfLevels)
        {
            mLevelNumber++;
            ResetLevel();
        }
        else
        {
            mChapterSelected++;
            if (_Chapters[mChapterSelected]._NumberOfLevels > 0)
            {
                mLevelNumber = 1;
                ResetParams();
                LoadScene();
                SetStarStatus(mChapterSelected);
            }
        }
    }
    
    /// <summary>
    /// Unless everything is unlocked, it unlocks the next slot and spends one skip, then advances
    /// in either case.
    /// </summary>
    public void SetSkipLeft()
    {
        if (!pAllLevelsUnlocked)
        {
            
            if (mLevelNumber < _Chapters[mChapterSelected]._NumberOfLevels)
            {
                SetStars(mChapterSelected, mLevelNumber, 0);
            }
            else if ((mChapterSelected + 1) < _Chapters.Length &&
                _Chapters[mChapterSelected + 1]._NumberOfLevels > 0)
            {
                // Loads the next chapter's stars into memory first, so SetStars writes to that
                // chapter's key.
                SetStarStatus(mChapterSelected + 1);
                SetStars(mChapterSelected + 1, 0, 0);
            }
            pSkipsLeft--;
        }
        LoadNextLevel();
    }
#endregion
    
#region PublicProperties
    /// <summary>
    /// Set in Awake; null before any manager has awoken.
    /// </summary>
    public static BeaversManager pInstance
    {
        get
        {
            return mInstance;
        }
    }
    
    public GameObject pTrajectoryObj
    {
        get
        {
            return mTrajectoryObj;
        }
        set
        {
            mTrajectoryObj = value;
        }
    }
    
    public Transform pBeaverTailTransform
    {
        get
        {
            return mBeaverTailTransform;
        }
    }
    public int pLevelNumber
    {
        get
        {
            return mLevelNumber;
        }
        set
        {
            mLevelNumber = value;
        }
    }
    
    public int pScore
    {
        get
        {
            return mScore;
        }
    }
    
    public bool pIsLevelEnd
    {
        get
        {
            return mIsLevelEnd;   
        }
    }
    
    public Vector3 pZeroPowerPosition
    {
        get
        {
            return mZeroPowerPosition;
        }
    }
    public GameObject pBeaverObj
    {
        get
        {
            return mBeaverObj;
        }
    }
    
    /// <summary>
    /// Write-only; it must be set before StretchTail, ResetTail or CheckTailTension measure against
    /// it.
    /// </summary>
    public Vector3 pInitTailPos
    {
        set
        {
            mInitTailPos = value;
        }
    }
    
    public int pAmmosCount
    {
        get
        {
            return mAmmosCount;
        }
    }
    public GameObject pLocationObj
    {
        get
        {
            return mLocationObj;
        }
    }
    
    public int pEnemyCount
    {
        get
        {
            return mEnemyCount;
        }
        set
        {
            mEnemyCount = value;
        }
    }
    
    public GameObject pLevelObject
    {
        get
        {
            return mLevelObject;
        }
    }
    
    public bool pIsLevelLoaded
    {
        get
        {
            return mIsLevelLoaded;
        }
    }
    public int pChapterSelected
    {
        get
        {
            return mChapterSelected;
        }
        set
        {
            mChapterSelected = value;
        }
    }
    
    /// <summary>
    /// Unlike SetPauseStatus, this restores a timeScale of exactly 1 and does not flush the
    /// preferences.
    /// </summary>
    public bool pIsGamePaused
    {
        get
        {
            return mIsGamePaused;
        }
        set
        {
            mIsGamePaused = value;
            if (value)
            {
                Time.timeScale = 0;    
            }
            else
            {
                Time.timeScale = 1;
            }
        }
    }
    
    public bool pIsEnemiesCleared
    {
        get
        {
            return mIsEnemiesCleared;
        }
        set
        {
            mIsEnemiesCleared = value;
        }
    }
    
    public bool pIsResetTail
    {
        set
        {
            mIsResetTail = value;
        }
    
    }
    
    public GameObject pAmmoOnTail
    {
        get
        {
            return mAmmoOnTail;
        }
        set
        {
            mAmmoOnTail = value;
        }
    }
    
    public bool pIsAmmoSwapping
    {
        get
        {
            return mIsAmmoSwapping;
        }
        set
        {
            mIsAmmoSwapping = value;
        }
    }
    public bool pIsAmmoShootAllowed
    {
        get
        {
            return mIsAmmoShootAllowed;
        }
        set
        {
            mIsAmmoShootAllowed = value;
        }
    }
    public bool pIsIntroClipPlayed
    {
        get
        {
            return mIsIntroClipPlayed;
        }
        set
        {
            mIsIntroClipPlayed = value;
        }
    }
    
    /// <summary>
    /// Each assignment is also persisted as bool text under PREF_BEAVERS_UNLOCKED.
    /// </summary>
    public bool pAllLevelsUnlocked
    {
        get
        {
            return mAllLevelsUnlocked;
        }
        set
        {
            mAllLevelsUnlocked = value;
            PreviewLabs.PlayerPrefs.SetString(
                PREF_BEAVERS_UNLOCKED, mAllLevelsUnlocked.ToString());
        }
    }
    
    /// <summary>
    /// Each assignment, including the decrement in SetSkipLeft, is persisted immediately.
    /// </summary>
    public int pSkipsLeft
    {
        get
        {
            return mSkipsLeft;
        }
        set
        {
            mSkipsLeft = value;
            PreviewLabs.PlayerPrefs.SetInt(PREF_SKIPS_LEFT, mSkipsLeft);
        }
    }
    public int pLevelLoadedFrame
    {
        get
        {
            return mLevelLoadedFrame;
        }
    }
#endregion
    
#region PrivateFields
    private static BeaversManager mInstance;
    
    private GameObject mTrajectoryObj;

    private Transform mBeaverTailTransform;
    //**********************************STATE VARIABLES ****************************
    
    private bool mIsLevelLoaded = false;
    private bool mIsSceneLoaded = false;
    
    
    /// <summary>
    /// Parent of the current level's ammo clones; destroyed by ResetLevel and ResetParams.
    /// </summary>
    private GameObject mAmmos;
    
    /// <summary>
    /// Root for everything tied to the loaded chapter; null until LoadAdditiveScene builds it.
    /// </summary>
    private GameObject mAdditiveSceneObjects;
    
    private bool mIsCountDownTriggered = false;
    
    private float mTimer = 0.0f;
    
    private int mScore = 0;
    
    private Animation mBeaverAnimation;
    
    private Transform mBeaversRoot_JTrans;
    private Vector3 mBeaverRoot_JIdlePos;
    private Vector3 mBeaverRoot_jIdleRotation;
    
    private Vector3[] mAmmosIdlePos;
    
    private GameObject mLaunchObj;    
    
    private GameObject mScoreParticlesHolder;
    
    /// <summary>
    /// Inactive template of the current level, cloned by ActivateLevel; null after
    /// ClearCurrentLevel.
    /// </summary>
    private GameObject mLevelObjRef;
    
    private Transform mGhostTail01_JTransform;
    private Transform mGhostTail02_JTransform;
    
    private int[] mChaptersStarCount;
    
    /// <summary>
    /// Level table for the loaded chapter, read from LevelOrder and indexed by mLevelNumber - 1.
    /// </summary>
    private LevelOrder.BeaversLevelInfo[] mLevelsInfo;
    
    private float mLevelEndTimer = 0.0f;
    
    private int mAmmoCountAtLevelStart = 0;
    
    private float mAmmoLeftTimer = 0.0f;
    
    private bool mRatingLocalized = false;
    
    private bool mIsLevelEnd = false;
    
    private Vector3 mZeroPowerPosition;
    
    private GameObject mGhostTail;
    
    private GameObject mBeaverObj;
    
    private Vector3 mInitTailPos;
    
    private int mAmmosCount = 0;
    
    private GameObject mLocationObj;
    
    private int mEnemyCount = 0;
    
    private GameObject mLevelObject;
    
    private int mChapterSelected = 0;
    
    private bool mIsGamePaused = false;
    
    private bool mIsEnemiesCleared = false;
    
    private bool mIsResetTail = false;
    
    private GameObject mAmmoOnTail;
    
    private bool mIsAmmoSwapping = false;
    
    private bool mIsAmmoShootAllowed = false;
    
    private bool mIsIntroClipPlayed = false;
    private bool mAllLevelsUnlocked = false;
    private int mSkipsLeft = 0;
    private int mLevelLoadedFrame = 0;
    
    /// <summary>
    /// LateUpdate judges the level end only while this is null, and ResetLevel clears it.
    /// </summary>
    public BeaverAmmunition _AmmoInFlight;
    private ThresholdInfo[] mThresholdInfoArray;
    
    
    /// <summary>
    /// In-memory copy of one chapter's star string; which chapter it holds depends on the last call
    /// to SetStarStatus or a command helper.
    /// </summary>
    private int[] mStarStatusArray;
    
    /// <summary>
    /// Set by LateUpdate and cleared by EnableLevelEndScreen or CancelLevelEndInvoke.
    /// </summary>
    private bool mIsLevelEndInvoked = false;
    
    private float mLevelEndInvokeTimer = 0.0f;
    
    private float mRealPlayerAchTimer = 0.0f;
    
    [NonSerialized]
    public Helicopter pHelicopterRef;
    
    private int  mAmmoIndexToLaunch = 0;
    
    private string mCheatWord = string.Empty;
#endregion
}

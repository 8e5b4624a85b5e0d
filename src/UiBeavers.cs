using System;
using UnityEngine;

public class UiBeavers : UiInterface
{
	public MenuInfo		_ChaptersMenu;
	public MenuInfo		_LevelsMenu;
	public MenuInfo		_PauseMenu;
	public MenuInfo		_OptionMenu;
	public MenuInfo		_LevelEndMenu;
	
	//Menu Items
	private UiItem		mPlayBtn				= null;
	private UiBeaversMenuSelect mMenuSelect     = null;
	private UiItem		mBackBtn				= null;
	private UiItem		mPauseBtn				= null;
	private UiItem		mMenuBtn				= null;
	private UiToggleButton	mMusicBtn			= null;
	private UiToggleButton  mSFXBtn				= null;
	private UiItem		mPauseMenuBkg			= null;
	private UiItem		mClosePauseMenuBtn		= null;
	private UiItem		mResetBtn				= null;
	private UiItem		mLevelEndBkg			= null;
	private UiItem		mNextLevelBtn			= null;
	private UiItem		mScoreTxt				= null;
	private UiItem		mFinalScore     		= null;
	private UiItem		mGCLeaderBoardBtn		= null;
	private UiItem		mGCAchievementBtn		= null;
	private UiItem		mOpenFeintBtn			= null;
	private UiItem		mLevelLockBkg			= null;
	private UiItem      mLevelBtn				= null;
	private UiItem      mChapterBtn				= null;
	private UiItem      mUnlockAllButton		= null;
	private UiItem		mSkip3Levels			= null;
	private UiItem  	mSkipThisLevel			= null;
	private UiItem		mCreditBtn				= null;
	private UiItem		mLoadingGears			= null;

	//Other stuff
	private bool		mIsChaptersSelectionOn	= false;
	private bool  		mIsLevelSelectionOn		= false;
	private bool		mBitmapsResolved		= false;
    //Text constants
	public 	string 		_ResetMsg;
	public  int			_ResetMsgId;
    private string      mScoreMsg				= "Score:";
    private int         mScoreMsgId				= 16;
    private string      mQuitMsg				= "Do you really want to quit?";
    private int         mQuitMsgId				= 30;
	public  int			_ConfirmUnlockMsgId;
	public 	int			_Skip3LevelsMsgId;
	public 	int			_SkipThisLevelsMsgId;
	public 	int			_BuyMoreSkipsMsgId;
	private string      mConErrorMsg			= "Connection Error!";
	private int         mConErrorMsgId			= 31;
	private string      mNoInternetMsg			= "No internet connection detected.";
	private int         mNoInternetMsgId		= 32;
	public  string 		_ConfirmUnlockMsg		= "Are you sure you want to unlock all levels?";
	public 	string		_IOSUnlockAllProductId	= "UnlockBeaverzLevels";
	public 	string		_DroidUnlockAllProductId= "unlockbeaverzlevels";
	public	string		_Skip3LevelsMsg			= "Are you sure you want to purchase this item?";
	public	string		_IOSSkip3LevelsId		= "Skip3levels";
	public	string		_DroidSkip3LevelsId		= "skip3level";
	public	string		_SkipThisLevelsMsg		= "You have {0} level skips left.  Do you want to skip this level?";
	public	string		_BuyMoreSkipsMsg		= "You are out of skips.  Would you like to buy more?";
	public	GameObject	_CreditObj				= null;
    //Misc
    public int          _ScoreCountRate			= 100;	// Score count down speed
    public float        _HighScoreTimeGap		= 0.25f;// Wait for 0.25 sec to Display the highscore DB
    public float        _StarTimeGap			= 0.25f;
    private GameObject  mDialogBox				= null;
	private UiGenericDB	mDBScript				= null;
	private GameObject	mGenericDB 				= null;
	private UiGenericDB mGenericDBScript		= null;
	private GameObject	mCreditsObj				= null;
	private bool		mIsCreditsOn 			= false;
	private UiItem      mMoreAppsBtn			= null;
	private UiItem		mSettingBtn				= null;
	private bool		mIsSettingBtnsVisible 	= false;
	private UiItem      mHelpBtn				= null;
	private Vector2		mInitPos				= Vector2.zero;
	private UiItem		mPauseMenuLevelIndicator= null;
	private UiItem		mEndMenuLevelIndicator	= null;
	private int			mScoreCounter			= 0;
	private bool		mIsScoreCountOn			= false;
	private float		mSetHSTimer				= 0.0f;
	private int			mStarStatus				= 0;
	private	bool 		mIsOFAvailable			= false;
	private bool		mIsBillingSupported		= false;
	private bool		mIsGCAvailable			= true;
	private GameObject	mLoadingObj				= null;
	private UiABLoading mAbLoading				= null;
	public  Texture		_LevelHighScoreDB		= null;
	public	Texture		_LevelFailedDB			= null;
	public 	Texture		_LevelEndGenericDB		= null;
	public 	Texture2D 	_MaskTexture 			= null;
	public  GameObject 	_LoadingObj				= null;
	public	ChapterIconInfo[] _ChapterIconTextures = null;
	public 	SlideInfo	_ChpaterSlideInfo;
	public 	SlideInfo	_LevelSlideInfo;
	private float		mSetStarTimer			= 0.0f;
	private bool		mIsLevelEndSet			= false;
	public	UiAspectRatio _AspectRatio;

	// Social Integration
	public	string 		_iOSMoreAppsLink		= "itms://itunes.com/apps/examplestudio/";

	public	string 		_DroidMoreAppsLink		= "https://market.android.com/developer?pub=Example+Studio";

	// Singleton!

	static UiBeavers mInstance = null;
	public static UiBeavers pInstance
	{
		get { return mInstance; }
	}

	public override void Awake() 
	{
		float aspectRatio = (float)Screen.width / Screen.height;

		if(_AspectRatio == UiAspectRatio.AspectRatio_3x2 && aspectRatio >= 1.6)	
		{
			Destroy(this.gameObject);
		}		
		else if(_AspectRatio == UiAspectRatio.AspectRatio_16x10 && aspectRatio < 1.6)	
		{
			Destroy(this.gameObject);
		}
		else
		{
			base.Awake();
		}
	}

	public override void Start()
	{
		base.Start();
		DontDestroyOnLoad(this.gameObject);
		mInitPos = _Pos;
		// Route billing events to this object
		IABAndroidEventListener.pInstance._MessageObject = this.gameObject;
		
		IABAndroid.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
		
	}

	public override void Initialize()
	{
		// disable update until bitmaps are resolved		
		enabled = false;	
		base.Initialize();

		mPlayBtn				= FindItem("PlayBtn");
		mBackBtn                = FindItem("BackBtn");
		mPauseBtn               = FindItem("PauseBtn");
		mMenuBtn                = FindItem("MenuBtn");
		mMusicBtn               = FindItem("MusicBtn") as UiToggleButton;
		mSFXBtn					= FindItem("SFXBtn") as UiToggleButton;
		mPauseMenuBkg			= FindItem("PauseMenuBkg");
		mClosePauseMenuBtn		= FindItem("ClosePauseMenuBtn");
		mResetBtn				= FindItem("ResetBtn");
		mLevelEndBkg			= FindItem("LevelEndBkg");
		mNextLevelBtn			= FindItem("NextLevelBtn");
		mScoreTxt				= FindItem("TxtScore");
		mFinalScore				= FindItem("TxtFinalScore");
		mGCLeaderBoardBtn		= FindItem("GCLeaderBoardBtn");
		mGCAchievementBtn		= FindItem("GCAchievementsBtn");
		mOpenFeintBtn			= FindItem("OpenFeintBtn");
		mLevelLockBkg			= FindItem("LevelLockBkg");
		mLevelBtn				= FindItem("BtnLevel");
		mChapterBtn				= FindItem("BtnChapter");
		mUnlockAllButton		= FindItem("UnlockBtn");
		mSkip3Levels			= FindItem("Skip3LevelsBtn");
		mSkipThisLevel			= FindItem("SkipLevelBtn");
		mCreditBtn				= FindItem("CreditsBtn");
		mLoadingGears			= FindItem("Loading");
		mMoreAppsBtn			= FindItem("MoreAppsBtn");
		mSettingBtn				= FindItem("BtnSettings");
		mHelpBtn				= FindItem("HelpBtn");
		mPauseMenuLevelIndicator= FindItem("TxtPauseLevelIndicator");
		mEndMenuLevelIndicator	= FindItem("TxtLevelIndicator");
		mInstance				= this;
		mMenuSelect             = this.gameObject.GetComponent<UiBeaversMenuSelect>();
		
		// Setup GameCenter Buttons
		if(!Application.isEditor && !GameCenterBinding.isGameCenterAvailable())
		{
			mIsGCAvailable = false;
			mGCAchievementBtn.SetVisibility(false);
			mGCLeaderBoardBtn.SetVisibility(false);
		}
		
		if(Boolean.Parse(PreviewLabs.PlayerPrefs.GetString("BEAVERS_UNLOCKED", Boolean.FalseString)))
		{
			mUnlockAllButton.SetDisabled(true);
			mSkip3Levels.SetDisabled(true);
		}
		// re-enable update
		enabled = true;
	}
	
	public override void Update()
	{
		base.Update();

		if(Application.platform == RuntimePlatform.Android || Application.isEditor)
		{
			if(Input.GetKeyUp(KeyCode.Escape) && !Application.isLoadingLevel)
			{
				ProcessDroidBackBtnClick();
			}
		}
		
		if(!mIsLevelEndSet)
		{
			// When user touch the screen, count display highscore
			// Make sure level end screen is set
			if(mLevelEndBkg.IsVisible() && BeaversManager.pInstance.pIsEnemiesCleared && Input.GetMouseButtonDown(0))
			{
				// Display score final instantly
				if(mIsScoreCountOn)
				{
					mFinalScore.SetText(StringTable.GetStringData(mScoreMsgId,mScoreMsg) + "\n" + BeaversManager.pInstance.pScore);
					mIsScoreCountOn = false;
				}
				
				SetLevelEndStarStatus();
			}	
			
			// Count score
			if(mIsScoreCountOn)
			{
				mScoreCounter += _ScoreCountRate;
				if(mScoreCounter >= BeaversManager.pInstance.pScore)
				{
					mScoreCounter = BeaversManager.pInstance.pScore;
					mIsScoreCountOn = false;
					mSetStarTimer = _StarTimeGap;
				}
				
				mFinalScore.SetText(StringTable.GetStringData(mScoreMsgId,mScoreMsg) + "\n" + mScoreCounter);
			}
			
			// Set Star icons
			if(mSetStarTimer > 0f)
			{
				mSetStarTimer -= Time.deltaTime;
				if(mSetStarTimer < 0f)
				{
					SetLevelEndStarStatus();
				}
			}
				
			// Check Highscore
			if(mSetHSTimer > 0f)
			{
				mSetHSTimer -= Time.deltaTime;
				if(mSetHSTimer <= 0f)
				{
					CheckScoreStatus();
				}
			}
		}
		
		// We cannot load a bitmap until BOTH assetBundles are finished
		// Load of UI and Localization Data
		if(!mBitmapsResolved && LoTextureSwapper.pInstance.pIsReady && LocaleData.pIsReady)
		{
			mBitmapsResolved		= true;
			ProcessLocaleTextures();
			mLoadingGears.SetVisibility(false);
		}
	}
	
	
	public void ProcessLocaleTextures()
	{
		if(!Application.isEditor)
		{
			mPlayBtn.mItemInfo._Skin.button.active.background = LoTextureSwapper.GetLocalizedTexture(mPlayBtn.mItemInfo._Skin.button.active.background) as Texture2D;
			mPlayBtn.mItemInfo._Skin.button.normal.background = LoTextureSwapper.GetLocalizedTexture(mPlayBtn.mItemInfo._Skin.button.normal.background) as Texture2D;
			mPlayBtn.mItemInfo._Skin.button.hover.background = LoTextureSwapper.GetLocalizedTexture(mPlayBtn.mItemInfo._Skin.button.hover.background) as Texture2D; 			
			UiButton playBtn = mPlayBtn as UiButton;
			playBtn.Initialize(mPlayBtn.mItemInfo._Skin, mPlayBtn.GetPosition().x, mPlayBtn.GetPosition().y, mPlayBtn.GetPriority());
		}
		
		for(int i = 0;i < BeaversManager.pInstance.GetChaptersCount();i++)
		{
			if(_ChapterIconTextures[i]._Name == "ComingSoon")
			{
				_ChapterIconTextures[i]._Icon = LoTextureSwapper.GetLocalizedTexture(_ChapterIconTextures[i]._Icon) as Texture2D;  
			}
		}
		
		_LevelFailedDB		= LoTextureSwapper.GetLocalizedTexture(_LevelFailedDB) as Texture2D;
		_LevelHighScoreDB	= LoTextureSwapper.GetLocalizedTexture(_LevelHighScoreDB) as Texture2D;
	}

	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		// Main Menu Controls
		if(item == mPlayBtn)
		{
			SetMainMenuButtonsVisibility(false);
			
			// Setup the menu selection control
			PopulateChaptersItem();
		}
		else if(item == mBackBtn)
		{
			if(mIsChaptersSelectionOn)
			{
				mBackBtn.SetVisibility(false);
				mIsChaptersSelectionOn = false;
				ChangeMenu();
			}
			else if(mIsCreditsOn)
			{
				SetMainMenuButtonsVisibility(true);
				SetCreditsVisibility(false);
			}
			else if(mIsLevelSelectionOn)
			{
				ChangeMenu();
			}
		}
		else if( item == mPauseBtn)
		{
			CameraMovement.pInstance.ResetMouseBtn();
			SetGameMenuVisibility(false);
			BeaversManager.pInstance.SetPauseStatus(true);
			PopulatePauseMenu();
		}
		else if(item == mClosePauseMenuBtn)
		{
			CameraMovement.pInstance.ResetMouseBtn();
			CameraMovement.pInstance.SetPrevCamSpeed();
			ClosePauseMenu();
		}
		else if(item == mOpenFeintBtn)
		{
			SocialNetworkClient.ShowDashBoard(DashboardPage.DASHBOARD_OF_LEADERBOARD);

		}
		else if(item == mGCAchievementBtn)
		{
			SocialNetworkClient.ShowDashBoard(DashboardPage.DASHBOARD_GC_ACHIEVEMENTS);
		}
		else if(item == mGCLeaderBoardBtn)
		{
			SocialNetworkClient.ShowDashBoard(DashboardPage.DASHBOARD_GC_LEADERBOARD);
		}
		else if(item == mSkip3Levels)
		{
			OnSkip3Yes();
			AnalyticAgent.LogEvent("Buy_Skip_Levels_Click");
		}
		else if(item == mUnlockAllButton)
		{
			OnUnlockAllYes();
			AnalyticAgent.LogEvent("Unlock_All_Levels_Click");
		}
		else if(item.GetName() == "SkipLevelBtn")
		{
			ShowSkipLevelConfirmation();
			AnalyticAgent.LogEvent("Skip_This_Level_Click");
		}
		else if(item ==  mMoreAppsBtn)
		{
			#if DEBUG
			Debug.Log("Clicked More Apps Btn.");
			#endif
			if(iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable)
			{
				string moreAppsLink = null;
		
				if(moreAppsLink == null)
				{
					moreAppsLink = _DroidMoreAppsLink;
				} 
		
				if(moreAppsLink != null)
				{
					Application.OpenURL(moreAppsLink);
				}
			}

			AnalyticAgent.LogEvent("More_Apps_Click");
		}
		else if(item == mCreditBtn)
		{
			SetMainMenuButtonsVisibility(false);
			SetCreditsVisibility(true);
		}
		else if(item == mSettingBtn)
		{
			#if DEBUG
			Debug.Log("Clicked Settings Btn.");
			#endif
			// Toggle the settings buttons
			SetSettingBtnsVisibility(!mIsSettingBtnsVisible);			
		}
		
	}
	
	public void ClosePauseMenu()
	{
		BeaversManager.pInstance.SetPauseStatus(false);
		mMenuSelect.ClearItems();
		mPauseMenuBkg.SetVisibility(false);
		SetGameMenuVisibility(true);
		BeaversSoundManager.pInstance.SaveSndBtnsStatus();
		// Remove skip button only
		mSkipThisLevel.SetVisibility(false);
	}
	
	public void ShowGenericDB(string displayMsg, string yesMsg, string noMsg)	
	{
		mGenericDB = (GameObject)GameObject.Instantiate(RsResourceManager.LoadAssetFromResources("PfUiGenericDB"));
		mGenericDBScript = mGenericDB.GetComponent<UiGenericDB>();
		mGenericDBScript.SetText(displayMsg, false);
		
		mGenericDBScript.SetButtonVisibility(true, true, false, false);
		mGenericDBScript._MessageObject = this.gameObject;
		mGenericDBScript._YesMessage = yesMsg;
		mGenericDBScript._NoMessage = noMsg;
		UiInterface.SetExclusive(mGenericDBScript, _MaskTexture);
	}
	
	public void OnUnlockAllYes()
	{
		ShowLoadingGears(true);
		IABAndroid.purchaseProduct(_DroidUnlockAllProductId);
	}
	
	public void OnSkip3Yes()
	{
		ShowLoadingGears(true);
		IABAndroid.purchaseProduct(_DroidSkip3LevelsId);

	}
	
	public void OnPurchaseSuccessful(string productIdentifier)
	{
		if(productIdentifier.Equals(_IOSUnlockAllProductId) || productIdentifier.Equals(_DroidUnlockAllProductId))
		{
			BeaversManager.pInstance.pAllLevelsUnlocked = true;
			AnalyticAgent.LogEvent("Unlock_All_Levels_Purchased");
			mUnlockAllButton.SetDisabled(true);
			mSkip3Levels.SetDisabled(true);
		}
		
		if(productIdentifier.Equals(_IOSSkip3LevelsId) || productIdentifier.Equals(_DroidSkip3LevelsId))
		{
			BeaversManager.pInstance.AddSkips();
			AnalyticAgent.LogEvent("Skip_Levels_Purchased");
		}
		
		ShowLoadingGears(false);
	}
	
	public void OnPurchaseFailed(string error)
	{
		ShowLoadingGears(false);
	}
	
	public void OnPurchaseCancelled()
	{
		ShowLoadingGears(false);
	}
	
	public void PopulateLevelItems()
	{
		mMenuSelect.ClearItems();
		int count = BeaversManager.pInstance.GetLevelCount();
		SetMenuInfo(_LevelsMenu);
		
		// Update Star Status: to be shown in currently visible buttons
		BeaversManager.pInstance.SetStarStatus( BeaversManager.pInstance.pChapterSelected );

		// Temp Variable
		mIsChaptersSelectionOn = false;
		mIsLevelSelectionOn = true;
		
		SetLevelSlideInfo(true);
		PopulateItems(count, mLevelBtn, "TxtLevel");
	}
	
	public void PopulateChaptersItem()
	{
		#if DEBUG
		Debug.Log("Populate Chapters.");
		#endif
		
		UiSelectionBackGround.pInstance.SetSelectionBackgroundVisibility(true, false);
		// Remove Pause Menu
		if(mPauseMenuBkg.IsVisible())
		{
			mPauseMenuBkg.SetVisibility(false);
			BeaversManager.pInstance.SetPauseStatus(false);
		}
		
		// Remove Level End Menu
		if(mLevelEndBkg.IsVisible())
		{
			SetLevelEndVisibility(false);
		}
		
		mBackBtn.SetVisibility(true);
		int count = BeaversManager.pInstance.GetChaptersCount();
		SetMenuInfo(_ChaptersMenu);
		mIsChaptersSelectionOn = true;
		mIsLevelSelectionOn = false;
		SetChapterSlideInfo(true);
		PopulateItems(count, mChapterBtn, "TxtChapter");
	}
	
	private void PopulateItems(int numberOfItems, UiItem popItem, string txtItemName)
	{
		mMenuSelect.ClearItems();
		bool[] isUnlocked = new bool[numberOfItems];
		
		if(mIsChaptersSelectionOn)
		{
			BeaversManager.pInstance.GetLockedInfo(true, ref isUnlocked);
		}
		else if(mIsLevelSelectionOn)
		{
			BeaversManager.pInstance.GetLockedInfo(false, ref isUnlocked);
		}
		for(int i = 0;i < numberOfItems;i++)
		{
			UiItem newItem = null;
			if(mIsChaptersSelectionOn)
			{
				newItem = popItem;
			}
			else if(mIsLevelSelectionOn)
			{
				if(isUnlocked[i])
				{
					newItem = popItem;
					newItem.mItemInfo._Skin = _ChapterIconTextures[BeaversManager.pInstance.pChapterSelected]._LevelSelectionBox;
				}
				else
				{
					newItem = mLevelLockBkg;
				}
			}
			UiItem item = DuplicateMenuItem(newItem);
			
			if(mIsChaptersSelectionOn)
			{
				if(_ChapterIconTextures[i]._Name == "ComingSoon")
				{
					item.SetInteractive(false);
					item.SetTexture(_ChapterIconTextures[i]._Icon);
				}
				else
				{
					item.FindChildItem("TxtChapterName").SetTextByID(_ChapterIconTextures[i]._NameId, _ChapterIconTextures[i]._Name);
					item.FindChildItem("BkgIcon").SetTexture(_ChapterIconTextures[i]._Icon);
					if(isUnlocked[i])
					{
						item.FindChildItem("TxtChapterScore").SetVisibility(true);
						int count = BeaversManager.pInstance.GetTotalScore(i);
						item.FindChildItem("TxtTotalScore").SetText(count.ToString());
						
						item.FindChildItem("BkgStar").SetVisibility(true);
						int starCount = BeaversManager.pInstance.GetPrevSavedStarsCount(i);
						item.FindChildItem("TxtStarsCount").SetText(starCount.ToString());
					}
					else
					{
						item.FindChildItem("BkgChapterLock").SetVisibility(true);
						item.SetInteractive(false);
					}
				}
			}
			else if(isUnlocked[i])
			{
				item.SetText ( (i+1).ToString() );
			}
			
			
			if(txtItemName == "TxtLevel")
			{
				// Show Star
				int starStatus = BeaversManager.pInstance.GetStarStatusForLevel(i);
				EnableStarIcons(item, starStatus, true);
			}
		}
	}

	// enable star icons based on current star status
	private void EnableStarIcons(UiItem item, int starStatus, bool visible)
	{
		for(int i = starStatus;i > 0; i--)
		{
			switch(i)
			{
			case 1:
				item.FindChildItem("Star1").SetVisibility(visible);
				break;
			case 2:
				item.FindChildItem("Star2").SetVisibility(visible);
				break;
			case 3:
				item.FindChildItem("Star3").SetVisibility(visible);
				break;
			}
		}
		
	}
	
	public void DisableLevelSelectItems()
	{
		mMenuSelect.ClearItems();
		mBackBtn.SetVisibility(false);
		
		if( UiSelectionBackGround.pInstance != null )
		{
			UiSelectionBackGround.pInstance.SetSelectionBackgroundVisibility(false, true);
		}
		
		mIsLevelSelectionOn = false;
	}
	
	public void SetGameMenuVisibility(bool set)
	{
		mPauseBtn.SetVisibility(set);
		mScoreTxt.SetVisibility(set);
		SetPosition(mInitPos.x, mInitPos.y);
	}
	
	public void PopulatePauseMenu()
	{
		SetMenuInfo(_PauseMenu);
		mPauseMenuBkg.SetVisibility(true);
		mPauseMenuLevelIndicator.SetText( (BeaversManager.pInstance.pChapterSelected+1) + " - " + BeaversManager.pInstance.pLevelNumber);
		
		UiToggleButton sfxBtn = DuplicateMenuItem(mSFXBtn) as UiToggleButton;
		sfxBtn.SetStateUp(BeaversSoundManager.pInstance.pIsSFXOn);
		DuplicateMenuItem(mResetBtn);
		
		DuplicateMenuItem(mHelpBtn);
		DuplicateMenuItem(mMenuBtn);
		UiToggleButton musicBtn = DuplicateMenuItem(mMusicBtn) as UiToggleButton;
		musicBtn.SetStateUp(BeaversSoundManager.pInstance.pIsMusicOn);
		
		if(BeaversManager.pInstance.IsNextLevelAllowed())
		{
			DuplicateMenuItem(mNextLevelBtn);
		}
		else if(BeaversManager.pInstance.IsNextLevelPlayable())
		{
			#if DEBUG
			Debug.Log("Next Level is Playable.");
			#endif
			DuplicateMenuItem(mSkipThisLevel);
		}
		else
		{
			#if DEBUG
			Debug.Log("Next Level is locked = duplicate locked button");
			#endif
			UiItem nextLevelBtn = DuplicateMenuItem(mNextLevelBtn);
			nextLevelBtn.SetDisabled(true);
		}
	}

	private UiItem DuplicateMenuItem(UiItem item)
	{
		UiItem menuItem = DuplicateItem(item);
		if(BeaversManager.pInstance.pIsGamePaused)
		{
			menuItem.SetScaleInPixels(111, 129);
		}
		menuItem.SetPosition(0.0f, 0.0f);
		menuItem.SetVisibility(true);
		mMenuSelect.AddItem(menuItem);
		
		return menuItem;
	}
	
	private void SetMenuInfo(MenuInfo menu)
	{
		mMenuSelect.SetMenuRect(menu._MenuRect);
		mMenuSelect._ItemRect = menu._ItemRect;
		mMenuSelect.SetRowCol(menu._IsCol, menu._NoOfRowOrColumns);
	}
	
	private void DuplicateSoundBtns()
	{
		UiToggleButton musicBtn = DuplicateMenuItem(mMusicBtn) as UiToggleButton;
		musicBtn.SetStateUp(BeaversSoundManager.pInstance.pIsMusicOn);
		UiToggleButton sfxBtn = DuplicateMenuItem(mSFXBtn) as UiToggleButton;
		sfxBtn.SetStateUp(BeaversSoundManager.pInstance.pIsSFXOn);
	}
	
	public void PopUpResetMsg()
	{
		if(mDialogBox == null)
		{
			mDialogBox = (GameObject)GameObject.Instantiate(RsResourceManager.LoadAssetFromResources("PfUiGenericDB"));
			mDBScript = mDialogBox.GetComponent<UiGenericDB>();
			mDBScript._MessageObject = this.gameObject;
			mDBScript.SetButtonVisibility(true, true, false, false);
			mDBScript._YesMessage = "Reset";
			mDBScript._NoMessage = "CloseDB";
			mDBScript.SetText(_ResetMsg, false);
			mDBScript.SetPriority(20);
			UiInterface.SetExclusive(mDBScript, null);
		}
		else
		{
			SetDialogBoxVisibility(true);
		}
	}
	
	private void Reset()
	{
		AnalyticAgent.LogEvent("Level_Play", "RL:"+(BeaversManager.pInstance.pChapterSelected+1)+"_"+BeaversManager.pInstance.pLevelNumber);
		BeaversManager.pInstance.ResetLevel();
		BeaversManager.pInstance.CancelLevelEndInvoke();
		BeaversManager.pInstance.SetPauseStatus(false);
	}
	
	private void CloseDB()
	{
		SetDialogBoxVisibility(false);
		BeaversManager.pInstance.SetPauseStatus(false);
		CameraMovement.pInstance.ResetMouseBtn();
		CameraMovement.pInstance.SetPrevCamSpeed();
	}
	
	private void SetDialogBoxVisibility(bool set)	
	{
		mDialogBox.SetActiveRecursively(set);
		
		if(set)
		{
			UiInterface.SetExclusive(mDBScript, null);
		}
		else
		{
			UiInterface.SetExclusive(null, null);
		}
	}
	
	public void SetLevelEndVisibility(bool visible)
	{
		Texture bkg = null;
		CameraMovement.pInstance.ResetMouseBtn();
		mLevelEndBkg.SetVisibility(visible);

		UiItem txtLevelEndStatus = mLevelEndBkg.FindChildItem("TxtLevelEndStatus");
		if(BeaversManager.pInstance.pIsEnemiesCleared)
		{
			txtLevelEndStatus.SetTextByID(17, "Level Completed!");
			mFinalScore.SetVisibility(visible);
			
			// Set Star Bkg only
			mLevelEndBkg.FindChildItem("BkgStar1").SetVisibility(visible);
			mLevelEndBkg.FindChildItem("BkgStar2").SetVisibility(visible);
			mLevelEndBkg.FindChildItem("BkgStar3").SetVisibility(visible);
			
			if(visible)
			{
				mScoreCounter = 0;
				mIsScoreCountOn = true;
				bkg = _LevelEndGenericDB;
				mIsLevelEndSet = false;
			}
			else
			{
				EnableStarIcons(mLevelEndBkg, 3, false);
			}
		}
		else
		{
			txtLevelEndStatus.SetTextByID(18, "Level Failed");
			bkg = _LevelFailedDB;
			if(visible)
			{
				AnalyticAgent.LogEvent("Level_Play", "FL:"+(BeaversManager.pInstance.pChapterSelected+1)+"_"+BeaversManager.pInstance.pLevelNumber);
			}
		}
		
		if(visible)
		{
			mEndMenuLevelIndicator.SetText( (BeaversManager.pInstance.pChapterSelected+1) + " - " + BeaversManager.pInstance.pLevelNumber);
			mLevelEndBkg.SetTexture(bkg);
			PopulateLevelEndMenu();
			SetGameMenuVisibility(false);
			
			if(BeaversManager.pInstance.pIsEnemiesCleared)
			{
				SetProgression();
			}
			PreviewLabs.PlayerPrefs.Flush();
		}
	}
	
	private void SetProgression()
	{
		// Refresh Stars, SaveChapterStarCount, then Check if the chapter is new, set the chapter unlocked flag, then Save the next level Unlock
		int savedStarCount = 0;
		mStarStatus = BeaversManager.pInstance.SaveStarStatus(ref savedStarCount);
		
		#if DEBUG
		Debug.Log("StarStatus: " + mStarStatus);
		#endif
		
		bool isNewChapter = false;
		
		// Check Star
		ABAchievementManager.pInstance.SetStarProgress(mStarStatus);
		BeaversManager.pInstance.SaveChapterProgressInfo(ref isNewChapter);
		ABAchievementManager.pInstance.UpdateEarnedPoints(BeaversManager.pInstance.pScore);
	
		// Analytics Event
		AnalyticAgent.LogEvent("Level_Play", "SL:"+(BeaversManager.pInstance.pChapterSelected+1)+"_"+BeaversManager.pInstance.pLevelNumber);
		BeaversManager.pInstance.SaveChapterStarCount(BeaversManager.pInstance.pChapterSelected, savedStarCount);
	}
	
	private void SetLevelEndStarStatus()
	{
		EnableStarIcons(mLevelEndBkg, mStarStatus, true);
		mSetHSTimer = 0f;
		// Check highscore outside of Update loop
		if(Input.GetMouseButtonDown(0))
		{
			CheckScoreStatus();
		}
		else
		{
			mSetHSTimer = _HighScoreTimeGap;
		}
	}
	
	private void CheckScoreStatus()
	{
		if(BeaversManager.pInstance.IsScoredMore())	
		{
			mLevelEndBkg.SetTexture(_LevelHighScoreDB);
		}
		mSetHSTimer = 0f;
		mIsLevelEndSet = true;
		BeaversManager.pInstance.SaveToSocialNetwork();
	}
	
	private void PopulateLevelEndMenu()
	{		
		SetMenuInfo(_LevelEndMenu);
		
		DuplicateMenuItem(mResetBtn);
		DuplicateMenuItem(mMenuBtn);

		if(BeaversManager.pInstance.IsNextLevelAllowed())
		{	
			DuplicateMenuItem(mNextLevelBtn);		
		}
		else if(BeaversManager.pInstance.IsNextLevelPlayable())
		{
			DuplicateMenuItem(mSkipThisLevel);
		}
	}
	
	public bool IsLevelEndScreenVisible()
	{
		return mLevelEndBkg.IsVisible();
	}
	
	public void UpdateScoreTxt(int score)
	{
		mScoreTxt.SetText(StringTable.GetStringData(mScoreMsgId,mScoreMsg) + score);
	}
	
	// This convenience function calls all the sub menu items
	public void SetMainMenuButtonsVisibility(bool visible)
	{
		mPlayBtn.SetVisibility(visible);
		mSettingBtn.SetVisibility(visible);
		mSkip3Levels.SetVisibility(visible);
		mUnlockAllButton.SetVisibility(visible);
		mMoreAppsBtn.SetVisibility(visible);
		mOpenFeintBtn.SetVisibility(visible);
		
		if(mIsGCAvailable)
		{
			mGCAchievementBtn.SetVisibility(visible);
			mGCLeaderBoardBtn.SetVisibility(visible);
		}
		
		BeaversManager.pInstance.SetMenuAmmoVisibility(visible);
		
		// Turn off setting button if visible
		if(mIsSettingBtnsVisible)
		{
			SetSettingBtnsVisibility(!mIsSettingBtnsVisible);
		}
		
		// Disable unlock buttons if they are already unlocked
		if(BeaversManager.pInstance.pAllLevelsUnlocked)
		{
			mUnlockAllButton.SetDisabled(true);
			mSkip3Levels.SetDisabled(true);
		}
	}
	
	private void SetSettingBtnsVisibility(bool visible)
	{
		mMusicBtn.SetVisibility(visible);
		mMusicBtn.SetStateUp(BeaversSoundManager.pInstance.pIsMusicOn);
		mSFXBtn.SetVisibility(visible);
		mSFXBtn.SetStateUp(BeaversSoundManager.pInstance.pIsSFXOn);
		// Show credits but don't show credit menu yet.
		mCreditBtn.SetVisibility(visible);
		mIsSettingBtnsVisible = visible;
	}

	public void OptionSelectedCallback(int inOption)
	{
		#if DEBUG
		Debug.Log("Passed Option: " + inOption);
		#endif

		// Restore partially filled out Buttons which are disabled
		SetDisabled(false);
	}
	
	public void ShowSkipLevelConfirmation()
	{
		if(BeaversManager.pInstance.pSkipsLeft > 0)
		{
			ShowGenericDB(String.Format(StringTable.GetStringData(_SkipThisLevelsMsgId, _SkipThisLevelsMsg),BeaversManager.pInstance.pSkipsLeft.ToString()), "OnSkipThisLevelYes", "OnSkipThisLevelNo");
			SetPauseBkgVisibility(false);
		}
		else
		{
			OnSkip3Yes();
		}
	}
	
	public void OnSkipThisLevelYes()
	{
		Destroy(mGenericDB);
		UiInterface.SetExclusive(null, null);
		ProcessMenuSelection(false, false, true, false);
		BeaversManager.pInstance.SetSkipLeft();		
	}
	
	public void OnSkipThisLevelNo()
	{
		PopulatePauseMenu();
		Destroy(mGenericDB);
		UiInterface.SetExclusive(null, null);
	}
	
	public void SetCreditsVisibility(bool enableCredits)
	{
		mBackBtn.SetVisibility(enableCredits);
		mIsCreditsOn = enableCredits;
		
		if(enableCredits)
		{
			InstantiateCredits();
		}
		else
		{
			Destroy(mCreditsObj);
		}
	}
	
	public void InstantiateCredits()
	{
		mCreditsObj = (GameObject)Instantiate(_CreditObj);
		UiCredits credits = mCreditsObj.GetComponent<UiCredits>();
		credits._MessageObject = this.gameObject;
	}
	
	public void ShowLoadingGears(bool visible)	
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			if(mLoadingObj == null)
			{
				if(visible)
				{
					mLoadingObj = (GameObject)GameObject.Instantiate(_LoadingObj);
					mAbLoading = mLoadingObj.GetComponent<UiABLoading>();
				}
			}
			else
			{
				mLoadingObj.SetActiveRecursively(visible);
			}
			
			if(visible)
			{
				UiInterface.SetExclusive(mAbLoading, _MaskTexture);
			}
			else
			{
				UiInterface.SetExclusive(null, null);
			}
		}
	}

	public void AlertButtonClicked(string optionSelected)
	{
		string analyticsEventName = null;
		switch(optionSelected)
		{
		case "0":
			analyticsEventName = "Remind_Me_Later";
			break;
		case "1":
			analyticsEventName = "Rate_It_Now";
			break;
		case "2":
			analyticsEventName = "Never";
			break;
		}
		
		if(analyticsEventName != null)
		{
			AnalyticAgent.LogEvent(analyticsEventName);
		}
	}
	
	public void EndScroll()
	{
		InstantiateCredits();
		ABAchievementManager.pInstance.UpdateCreditViewAch();
	}
	
	public void SetPauseBkgVisibility(bool visibility)
	{
		mMenuSelect.ClearItems();
		mPauseMenuBkg.SetVisibility(visibility);
	}
	
	public void OnQuitYes()
	{
		Application.Quit();
	}
	
	public void OnQuitNo()
	{
		if(mDialogBox == null || mDialogBox.active)
		{
			UiInterface.SetExclusive(mDBScript, null);
		}
		else
		{
			UiInterface.SetExclusive(null, null);
		}
		// Destroy current AlertDB obj
		Destroy(mGenericDB);
	}
	
	// Take the Option from PauseMenu or EndScreen Menu and process their combinations
	public void ProcessMenuSelection(bool isMenuSelected, bool isResetSelected, bool isSkipSelected, bool isNextLevel)
	{
		#if DEBUG
		Debug.Log("Menu: " + isMenuSelected + "Reset: " + isResetSelected + "Skip: " + isSkipSelected + "NextLevel: " + isNextLevel);
		#endif
		
		if(mPauseMenuBkg.IsVisible())
		{
			SetPauseBkgVisibility(false);
		}
		else
		{	
			#if DEBUG
			Debug.Log("Level End Bkg Invisible.");
			#endif
			
			SetLevelEndVisibility(false);
		}		
				
		BeaversManager.pInstance.SetPauseStatus(false);
		mMenuSelect.ClearItems();
		
		if(isMenuSelected)
		{
			BeaversManager.pInstance.ResetParams();
			BeaversSoundManager.pInstance.PlayAmbient(true, false);
			BeaversManager.pInstance.CancelLevelEndInvoke();
			PopulateChaptersItem();		
		}
		else if(isResetSelected)
		{
			Reset();
		}
		else if(isNextLevel)
		{
			BeaversManager.pInstance.LoadNextLevel();		
		}
	}
	
	public void ChangeMenu()
	{
		if(mIsChaptersSelectionOn)
		{
			if( UiSelectionBackGround.pInstance != null )
			{
				UiSelectionBackGround.pInstance.SetSelectionBackgroundVisibility(true, true);
			}
			PopulateLevelItems();			
		}
		else if(mIsLevelSelectionOn)
		{
			if( UiSelectionBackGround.pInstance != null )
			{
				UiSelectionBackGround.pInstance.SetSelectionBackgroundVisibility(true, false);
			}
			PopulateChaptersItem();
		}
		else
		{
			SetPosition(mInitPos.x, mInitPos.y);
			// Need to clear items and add main menu to Menu list
			SetMainMenuButtonsVisibility(true);
			mMenuSelect.ClearItems();
			
			// SelectionBkg of Chapter/Level
			UiSelectionBackGround.pInstance.SetSelectionBackgroundVisibility(false, false);
		}
		Enable();
		SetVisibility(true);
	}
	
	//------------SlideInfo-------------------
	public override void SlideInEnd()
	{
		base.SlideInEnd();
		if(mIsChaptersSelectionOn || mIsLevelSelectionOn)
		{
			mBackBtn.SetVisibility(true);
		}
	}
	public void SetSlideInfo(SlideInfo info, bool isSlideIn)
	{
		SetSliding(info._SlideDuration, info._SlideOutPos, info._SlideInPos);
		Show(isSlideIn);
		if(mBackBtn.IsVisible())
		{
			mBackBtn.SetVisibility(false);
		}
	}
	
	public void SetChapterSlideInfo(bool isSlideIn)
	{
		SetSlideInfo(_ChpaterSlideInfo, isSlideIn);
	}
	
	public void SetLevelSlideInfo(bool isSlideIn)
	{
		SetSlideInfo(_LevelSlideInfo, isSlideIn);
	}
	
	public int GetChapterNumber(int nameId)
	{
		for(int i = 0;i < _ChapterIconTextures.Length;i++)
		{
			if(_ChapterIconTextures[i]._NameId == nameId)
			{
				return i;
			}
		}
		return -1;
	}
	
	private void ProcessDroidBackBtnClick()	
	{
		UiItem backItem = null;
		if(mBackBtn.IsVisible())
		{
			backItem = mBackBtn;
		}
		else if(mPauseBtn.IsVisible())
		{
			backItem = mPauseBtn;
		}
		else if(mPauseMenuBkg.IsVisible() && !IsLoadingGearsOn())
		{
			backItem = mMenuBtn;
		}
		
		if(backItem == null)
		{
			bool isQuitAvailable = (mPlayBtn.IsVisible()) && (mGenericDB == null);
			if(isQuitAvailable && IsLoadingGearsOn())
			{
				isQuitAvailable = false;
			}
			if(isQuitAvailable)
			{
				ShowGenericDB(StringTable.GetStringData(mQuitMsgId,mQuitMsg), "OnQuitYes", "OnQuitNo");
			}
		}
		else
		{
			ProcessClicked(backItem);
		}
	}
	
	private bool IsLoadingGearsOn()
	{
		return mLoadingObj != null && mLoadingObj.active;
	}
	
	public void billingSupportedEvent( bool isSupported )
	{
		Debug.Log("Billing is supported " + isSupported);
		mIsBillingSupported = isSupported;
		RestoreTransactions();
	}

	public void OnApplicationPause(bool isPaused)
	{
		if(isPaused)
		{
			//Go to Pause Menu
			if(mPauseBtn.IsVisible())
			{
				ProcessClicked(mPauseBtn);
			}
		}
		else
		{
			if(mIsBillingSupported)
			{
				RestoreTransactions();
			}
		}
	}
	
	private void RestoreTransactions()
	{
		Debug.Log("Beavers_UNlocked " + PreviewLabs.PlayerPrefs.GetString("BEAVERS_UNLOCKED", Boolean.FalseString));
		if(!Boolean.Parse(PreviewLabs.PlayerPrefs.GetString("BEAVERS_UNLOCKED", Boolean.FalseString)))
		{
			Debug.Log("Restore transactions ");
			IABAndroid.restoreTransactions();
		}
	}
}

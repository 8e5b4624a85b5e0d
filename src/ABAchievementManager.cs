/*
 * Tracks achievement progress for each signed-in player and reports an achievement once its
 * threshold is met. Game events call the public Update, Unlock and Set methods. These pair each
 * affected ABAchievementInfo with an increment in an ABUpdateAchSet and pass it to
 * UpdateAchievement or IsStarAchCompleted. Progress is kept in PreviewLabs.PlayerPrefs under the
 * achievement name plus a player id, so each Game Center or OpenFeint account on the device has
 * its own counter. Start must have run SetPlayerId before any id-based key can be formed, and
 * pauses and quits flush the stored values.
 */
using UnityEngine;

[System.Serializable]
public class ABAchievementInfo
{
    public string _AchievementName;
    public string _AchievementId;
    [System.NonSerialized]
    public int mAchievementProgressValue;
    /// <summary>
    /// Threshold for reporting. With the default of -1, no stored progress of zero or more is below
    /// it, so UpdateAchievement never adds to it or reports it.
    /// </summary>
    public int _AchievementThresholdValue = -1;
};

/// <summary>
/// Pairs one achievement with the amount to add to its progress in a single update.
/// </summary>
public class ABUpdateAchSet
{
    public ABAchievementInfo mAchievementInfo;
    public int mUpdateValue;

    public ABUpdateAchSet(ABAchievementInfo achInfo, int updateValue)
    {
        mAchievementInfo = achInfo;
        mUpdateValue = updateValue;
    }
}

public class ABAchievementManager : MonoBehaviour
{
    public ABAchievementInfo _25StarsAch;
    public ABAchievementInfo _75StarsAch;
    public ABAchievementInfo _150StarsAch;
    public ABAchievementInfo _Smash100Enemy;
    public ABAchievementInfo _Smash250Enemy;
    public ABAchievementInfo _Smash500Enemy;
    public ABAchievementInfo _SmashCardBoards;
    public ABAchievementInfo _SmashWoodenLogs;    
    public ABAchievementInfo _UnlockBeehive;
    public ABAchievementInfo _UnlockMoose;
    public ABAchievementInfo _UnlockSquirrel;
    public ABAchievementInfo _UnlockeBunny;
    public ABAchievementInfo _UnlockSkunk;
    public ABAchievementInfo _AnimalTosserAch;
    public ABAchievementInfo _AnimalSlingerAch;
    public ABAchievementInfo[] _ChapterEachLevel3StarredAch;
    public ABAchievementInfo[] _ChapterCompletionAch;
    public ABAchievementInfo _AllChapterComplete;
    public ABAchievementInfo[] _EarnTotalPointsAch;
    public ABAchievementInfo _OneShotLevelComplete;
    public ABAchievementInfo _ViewCreditsAch;
    public ABAchievementInfo _RealPlayerAch;

    /// <summary>
    /// Set by Start, so pInstance returns null until a manager has started.
    /// </summary>
    static ABAchievementManager mInstance = null;
    string mGCPlayerId = string.Empty;
    string mOFPlayerId = string.Empty;
    bool mIsConnectedToGC;
    bool mIsConnectedToOF;
    bool mIsGameLoaded;

    public static ABAchievementManager pInstance
    {
        get
        {
            return mInstance;
        }
    }

    // Use this for initialization
    void Start() 
    {
        // Start sets the shared instance, registers this object for OpenFeint callbacks and reads
        // the player ids. Only then does it set mIsGameLoaded, so OnApplicationPause refreshes ids
        // only after this point.
        mInstance = this;        
        //Set the scrip display to false, until an event is triggerrerd
        enabled = false;

        OpenFeint.AddToListenerList(gameObject);
        SetPlayerId();
        mIsGameLoaded = true;
    }

    public void SetStarProgressValue(int starCount)
    {        
        ABAchievementInfo targetChapAch = null;
        // Picks the selected chapter's three-star achievement. If pChapterSelected is outside the
        // chapter count, it stays null.
        for (int count = 0; count < BeaversManager.pInstance._Chapters.Length; count++)
        {
            if (count == BeaversManager.pInstance.pChapterSelected)
            {
                targetChapAch = _ChapterEachLevel3StarredAch[count];
                Debug.Log("blah blah " + _ChapterEachLevel3StarredAch[count]);
                break;
            }
        }        
        // The same star count is added to all three star-total achievements and to the chapter
        // one.
        ABUpdateAchSet[] achievementSet = new ABUpdateAchSet[]
        {
            new ABUpdateAchSet(_25StarsAch, starCount),
            new ABUpdateAchSet(_75StarsAch, starCount),
            new ABUpdateAchSet(_150StarsAch, starCount),
            new ABUpdateAchSet(targetChapAch, starCount)
        };

        UpdateAchievementSet(achievementSet);
    }
  
    public void UpdateObjectDestroyAch(ObjectType objType)
    {        
        // Object types without a case keep this empty array, so nothing is updated.
        ABUpdateAchSet[] achievementSet = new ABUpdateAchSet[]{ };        
        switch (objType)
        {
            case ObjectType.ENEMY:
                achievementSet = new ABUpdateAchSet[]
                {
                    new ABUpdateAchSet(_Smash100Enemy, 1),
                    new ABUpdateAchSet(_Smash250Enemy, 1),
                    new ABUpdateAchSet(_Smash500Enemy, 1),
                };
                break;

            case ObjectType.WOODENLOG:
                achievementSet = new ABUpdateAchSet[]
                {
                    new ABUpdateAchSet(_SmashWoodenLogs, 1),
                };
                break;

            case ObjectType.CARDBOARD:
                achievementSet = new ABUpdateAchSet[]
                {
                    new ABUpdateAchSet(_SmashCardBoards, 1),
                };
                break;
        }        
        UpdateAchievementSet(achievementSet);
    }

    public void UnlockAmmoAchievement(AmmoType unlockedAmmo)
    {
        // Ammo types without a case leave this null, and no update is made.
        ABUpdateAchSet achievementSet = null;
        switch (unlockedAmmo)
        {
            case AmmoType.BEEHIVE:
                achievementSet = new ABUpdateAchSet(_UnlockBeehive,1);
                break;
            case AmmoType.MOOSE:
                achievementSet = new ABUpdateAchSet(_UnlockMoose,1);
                break;
            case AmmoType.RABBIT:
                achievementSet = new ABUpdateAchSet(_UnlockeBunny,1);
                break;
            case AmmoType.SKUNK:
                achievementSet = new ABUpdateAchSet(_UnlockSkunk,1);
                break;
            case AmmoType.SQUIREL:
                achievementSet = new ABUpdateAchSet(_UnlockSquirrel,1);
                break;
        }
        if (achievementSet != null)
        {            
           UpdateAchievement(achievementSet);
        }
    }

    public void UpdateChapterProgressValue(int chapNum)
    {        
        // chapNum indexes _ChapterCompletionAch directly. _AllChapterComplete gains 1 per call, so
        // with a threshold of 5 it is reported on the fifth call.
        ABUpdateAchSet[] achievementSet = new ABUpdateAchSet[]
        {
            new ABUpdateAchSet(_ChapterCompletionAch[chapNum],1),
            new ABUpdateAchSet(_AllChapterComplete,1)
        };
        Debug.Log("Chapter unlock " + chapNum);
        UpdateAchievementSet(achievementSet);
    }

    public void UpdateAmmoShootAchievement()
    {
        ABUpdateAchSet[] achievementSet = new ABUpdateAchSet[]
        {
            new ABUpdateAchSet(_AnimalTosserAch,1),
            new ABUpdateAchSet(_AnimalSlingerAch,1)
        };
        UpdateAchievementSet(achievementSet);
    }

    public void UpdateEarnedPoints(int earnedPoints)
    {
        // Only the first two entries of _EarnTotalPointsAch are updated, so the array needs at
        // least two. Both receive the full points earned.
        ABUpdateAchSet[] achievementSet = new ABUpdateAchSet[]
        {
            new ABUpdateAchSet(_EarnTotalPointsAch[0],earnedPoints),
            new ABUpdateAchSet(_EarnTotalPointsAch[1],earnedPoints),
        };
        UpdateAchievementSet(achievementSet);
    }

    public void UpdateOneShotLevelComplete()
    {
        UpdateAchievement(new ABUpdateAchSet(_OneShotLevelComplete,1));
    }

    public void UpdateCreditViewAch()
    {
        UpdateAchievement(new ABUpdateAchSet(_ViewCreditsAch, 1));
    }

    public void UpdateRealPlayerAch()
    {
        UpdateAchievement(new ABUpdateAchSet(_RealPlayerAch, 1));
    }

    void UpdateAchievementSet(ABUpdateAchSet[] achievementSet)
    {        
        for (int count = 0; count < achievementSet.Length; count++ )
        {   
            UpdateAchievement(achievementSet[count]);            
        }
    }
   
    /// <summary>
    /// Runs two passes, Game Center first and then OpenFeint. Each connected pass reads the stored
    /// progress for its key; if that is below the threshold, it adds mUpdateValue and saves the
    /// result. The report after the loop checks the value left by the last pass that read one, and
    /// fires only if some pass added progress. Example: threshold 25, stored 24, increment 3 gives
    /// 27, so it reports. The next call finds 27 not below 25, adds nothing and does not report
    /// again.
    /// </summary>
    void UpdateAchievement(ABUpdateAchSet achievementSet)
    {
        //Do not update rachivements in unity editor
        if (achievementSet == null || Application.isEditor)
        {            
            return;
        }
        
        bool isGCPlayerId = true;     
        bool isProgressUpdated = false;

        //The authentication status of the player (2players (GC, OF))
        for (int playerIndex = 0; playerIndex <= 1; playerIndex++)
        {
            string uId = null;
            // A pass whose network is not connected leaves uId null and is skipped below.
            if (isGCPlayerId && mIsConnectedToGC)
            {
                uId = mGCPlayerId;
            }
            if (!isGCPlayerId && mIsConnectedToOF)
            {
                uId = mOFPlayerId;
            }    
            
            if (!string.IsNullOrEmpty(uId))
            {
                //Forming the inkey per player per ach
                string inKey = achievementSet.mAchievementInfo._AchievementName + uId;
                
                //Getting the progress value of the ach per player
                achievementSet.mAchievementInfo.mAchievementProgressValue = GetAchProgressValue(inKey);
                if (achievementSet.mAchievementInfo.mAchievementProgressValue < achievementSet.mAchievementInfo._AchievementThresholdValue)
                {
                    isProgressUpdated = true;
                    achievementSet.mAchievementInfo.mAchievementProgressValue += achievementSet.mUpdateValue;
                    SetProgressValue(inKey, achievementSet.mAchievementInfo.mAchievementProgressValue);
                }
            }
            // Switches the second pass to OpenFeint.
            isGCPlayerId = false;  
        }

        //Updating progress value for the network, after thershold has reached
        if (isProgressUpdated && achievementSet.mAchievementInfo.mAchievementProgressValue >=
            achievementSet.mAchievementInfo._AchievementThresholdValue)
        {            
            // Reported at 100 percent. Partial progress lives only in PlayerPrefs.
            SocialNetworkClient.SetAchievement(achievementSet.mAchievementInfo._AchievementId, 100);
            AnalyticAgent.LogEvent("Achievement", "Earned Achievment:" + achievementSet.mAchievementInfo._AchievementName);            
            Debug.Log("achievement " + achievementSet.mAchievementInfo._AchievementName);
        }                        
    }

    int GetAchProgressValue(string inKey)
    {
        // Missing keys read as 0, so a player's first update starts from zero.
        return PreviewLabs.PlayerPrefs.GetInt(inKey, 0);
    }

    void SetProgressValue(string inKey, int inValue)
    {        
        PreviewLabs.PlayerPrefs.SetInt(inKey, inValue);
    }

    void SetPlayerId()
    {
        // Only the OpenFeint id is read. The Game Center id stays empty, so mIsConnectedToGC comes
        // out false and Game Center passes are skipped.
        mGCPlayerId = mOFPlayerId = string.Empty;
        mOFPlayerId = OpenFeint.localUserID;

        mIsConnectedToGC = !string.IsNullOrEmpty(mGCPlayerId); 
        mIsConnectedToOF = !string.IsNullOrEmpty(mOFPlayerId);       
    }
        
    public void UpdateGCTotalScore(string totalScoreId, string chapterId, int score)
    {
    }

    void OnApplicationPause(bool isPaused)
    {
        // Pausing flushes the stored progress. Resuming re-reads the player ids, but only once
        // Start has set mIsGameLoaded.
        if (isPaused)
        {
            PreviewLabs.PlayerPrefs.Flush();
        }
        else if(mIsGameLoaded)
        {
            SetPlayerId();
        }
    }

    void OnApplicationQuit()
    {
        // Progress is flushed on quit as well as on pause.
        PreviewLabs.PlayerPrefs.Flush();
    }
	   
	/// <summary>
	/// eventIndex is ignored; any login event re-reads both player ids.
	/// </summary>
	public void UserLogInEvent(int eventIndex)
	{
        SetPlayerId();
	}
    
    public string GetGCPlayerId()
    {
        return mGCPlayerId;
    }
        
    public string GetOFPlayerId()
    {
        return mOFPlayerId;
    }

    /// <summary>
    /// Update the progress bar for the achievement.
    /// We does start from the actual persisted value for level but from the value that it persisted
    /// for the previous level
    /// </summary>
    /// <param name="starsForScore"></param>
    public void SetStarProgress(int starsForScore) 
    {
        // levelIndex is 1-based and is used as levelIndex - 1 into the per-level array.
        int chapterIndex = BeaversManager.pInstance.pChapterSelected;
        int levelIndex = BeaversManager.pInstance.pLevelNumber;     
        bool isGCPlayerId = true;
            
        //for authenticated players on the device
        for(int playerIndex = 0; playerIndex < 2; playerIndex++)
        {
            // Sized for 20 levels, so a chapter's _NumberOfLevels must not exceed that.
            int[] starsPerLevel = new int[20];      
            string levelStarValueString = null;
            string uId = null;                    
            if(isGCPlayerId)
            {
                uId = pInstance.GetGCPlayerId();            
            }
            else
            {                
                uId = pInstance.GetOFPlayerId();
            }
            // Cleared here so that the next pass reads the OpenFeint id; the reporting below asks
            // playerIndex which network this pass is.
            isGCPlayerId = false;
            string inKey = null;
            
            if(string.IsNullOrEmpty(uId))
            {
                continue;
            }
            
            //Forming the inkey per player
            inKey = "ABChapterStars" + chapterIndex.ToString() + uId;
                                
            int incrementValue = 0;
            ///IF THE CHAPTER STARS EXIST UPDATE THE VALUE OF THE ACTUAL LEVEL            
            if (PreviewLabs.PlayerPrefs.HasKey(inKey))
            {                
                string chapterStarValueString = PreviewLabs.PlayerPrefs.GetString(inKey);                        
                // Each chapter stores one comma-separated string of best stars per level, for
                // example "3,2,0," for three levels. The trailing comma gives an extra empty entry
                // after Split, which the level loop never reaches.
                string[] levelStarValueArray = chapterStarValueString.Split(',');
                
                for (int count = 0; count < BeaversManager.pInstance._Chapters[chapterIndex]._NumberOfLevels; count++)
                {
                    if (count == levelIndex - 1)
                    {                        
                        // A replay adds only a gain over the saved stars and keeps the best. For
                        // example, saved 2 and now 3 adds 1; now 1 adds 0 and 2 stays.
                        int previousSavedValue = int.Parse(levelStarValueArray[count]);
                        incrementValue = System.Math.Max(starsForScore - previousSavedValue, 0);
                        
                        //Store the best star
                        starsPerLevel[count] = System.Math.Max(starsForScore, previousSavedValue);                          
                    }
                    else
                    {
                        // Other levels are copied unchanged from the stored string.
                        starsPerLevel[count] = int.Parse(levelStarValueArray[count]);
                    }
                    levelStarValueString += starsPerLevel[count].ToString();
                    levelStarValueString += ",";
                }               
            }
            ///UPDATE THE ACTUAL LEVEL ALONE BECAUSE THE CHAPTER STARS DO NOT EXIST YET
            else
            {                                
                //The first level of the chapter, where the chap stars dies not exsit
                starsPerLevel[levelIndex-1] = starsForScore;
                // A new chapter string has zeros for every other level, and the whole score counts
                // as new stars. For example, level 1 with 2 stars in a three-level chapter saves
                // "2,0,0," and adds 2.
                incrementValue = starsForScore;
                for (int count = 0; count < BeaversManager.pInstance._Chapters[chapterIndex]._NumberOfLevels; count++)
                {                    
                    levelStarValueString += starsPerLevel[count].ToString();
                    levelStarValueString += ",";
                }                
            }

            //Update the achievement manager, the progress internally
            ABAchievementInfo targetChapAch = null;
            // Same chapter lookup as in SetStarProgressValue.
            for (int count = 0; count < BeaversManager.pInstance._Chapters.Length; count++)
            {
                if (count == BeaversManager.pInstance.pChapterSelected)
                {
                    targetChapAch = _ChapterEachLevel3StarredAch[count];
                    break;
                }
            }
            // Only stars gained over the saved best are added, so replaying a level cannot count
            // the same stars twice.
            ABUpdateAchSet[] achievementSet = new ABUpdateAchSet[]
            {
                new ABUpdateAchSet(_25StarsAch, incrementValue),
                new ABUpdateAchSet(_75StarsAch, incrementValue),
                new ABUpdateAchSet(_150StarsAch, incrementValue),
                new ABUpdateAchSet(targetChapAch, incrementValue)
            };

            // Pass 0 is Game Center and pass 1 is OpenFeint. Each reports to its own network using
            // its own player's progress keys.
            if (playerIndex == 0)
            {                
                foreach (ABUpdateAchSet achSet in achievementSet)
                {
                    if (IsStarAchCompleted(achSet, mGCPlayerId))
                    {
                        GameCenterBinding.reportAchievement(achSet.mAchievementInfo._AchievementId, 100);
                    }
                }
            }
            else
            {
                foreach (ABUpdateAchSet achSet in achievementSet)
                {
                    if (IsStarAchCompleted(achSet, mOFPlayerId))
                    {
                        OFSocialNetwork.pInstance.reportAchievement(achSet.mAchievementInfo._AchievementId, 100);
                    }
                }
            }

            //Update the PersistedValue for the current level
            PreviewLabs.PlayerPrefs.SetString(inKey, levelStarValueString);
        }        
    }

    /// <summary>
    /// Adds the increment when stored progress is below the threshold, as UpdateAchievement does.
    /// Unlike that method, it returns true on every call once the threshold is met, not only on the
    /// call that crosses it, and it does not skip the editor. An empty playerId returns false
    /// without touching storage.
    /// </summary>
    bool IsStarAchCompleted(ABUpdateAchSet achievementSet, string playerId)
    {
        if (!string.IsNullOrEmpty(playerId))
        {
            //Forming the inkey per player per ach
            string inKey = achievementSet.mAchievementInfo._AchievementName + playerId;

            //Getting the progress value of the ach per player
            achievementSet.mAchievementInfo.mAchievementProgressValue = GetAchProgressValue(inKey);
            if (achievementSet.mAchievementInfo.mAchievementProgressValue < 
                achievementSet.mAchievementInfo._AchievementThresholdValue )
            {                
                achievementSet.mAchievementInfo.mAchievementProgressValue += achievementSet.mUpdateValue;
                SetProgressValue(inKey, achievementSet.mAchievementInfo.mAchievementProgressValue);
            }                        
            return (achievementSet.mAchievementInfo.mAchievementProgressValue >=
                    achievementSet.mAchievementInfo._AchievementThresholdValue);            
        }
        return false;
    }

    /// <summary>
    /// Records chapter completion for one network. The flag picks the Game Center or OpenFeint id
    /// and the matching reporter, and every achievement whose progress is at or above its threshold
    /// is reported.
    /// </summary>
    public void UpdateChapterProgressionAchievement (bool isGameCenter, int chapNum)
        {
            ABUpdateAchSet[] achievementSet = new ABUpdateAchSet[]
            {
                new ABUpdateAchSet(_ChapterCompletionAch[chapNum],1),
                new ABUpdateAchSet(_AllChapterComplete,1)
            };
            if (isGameCenter)
            {
                foreach (ABUpdateAchSet achSet in achievementSet)
                {
                    if (IsStarAchCompleted(achSet, mGCPlayerId))
                        {
                            GameCenterBinding.reportAchievement(achSet.mAchievementInfo._AchievementId, 100);
                        }
                }
            }
            else
            {
                foreach (ABUpdateAchSet achSet in achievementSet)
                {
                    if (IsStarAchCompleted(achSet, mOFPlayerId))
                        {
                            OFSocialNetwork.pInstance.reportAchievement(achSet.mAchievementInfo._AchievementId, 100);
                        }
                }
            }
        }
}

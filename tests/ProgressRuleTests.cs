/*
 * Tests the saved-progress rules by seeding and reading values through the Prefs alias, calling
 * the manager singletons and checking both their results and the strings they write. Progress is
 * stored as comma-separated star strings per chapter, per-level score ints and player-suffixed
 * achievement keys. Each test works inside a disposable Game, and some call game.Start after
 * writing prefs so that the managers load again from the saved state.
 */
using UnityEngine;
using Xunit;
using Prefs = PreviewLabs.PlayerPrefs;

/// <summary>The rules of saved progress, skips, achievements, the help queue and the sound status.</summary>
public class ProgressRuleTests
{
    /// <summary>
    /// The singleton is read again on every access, so a test still reaches the current instance if
    /// game.Start replaces it.
    /// </summary>
    static BeaversManager Manager { get { return BeaversManager.pInstance; } }

    [Fact]
    public void StarStringsLoadPaddedAsLockedAndDecideWhatIsOpen()
    {
        using (var game = new Game())
        {
            // A one-entry star string for chapter 1 is loaded as chapter index 0. Level 0 gets the
            // stored 2, and level 1, past the end of the string, reads as -1, the locked value.
            Prefs.SetString("Chapter1", "2");
            Manager.SetStarStatus(0);
            Assert.Equal(2, Manager.GetStarStatusForLevel(0));
            Assert.Equal(-1, Manager.GetStarStatusForLevel(1));
            bool[] levels = new bool[2];
            // Levels are expected open where a star value was loaded and locked where it is -1, so
            // the stars [2, -1] give [true, false].
            Manager.GetLockedInfo(false, ref levels);
            Assert.Equal(new[] { true, false }, levels);
            bool[] chapters = new bool[3];
            // With only Chapter1 saved, only the first of three chapters is open; once Chapter2 is
            // written as "0", the second opens too.
            Manager.GetLockedInfo(true, ref chapters);
            Assert.Equal(new[] { true, false, false }, chapters);
            Assert.Equal(-1, Manager.GetStars(1, 0));
            Prefs.SetString("Chapter2", "0");
            Manager.GetLockedInfo(true, ref chapters);
            Assert.Equal(new[] { true, true, false }, chapters);
            // pAllLevelsUnlocked overrides the saved -1, so both levels are reported open.
            Manager.pAllLevelsUnlocked = true;
            Manager.GetLockedInfo(false, ref levels);
            Assert.Equal(new[] { true, true }, levels);
        }
    }

    [Fact]
    public void TheNextChapterOpensOnceTheChaptersStarTotalReachesItsThreshold()
    {
        using (var game = new Game())
        {
            // "2,0" totals 2 stars and keeps the next chapter shut. "2,-1,1" would also sum to 2
            // if the -1 were added, yet it opens the chapter, so locked entries don't count and 2
            // + 1 = 3 reaches the threshold.
            Prefs.SetString("Chapter1", "2,0");
            Prefs.Flush();
            // Restarting after the flush makes the manager load the newly written string.
            game.Start();
            Assert.False(Manager.IsNextChapterUnlocked(0));
            Prefs.SetString("Chapter1", "2,-1,1");
            Prefs.Flush();
            game.Start();
            Assert.True(Manager.IsNextChapterUnlocked(0));
        }
    }

    [Fact]
    public void SavedStarsReportOnlyTheGainAndUnlockTheNextLevelOrChapter()
    {
        using (var game = new Game())
        {
            game.OpenLevel(1, 1);
            // A lower star count doesn't replace a higher one: after 3 then 1, the chapter string
            // keeps "3,0," and Stars25player1 holds 3, not 4.
            ABAchievementManager.pInstance.SetStarProgress(3);
            ABAchievementManager.pInstance.SetStarProgress(1);
            Assert.Equal("3,0,", Prefs.GetString("ABChapterStars0player1"));
            Assert.Equal(3, Prefs.GetInt("Stars25player1"));
            Manager.SetStarStatus(0);
            // earned starts at 7 to show that it gets overwritten. A score of 500 earns no stars,
            // so 0 is returned, earned becomes 0 and no Chapter1 string is written.
            int earned = 7;
            Manager.UpdateScore(500);
            Assert.Equal(0, Manager.SaveStarStatus(ref earned));
            Assert.Equal(0, earned);
            Assert.False(Prefs.HasKey("Chapter1"));
            // UpdateScore adds to the running score: 500 + 2600 = 3100 is worth 2 stars, saved as
            // "2,0", where the trailing 0 opens level 2.
            Manager.UpdateScore(2600);
            Assert.Equal(2, Manager.SaveStarStatus(ref earned));
            Assert.Equal(2, earned);
            Assert.Equal("2,0", Prefs.GetString("Chapter1"));
            // Saving again at the same score still returns 2 but leaves earned at 7, so earned is
            // only written when stars are gained.
            earned = 7;
            Assert.Equal(2, Manager.SaveStarStatus(ref earned));
            Assert.Equal(7, earned);
            // 3100 + 2000 = 5100 gives 3 stars, and earned is the gain of 1 over the saved 2, not
            // the total.
            Manager.UpdateScore(2000);
            Assert.Equal(3, Manager.SaveStarStatus(ref earned));
            Assert.Equal(1, earned);
            Assert.Equal("3,0", Prefs.GetString("Chapter1"));

            // At level 2 the same 5100 is worth 2 stars. Saving fills the second entry and also
            // writes "0" for Chapter2, so the next level or chapter becomes allowed.
            Manager.pLevelNumber = 2;
            Assert.Equal(2, Manager.SaveStarStatus(ref earned));
            Assert.Equal("3,2", Prefs.GetString("Chapter1"));
            Assert.Equal("0", Prefs.GetString("Chapter2"));
            Assert.True(Manager.IsNextLevelAllowed());
        }
    }

    [Fact]
    public void OnlyAHigherScoreIsSavedAndTheChapterTotalGrowsByTheDifference()
    {
        using (var game = new Game())
        {
            game.OpenLevel(1, 1);
            // Scores accumulate, and IsScoredMore compares the running total with the saved best.
            // 5000 beats the empty save, 4000 after the -1000 does not, and 7000 does, so 7000 is
            // stored.
            Manager.UpdateScore(5000);
            Assert.True(Manager.IsScoredMore());
            Manager.UpdateScore(-1000);
            Assert.False(Manager.IsScoredMore());
            Manager.UpdateScore(3000);
            Assert.True(Manager.IsScoredMore());
            Assert.Equal(7000, Prefs.GetInt("Chapter1_Level_1"));
            Assert.Equal(7000, Manager.GetTotalScore(0));
            // Chapter star counts add up across calls: 2 then 1 gives 3.
            Manager.SaveChapterStarCount(0, 2);
            Manager.SaveChapterStarCount(0, 1);
            Assert.Equal(3, Manager.GetPrevSavedStarsCount(0));

            // The first call reports progress and writes "1,0," for the player. A repeat with
            // nothing new sets the flag back to false, so the flag is assigned and not only
            // raised.
            bool progressed = false;
            Manager.SaveChapterProgressInfo(ref progressed);
            Assert.True(progressed);
            Assert.Equal("1,0,", Prefs.GetString("ABChapter0player1"));
            Manager.SaveChapterProgressInfo(ref progressed);
            Assert.False(progressed);
        }
    }

    [Fact]
    public void TheNextLevelIsPlayableUntilAChapterOfNoLevelsAndSkipsAreSpentOnlyWhileLocked()
    {
        using (var game = new Game())
        {
            game.OpenLevel(1, 1);
            // The next level exists, so it is playable, but no stars have unlocked it yet; chapter
            // index 1 has no level that can be played.
            Assert.True(Manager.IsNextLevelPlayable());
            Assert.False(Manager.IsNextLevelAllowed());
            Manager.pChapterSelected = 1;
            Assert.False(Manager.IsNextLevelPlayable());
            Manager.pChapterSelected = 0;

            // A skip spends one skip, writes -1 for the skipped level and 0 for the next, and
            // moves pLevelNumber on to 2.
            Manager.pSkipsLeft = 2;
            Manager.SetSkipLeft();
            Assert.Equal(1, Manager.pSkipsLeft);
            Assert.Equal("-1,0", Prefs.GetString("Chapter1"));
            Assert.Equal(2, Manager.pLevelNumber);
            // With every level unlocked a skip costs nothing: pSkipsLeft stays 1, yet play still
            // moves on, here into chapter index 1.
            Manager.pAllLevelsUnlocked = true;
            Manager.SetSkipLeft();
            Assert.Equal(1, Manager.pSkipsLeft);
            Assert.Equal(1, Manager.pChapterSelected);
        }
    }

    [Fact]
    public void AchievementsCountPerPlayerStopAtTheirThresholdAndReportOnce()
    {
        // Achievement keys carry the player name as a suffix, so each player's progress is kept
        // apart.
        using (var game = new Game("alice"))
        {
            ABAchievementManager a = ABAchievementManager.pInstance;
            // Each achievement counter stops adding once past its threshold. Three gains of 60000
            // leave Points100k at 120000 while Points1M reaches 180000, and the 100k report
            // appears exactly once, after the crossing.
            a.UpdateEarnedPoints(60000);
            Assert.DoesNotContain("Points100k", game.Output.ToString());
            a.UpdateEarnedPoints(60000);
            a.UpdateEarnedPoints(60000);
            Assert.Equal(120000, Prefs.GetInt("Points100kalice"));
            Assert.Equal(180000, Prefs.GetInt("Points1Malice"));
            Assert.Single(System.Array.FindAll(game.Output.ToString().Split('\n'), l => l.StartsWith("[openfeint] achievement ach_Points100k")));
            // After the long run no RealPlayer key is stored, and its 100% report comes within the
            // next 20 frames.
            a.UpdateCreditViewAch();
            game.Run("frametime 1", "frames 3590");
            Assert.False(Prefs.HasKey("RealPlayeralice"));
            Assert.Contains("[openfeint] achievement ach_RealPlayer 100%", game.Printed("frames 20"));

            // With an empty player name, the credit view writes no unsuffixed key, and the first
            // player's saved count stays 1.
            game.Start("");
            ABAchievementManager.pInstance.UpdateCreditViewAch();
            Assert.False(Prefs.HasKey("ViewCredits"));
            Assert.Equal(1, Prefs.GetInt("ViewCreditsalice"));
        }
    }

    [Fact]
    public void EachAmmoQueuesItsHelpOnceAndTheSwapPageJoinsAtTheSetCount()
    {
        using (var game = new Game())
        {
            UiABHelp help = UiABHelp.pInstance;
            // SMALL_RABBIT leaves SwapAmmoPopUpStatus at 0, while FISH, SKUNK and MOOSE raise it
            // to 2. The swap page then sits between Skunk and Moose in the queue.
            help.AddToAmmoHelpInstr(AmmoType.SMALL_RABBIT);
            Assert.Equal(0, Prefs.GetInt("SwapAmmoPopUpStatus"));
            help.AddToAmmoHelpInstr(AmmoType.FISH);
            help.AddToAmmoHelpInstr(AmmoType.SKUNK);
            help.AddToAmmoHelpInstr(AmmoType.MOOSE);
            Assert.Equal(2, Prefs.GetInt("SwapAmmoPopUpStatus"));
            game.Run("frames 3");
            Assert.True(game.Shows("<HelpFish>"));
            string[] pages = { "<HelpSkunk>", "<HelpSwap>", "<HelpMoose>" };
            foreach (string page in pages)
            {
                game.Run("tap 720 500", "frames 2");
                Assert.True(game.Shows(page));
            }
            // No next button shows on the last page.
            Assert.False(game.Shows("<NextInstructionBtn>"));
            game.Run("tap 735 125", "frames 2");

            // With these saved statuses, repopulating queues only the skunk page, so it has no
            // next button.
            Prefs.SetInt("SKUNKPopUpStatus", 1);
            Prefs.SetInt("MOOSEPopUpStatus", 2);
            Prefs.SetInt("SwapAmmoPopUpStatus", 3);
            help.PopulateHelpInstructions();
            help.SetHelpInstrVisibility(true);
            game.Run("frames 1");
            Assert.True(game.Shows("<HelpSkunk>"));
            Assert.False(game.Shows("<NextInstructionBtn>"));
        }
    }

    [Fact]
    public void TheSoundButtonsAreSavedAsMusicAndEffectsAndRestoredByToggling()
    {
        using (var game = new Game())
        {
            BeaversSoundManager sound = BeaversSoundManager.pInstance;
            // The status is saved as music then effects, each 1 or 0 with a trailing comma. SetSFX
            // turns effects off, giving "1,0,". The test reads this key through Unity's
            // PlayerPrefs rather than the Prefs alias.
            sound.SaveSndBtnsStatus();
            Assert.Equal("1,1,", UnityEngine.PlayerPrefs.GetString("SoundStatus"));
            sound.SetSFX();
            sound.SaveSndBtnsStatus();
            Assert.Equal("1,0,", UnityEngine.PlayerPrefs.GetString("SoundStatus"));
            // After a restart the saved status comes back as music on and effects off, so the
            // effect pool is muted and the ambient pool is not.
            game.Start();
            Assert.True(BeaversSoundManager.pInstance.pIsMusicOn);
            Assert.False(BeaversSoundManager.pInstance.pIsSFXOn);
            Assert.True(GameObject.Find("GameSFX_Pool_0").GetComponent<AudioSource>().mute);
            Assert.False(GameObject.Find("Ambient_Pool_0").GetComponent<AudioSource>().mute);
        }
    }
}

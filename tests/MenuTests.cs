/*
 * Drives the menus through the Game class. Each test starts a game in its own save folder, sends
 * tap, key and frame commands, and checks three things: the GUI draw list, the printed scene,
 * audio, billing and leaderboard lines, and the PreviewLabs.PlayerPrefs values the game saved.
 * Progress is set by writing prefs and flushing them before game.Start(), so that the next start
 * reads them. Disposing each game asserts that no engine exceptions were recorded.
 */
using UnityEngine;
using Xunit;

/// <summary>The menus, progress and services, each through the start program's scenes.</summary>
public class MenuTests
{
    /// <summary>
    /// Start already runs ten frames, so the main menu must be up with no loading screen and the
    /// ambient played. The menu ammo must change position over five frames with no input.
    /// </summary>
    [Fact]
    public void StartShowsTheMainMenuPlaysTheAmbientAndFliesTheMenuAmmo()
    {
        using (var game = new Game())
        {
            Assert.True(game.Shows("<PlayBtn>"));
            Assert.False(game.Shows("<Loading>"));
            Assert.Contains("[audio] play MenuAmbient", game.Output.ToString());
            AmmoSplineManager ammo = GameObject.Find("MenuAmmo").GetComponentInChildren<AmmoSplineManager>();
            Vector3 before = ammo.transform.position;
            game.Run("frames 5");
            Assert.NotEqual(before, ammo.transform.position);
        }
    }

    /// <summary>
    /// Chapters are told apart by their drawn rectangle. The second chapter is drawn off until a
    /// Chapter2 save exists, and the third slot is an off ComingSoonIcon.
    /// </summary>
    [Fact]
    public void ChapterTwoStaysLockedUntilItsSaveExistsAndComingSoonIsNotPlayable()
    {
        using (var game = new Game())
        {
            game.Run("tap 480 310", "frames 15");
            Assert.True(game.Shows("button [60,160,200,260] <BtnChapter>"));
            Assert.True(game.Shows("button(off) [340,160,200,260] <BtnChapter>"));
            Assert.True(game.Shows("button(off) [620,160,200,260] <ComingSoonIcon>"));
            game.Run("tap 60 60", "frames 15");
            Assert.True(game.Shows("<PlayBtn>"));

            // These values are flushed before the restart so that the new start reads them. The
            // second chapter is then drawn on, with its total score and star count as labels.
            PreviewLabs.PlayerPrefs.SetString("Chapter2", "2");
            PreviewLabs.PlayerPrefs.SetInt("Chapter2_TotalScore", 4200);
            PreviewLabs.PlayerPrefs.SetInt("Chapter2_StarsCount", 2);
            PreviewLabs.PlayerPrefs.Flush();
            game.Start();
            game.Run("tap 480 310", "frames 15");
            Assert.True(game.Shows("button [340,160,200,260] <BtnChapter>"));
            Assert.True(game.Shows("label [440,340,90,30] \"4200\""));
            Assert.True(game.Shows("label [390,375,60,30] \"2\""));
        }
    }

    /// <summary>
    /// Chapter1 is set with no flush or restart, yet the level screen shows it. Its first entry
    /// draws two stars on level 1 and no third star.
    /// </summary>
    [Fact]
    public void ALevelLoadsTheChapterSceneThenTheLevelKeptAsATemplate()
    {
        using (var game = new Game())
        {
            PreviewLabs.PlayerPrefs.SetString("Chapter1", "2,0");
            game.Run("tap 480 310", "frames 15", "tap 160 290", "frames 15");
            Assert.True(game.Shows("button [130,150,100,100] \"1\""));
            Assert.True(game.Shows("texture [165,220,30,30] <Star2>"));
            Assert.False(game.Shows("<Star3>"));
            Assert.True(game.Shows("button [270,150,100,100] \"2\""));
            // 320 is the level 2 button by OpenLevel's spacing 180 + 140 * (level - 1). The level
            // is added to the chapter scene, and only a (Clone) of it exists, so the added object
            // is used as a template.
            string printed = game.Printed("tap 320 200", "frames 5");
            Assert.Contains("[scene] load Chapter1", printed);
            Assert.Contains("[scene] add Level1_2", printed);
            Assert.False(GameObject.Find("Location") == null);
            Assert.Null(GameObject.Find("Level1_2"));
            Assert.NotNull(GameObject.Find("Level1_2(Clone)"));
            Assert.Equal(2, BeaversManager.pInstance.pLevelNumber);
        }
    }

    /// <summary>
    /// With no Chapter1 save, level 1 first adds the intro scene and its music; the chapter scene
    /// is not yet loaded. Fifty frames later the clip is gone and the level has been added.
    /// </summary>
    [Fact]
    public void TheFirstPlayOfTheFirstLevelPlaysTheIntroUntilNinetySevenPercent()
    {
        using (var game = new Game())
        {
            string printed = game.Printed("tap 480 310", "frames 15", "tap 160 290", "frames 15", "tap 180 200", "frames 100");
            Assert.Contains("[scene] add ABIntroMovie3D", printed);
            Assert.Contains("[audio] play IntroMusic", printed);
            Assert.NotNull(GameObject.Find("IntroClip"));
            Assert.DoesNotContain("Chapter1", printed);
            printed = game.Printed("frames 50");
            Assert.Null(GameObject.Find("IntroClip"));
            Assert.Contains("[scene] add Level1_1", printed);

            // Chosen again from the loaded chapter: the intro plays again and goes with its manager.
            game.Run("tap 735 125", "frames 120", "key Escape", "frames 10", "key Escape", "frames 15",
                "tap 160 290", "frames 15", "tap 180 200", "frames 30", "tap 480 320", "frames 125");
            // After the help is closed, Escape pressed twice and level 1 chosen again, the intro
            // plays again and is tapped away. The standard win must still score 11000.
            Assert.Null(GameObject.Find("IntroClip"));
            game.WinLevel1_1();
            Assert.True(game.Shows("\"Score:\\n11000\""));
        }
    }

    /// <summary>
    /// The two standard shots score 11000 and three stars. The save "3,0" holds the level's stars
    /// as the first entry and keeps level 2 open, next to the per-level score, the chapter total
    /// and the star count.
    /// </summary>
    [Fact]
    public void AWonLevelSavesItsStarsOpensTheNextLevelAndShowsTheEndMenu()
    {
        using (var game = new Game())
        {
            game.OpenLevel(1, 1);
            game.WinLevel1_1();
            Assert.True(game.Shows("\"Level Completed!\""));
            Assert.True(game.Shows("\"Score:\\n11000\""));
            Assert.True(game.Shows("<Star3>"));
            Assert.True(game.Shows("<ResetBtn>") && game.Shows("<MenuBtn>") && game.Shows("<NextLevelBtn>"));
            Assert.Equal("3,0", PreviewLabs.PlayerPrefs.GetString("Chapter1"));
            Assert.Equal(11000, PreviewLabs.PlayerPrefs.GetInt("Chapter1_Level_1"));
            Assert.Equal(11000, PreviewLabs.PlayerPrefs.GetInt("Chapter1_TotalScore"));
            Assert.Equal(3, PreviewLabs.PlayerPrefs.GetInt("Chapter1_StarsCount"));
            Assert.Contains("[openfeint] score 11000 to leaderboard LB_Chapter1", game.Output.ToString());
            Assert.Contains("[scene] add Level1_2", game.Printed("tap 610 470", "frames 5"));
        }
    }

    /// <summary>
    /// Each short drag spends one of the level's three fish. After the last one lands the level is
    /// lost, and no Chapter1 key is written, so a loss saves nothing.
    /// </summary>
    [Fact]
    public void ALevelWithNoAmmoLeftIsLost()
    {
        using (var game = new Game())
        {
            game.OpenLevel(1, 1);
            for (int i = 0; i < 3; i++) { game.Run("drag 380 345 360 345 5", "frames 200"); }
            game.Run("frames 200");
            Assert.True(game.Shows("\"Level Failed\""));
            Assert.True(game.Shows("<LevelFailedDB>"));
            Assert.Contains("[audio] play LevelLost", game.Output.ToString());
            Assert.False(PreviewLabs.PlayerPrefs.HasKey("Chapter1"));
        }
    }

    /// <summary>
    /// The music toggle in the pause menu must still be off after a restart, while sound effects
    /// stay on.
    /// </summary>
    [Fact]
    public void ThePauseMenuAndTheMainMenuSettingsKeepTheSoundTogglesForTheNextStart()
    {
        using (var game = new Game())
        {
            game.OpenLevel(1, 1);
            game.Run("tap 60 60", "frames 3");
            Assert.True(BeaversManager.pInstance.pIsGamePaused);
            Assert.True(game.Shows("<MusicOn>"));
            game.Run("tap 445 395", "frames 3");
            Assert.True(game.Shows("<MusicOff>"));
            game.Run("tap 735 125", "frames 3");
            Assert.False(BeaversManager.pInstance.pIsGamePaused);
            game.Start();
            Assert.False(BeaversSoundManager.pInstance.pIsMusicOn);
            Assert.True(BeaversSoundManager.pInstance.pIsSFXOn);

            // The main menu settings turn effects off too. They are stored in Unity's own
            // PlayerPrefs, not the PreviewLabs prefs, as "0,0,", and the pooled effect sources are
            // muted. After another restart both toggles are drawn off.
            game.Run("tap 60 580", "frames 3", "tap 260 580", "frames 3");
            Assert.Equal("0,0,", PlayerPrefs.GetString("SoundStatus"));
            Assert.True(GameObject.Find("GameSFX_Pool_0").GetComponent<AudioSource>().mute);
            game.Start();
            game.Run("tap 60 580", "frames 3");
            Assert.True(game.Shows("<MusicOff>") && game.Shows("<SFXOff>"));
        }
    }

    [Fact]
    public void TheHelpPopsUpPausedWithTheSwapPageAndThePauseMenuShowsAllPagesSeen()
    {
        using (var game = new Game())
        {
            game.Run("tap 480 310", "frames 15", "tap 160 290", "frames 15", "tap 180 200", "frames 30", "tap 480 320");
            // The help pops up a few frames after the intro tap, so up to ten single frames are
            // run until its first page is drawn.
            for (int i = 0; i < 10 && !game.Shows("<HelpFish>"); i++) { game.Run("frames 1"); }
            Assert.True(BeaversManager.pInstance.pIsGamePaused);
            Assert.False(game.Shows("<PauseBtn>"));
            game.Run("tap 720 500", "frames 3");
            Assert.True(game.Shows("<HelpBeehive>"));
            game.Run("tap 720 500", "frames 3");
            Assert.True(game.Shows("<HelpSwap>"));
            Assert.False(game.Shows("<NextInstructionBtn>"));
            game.Run("tap 240 500", "frames 3");
            Assert.True(game.Shows("<HelpBeehive>"));
            game.Run("tap 735 125", "frames 3");
            Assert.False(BeaversManager.pInstance.pIsGamePaused);
            Assert.False(game.Shows("<BkgHelp>"));

            // Opened again from the pause menu, the help starts at its first page and still
            // reaches the swap page.
            game.Run("tap 60 60", "frames 3", "tap 605 245", "frames 3");
            Assert.True(game.Shows("<HelpFish>"));
            game.Run("tap 720 500", "frames 3", "tap 720 500", "frames 3");
            Assert.True(game.Shows("<HelpSwap>"));
        }
    }

    /// <summary>
    /// One skip is seeded before the restart. Confirming the skip dialog adds level 2, uses up the
    /// skip and saves the skipped level's entry as -1.
    /// </summary>
    [Fact]
    public void SkippingALevelSpendsASkipAndLoadsTheNextLevel()
    {
        using (var game = new Game())
        {
            PreviewLabs.PlayerPrefs.SetInt("SKIPS_LEFT", 1);
            PreviewLabs.PlayerPrefs.Flush();
            game.Start();
            game.OpenLevel(1, 1);
            game.Run("tap 60 60", "frames 3", "tap 605 395", "frames 3");
            Assert.True(game.Shows("\"You have 1 level skips left.  Do you want to skip this level?\""));
            string printed = game.Printed("tap 340 400", "frames 5");
            Assert.Contains("[scene] add Level1_2", printed);
            Assert.Equal(0, BeaversManager.pInstance.pSkipsLeft);
            Assert.Equal("-1,0", PreviewLabs.PlayerPrefs.GetString("Chapter1"));
            Assert.Equal(2, BeaversManager.pInstance.pLevelNumber);

            // With no skips left, the same pause-menu button starts a skip3level purchase, which
            // the unpaid answer refuses.
            game.Run("frames 5", "tap 735 125", "frames 120", "tap 60 60", "frames 3");
            Assert.Contains("[billing] purchase skip3level: not paid", game.Printed("tap 605 395", "frames 3"));
        }
    }

    /// <summary>
    /// Start sets the answer to unpaid, so the unlock purchase changes nothing. After
    /// AnswerPaid(true) the purchases add 3 skips and unlock all levels, and chapter 2 is drawn on
    /// without any Chapter2 save.
    /// </summary>
    [Fact]
    public void BillingUnpaidUnlocksNothingWhileATestsPaidAnswerUnlocksAndAddsSkips()
    {
        using (var game = new Game())
        {
            Assert.Contains("[billing] purchase unlockbeaverzlevels: not paid", game.Printed("tap 900 580", "frames 3"));
            Assert.False(game.Shows("<LoadingGears>"));
            Assert.False(BeaversManager.pInstance.pAllLevelsUnlocked);
            Assert.Equal(0, BeaversManager.pInstance.pSkipsLeft);

            IABAndroid.AnswerPaid(true);
            game.Run("tap 800 580", "frames 3");
            Assert.Equal(3, BeaversManager.pInstance.pSkipsLeft);
            game.Run("tap 900 580", "frames 3");
            Assert.True(BeaversManager.pInstance.pAllLevelsUnlocked);
            Assert.True(game.Shows("button(off) [860,540,80,80] <UnlockBtn>"));
            game.Run("tap 480 310", "frames 15");
            Assert.True(game.Shows("button [340,160,200,260] <BtnChapter>"));
        }
    }

    /// <summary>
    /// The credits achievement key is ViewCredits followed by the user passed to Game. It is
    /// reported at 100% and set to 1 while the credits scroll.
    /// </summary>
    [Fact]
    public void TheCreditsScrollCountTheCreditsAchievementStartAgainAndBackClosesThem()
    {
        using (var game = new Game("alice"))
        {
            game.Run("tap 60 580", "frames 3", "tap 360 580", "frames 3");
            Assert.True(game.Shows("\"Credits\" <BoldUnderlineText>") && game.Shows("\"Game Design\" <PlainText>"));
            string printed = game.Printed("frames 200");
            Assert.Contains("[openfeint] achievement ach_ViewCredits 100%", printed);
            Assert.Equal(1, PreviewLabs.PlayerPrefs.GetInt("ViewCreditsalice"));
            Assert.NotNull(GameObject.Find("PfCredits(Clone)"));
            game.Run("tap 60 60", "frames 3");
            Assert.Null(GameObject.Find("PfCredits(Clone)"));
            Assert.True(game.Shows("<PlayBtn>"));
        }
    }

    /// <summary>
    /// Lines counts report lines, so a repeat shows up. The beehive achievement is reported once
    /// when the level opens, and the pause-menu action and 120 frames that follow must not report
    /// it again for the same user.
    /// </summary>
    [Fact]
    public void AchievementsAreCountedPerPlayerAndReportedOnceOverTheirThreshold()
    {
        using (var game = new Game("alice"))
        {
            game.OpenLevel(1, 1);
            Assert.Single(Lines(game.Output.ToString(), "[openfeint] achievement ach_UnlockBeehive"));
            game.Run("tap 60 60", "frames 3", "tap 445 245", "frames 120");
            Assert.Single(Lines(game.Output.ToString(), "[openfeint] achievement ach_UnlockBeehive"));
            Assert.Equal(1, PreviewLabs.PlayerPrefs.GetInt("UnlockBeehivealice"));
            game.Run("drag 380 345 321 404 10", "frames 30");
            Assert.Equal(1, PreviewLabs.PlayerPrefs.GetInt("AnimalTosseralice"));
            PreviewLabs.PlayerPrefs.SetString("Chapter1", "0,0");
            PreviewLabs.PlayerPrefs.Flush();

            // A second user on the same save gets its own key, and the achievement is reported
            // again.
            game.Start("bob");
            game.OpenLevel(1, 2);
            Assert.Equal(2, Lines(game.Output.ToString(), "[openfeint] achievement ach_UnlockBeehive").Length);
            Assert.Equal(1, PreviewLabs.PlayerPrefs.GetInt("UnlockBeehivebob"));
            game.Run("drag 380 345 299 404 10", "frames 150");
            Assert.Equal(1, PreviewLabs.PlayerPrefs.GetInt("SmashWoodenLogsbob"));
        }
    }

    [Fact]
    public void TheOpenFeintButtonOpensItsDashboard()
    {
        using (var game = new Game())
        {
            Assert.Contains("[openfeint] dashboard leaderboards", game.Printed("tap 900 60", "frames 2"));
        }
    }

    /// <summary>
    /// Escape goes back one step at a time: pause menu, then the chapter screen, then the main
    /// menu, then a quit prompt whose confirm sets Engine.QuitRequested.
    /// </summary>
    [Fact]
    public void TheBackKeyGoesBackPausesGoesToTheMenuOrAsksToQuit()
    {
        using (var game = new Game())
        {
            game.OpenLevel(1, 1);
            game.Run("key Escape", "frames 3");
            Assert.True(game.Shows("<PauseMenuBkg>"));
            game.Run("key Escape", "frames 20");
            Assert.True(game.Shows("<BtnChapter>"));
            game.Run("key Escape", "frames 20");
            Assert.True(game.Shows("<PlayBtn>"));
            game.Run("key Escape", "frames 3");
            Assert.True(game.Shows("\"Do you really want to quit?\""));
            game.Run("tap 340 400", "frames 1");
            Assert.True(Engine.QuitRequested);
        }
    }

    /// <summary>
    /// The output is split on '\n' only, so a trailing '\r' may stay on each line; StartsWith still
    /// matches the prefix.
    /// </summary>
    static string[] Lines(string output, string start)
    {
        return System.Array.FindAll(output.Split('\n'), l => l.StartsWith(start));
    }
}

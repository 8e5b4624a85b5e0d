// The scenes that Unity would read from its scene files, built in code with the fields set before
// Awake: the menu, a scene per chapter, an additive scene per level and the intro.
using System.Collections.Generic;
using UnityEngine;
using static Build;

/// <summary>
/// Registers the game's prefabs, resources and scene builders with Engine, and builds the menu
/// scene. Register must run before any scene is loaded. It empties the Build caches, stores a new
/// Prefabs in the static Assets field that every builder reads, then maps the menu, two chapters,
/// three levels and the intro to their builders. BuildMenu fills the menu scene with the camera,
/// the flying menu ammo, the BeaversManager with its chapters and achievements, the sound channels,
/// the particle and locale helpers, and the UI.
/// </summary>
public static class Scenes
{
    public const string MENU = "Menu";
    public const string INTRO = "ABIntroMovie3D";
    /// <summary>
    /// Replaced on each Register call and null until the first one.
    /// </summary>
    public static Prefabs Assets;

    /// <summary>
    /// Sound channels are grouped by these names. BuildSound makes four channels for Ambient_Pool
    /// and two for each of the others, 14 in all.
    /// </summary>
    static readonly string[] sPools = { "Ambient_Pool", "GameSFX_Pool", "AmmoSFX_Pool", "AmmoIdleSFX_Pool", "BreakableSFX_Pool", "EnemySFX_Pool" };

    public static void Register()
    {
        // Clearing before the new Prefabs keeps textures and clips from an earlier Register out of
        // the new prefabs.
        Clear();
        Assets = new Prefabs();
        // The generic dialog and the load screen are the only prefabs registered as named
        // resources.
        Engine.RegisterResource("PfUiGenericDB", Assets.GenericDB);
        Engine.RegisterResource(RsResourceManager.LOAD_SCREEN, Assets.LoadScreen);
        Engine.RegisterScene(MENU, BuildMenu);
        Engine.RegisterScene("Chapter1", () => Levels.BuildChapter(1));
        Engine.RegisterScene("Chapter2", () => Levels.BuildChapter(2));
        Engine.RegisterScene("Level1_1", Levels.BuildLevel1_1);
        Engine.RegisterScene("Level1_2", Levels.BuildLevel1_2);
        Engine.RegisterScene("Level2_1", Levels.BuildLevel2_1);
        Engine.RegisterScene(INTRO, Levels.BuildIntro);
    }

    static void BuildMenu()
    {
        // The camera starts at (5, 5, -43), the same point as the menu camera marker and the
        // chapter's beaver focus.
        GameObject cam = Obj("Main Camera", new Vector3(5, 5, -43));
        cam.tag = "MainCamera";
        Add<Camera>(cam);
        Add<CameraMovement>(cam, c => { c._SettleSpeed = 20; c._MouseDownTime = 0.2f; });
        Add<QualityTime>(cam);
        Add<GrTextDelayRenderer>(cam);

        // Built before the manager so the lambda can hand its root to _MenuAmmoManager.
        GameObject menuAmmo = BuildMenuAmmo();

        GameObject manager = Obj("BeaversManager", Vector3.zero);
        Add<BeaversManager>(manager, m =>
        {
            m._TrailObject = Assets.TrailDot;
            m._PowerTrailObject = Assets.PowerTrailDot;
            m._GhostTail = Assets.GhostTail;
            m._ScoreObj = Assets.ScorePopup;
            // Chapter1 declares 2 levels and Chapter2 declares 1, matching the level lists that
            // BuildChapter gives them; ComingSoon has no levels and no registered scene. The
            // second number is the star count needed to unlock the next chapter.
            m._Chapters = new[]
            {
                Chapter("Chapter1", 2, 3, "LB_Chapter1"),
                Chapter("Chapter2", 1, 3, "LB_Chapter2"),
                Chapter("ComingSoon", 0, 0, "LB_ComingSoon"),
            };
            // The path from the launcher's PfBeaver to its second tail joint, as built in Prefabs.
            m._BeaverTail02Root = "Root_J/Tail01_J/Tail02_J";
            m._RadiusOFCatapult = 3f;
            m._MaxTailAngle = 90f;
            m._AmmoSelectionBox = new Vector2(1.5f, 1.5f);
            m._AmmoPosFromTail = new Vector3(0.5f, 0.5f, 0f);
            m._TotalScoreID = "LB_Total";
            m._MenuAmmoManager = menuAmmo;
        });
        // The achievement manager and the listener go on the same object as BeaversManager.
        Add<ABAchievementManager>(manager, InitAchievements);
        Add<IABAndroidEventListener>(manager);

        BuildSound();
        Add<PrParticleManager>(Obj("ParticleManager", Vector3.zero), p => p._MaxParticles = 5);
        Add<GrFPS>(Obj("FPS", Vector3.zero));
        Add<LoTextureSwapper>(Obj("LocaleTextures", Vector3.zero), l =>
        {
            // One texture paired with a null localized entry at the same index.
            l._Textures = new Texture[] { Tex("ComingSoonIcon") };
            l._LocalizedTextures = new Texture[] { null };
        });
        Ui.Build();
    }

    static ChaptersInfo Chapter(string scene, int levels, int starsToUnlock, string leaderboard)
    {
        return new ChaptersInfo
        {
            _SceneName = scene, _NumberOfLevels = levels, _AmmoLaunch = Assets.Launcher,
            _StarsCountToUnlockNextChapter = starsToUnlock, _LeaderBoardId = leaderboard
        };
    }

    static GameObject BuildMenuAmmo()
    {
        GameObject root = Obj("MenuAmmo", Vector3.zero);
        var splines = new List<Transform>();
        // Each spline has three points. Spline 0 runs (-15, 2), (5, 12), (25, 0) and spline 1 runs
        // (-15, 5), (5, 14), (25, 0), so both end at the same point.
        for (int s = 0; s < 2; s++)
        {
            GameObject spline = Obj("MenuSpline" + s, Vector3.zero, root);
            Obj("P0", new Vector3(-15, 2 + s * 3, 0), spline);
            Obj("P1", new Vector3(5, 12 + s * 2, 0), spline);
            Obj("P2", new Vector3(25, 0, 0), spline);
            splines.Add(spline.transform);
        }
        GameObject marker = Obj("CameraMarker", new Vector3(5, 5, -43), root);
        Add<MenuAmmoManager>(root, m =>
        {
            m._Ammos = new[] { Assets.MenuFish, Assets.MenuRabbit };
            m._Splines = splines.ToArray();
            m._LowerTime = 1f;
            m._UpperTime = 3f;
            m._CameraMarker = marker.transform;
        });
        return root;
    }

    static ABAchievementInfo Ach(string name, int threshold)
    {
        // The id is the name prefixed with "ach_", so Stars25 becomes ach_Stars25.
        return new ABAchievementInfo { _AchievementName = name, _AchievementId = "ach_" + name, _AchievementThresholdValue = threshold };
    }

    static void InitAchievements(ABAchievementManager a)
    {
        a._25StarsAch = Ach("Stars25", 25);
        a._75StarsAch = Ach("Stars75", 75);
        a._150StarsAch = Ach("Stars150", 150);
        a._Smash100Enemy = Ach("Smash100Enemies", 100);
        a._Smash250Enemy = Ach("Smash250Enemies", 250);
        a._Smash500Enemy = Ach("Smash500Enemies", 500);
        a._SmashCardBoards = Ach("SmashCardboard", 50);
        a._SmashWoodenLogs = Ach("SmashWoodenLogs", 25);
        a._UnlockBeehive = Ach("UnlockBeehive", 1);
        a._UnlockMoose = Ach("UnlockMoose", 1);
        a._UnlockSquirrel = Ach("UnlockSquirrel", 1);
        a._UnlockeBunny = Ach("UnlockBunny", 1);
        a._UnlockSkunk = Ach("UnlockSkunk", 1);
        a._AnimalTosserAch = Ach("AnimalTosser", 100);
        a._AnimalSlingerAch = Ach("AnimalSlinger", 500);
        // Listed in _Chapters order. The three-star thresholds 6 and 3 equal three stars per level
        // for Chapter1's 2 levels and Chapter2's 1, and the completion thresholds 2 and 1 equal
        // their level counts.
        a._ChapterEachLevel3StarredAch = new[] { Ach("Chapter1ThreeStars", 6), Ach("Chapter2ThreeStars", 3), Ach("ComingSoonThreeStars", 1) };
        a._ChapterCompletionAch = new[] { Ach("Chapter1Complete", 2), Ach("Chapter2Complete", 1), Ach("ComingSoonComplete", 1) };
        a._AllChapterComplete = Ach("AllChaptersComplete", 3);
        // Thresholds of 100000 and 1000000 points.
        a._EarnTotalPointsAch = new[] { Ach("Points100k", 100000), Ach("Points1M", 1000000) };
        a._OneShotLevelComplete = Ach("OneShot", 1);
        a._ViewCreditsAch = Ach("ViewCredits", 1);
        a._RealPlayerAch = Ach("RealPlayer", 1);
    }

    static void BuildSound()
    {
        GameObject root = Obj("SoundManager", Vector3.zero);
        foreach (string pool in sPools)
        {
            // Ambient_Pool gets 4 channels and every other pool gets 2.
            for (int i = 0; i < (pool == "Ambient_Pool" ? 4 : 2); i++)
            {
                GameObject channel = Obj(pool + "_" + i, Vector3.zero, root);
                Add<AudioSource>(channel);
                // Each channel records its pool name, the same string that the _Pool values of the
                // sounds below carry.
                Add<SnChannel>(channel, c => c._Pool = pool);
            }
        }
        // Local names for the pool strings; AmmoIdleSFX_Pool is written out in full, once, for the
        // helicopter.
        const string GAME = "GameSFX_Pool", AMMO = "AmmoSFX_Pool", BREAK = "BreakableSFX_Pool", ENEMY = "EnemySFX_Pool", AMB = "Ambient_Pool";
        Add<BeaversSoundManager>(root, s =>
        {
            // Wood and metal share Destructable's set of sounds, and metal adds a strength-reduce
            // sound.
            s._WoodSFX = new WoodDestrctableSnd { _WoodSnd = Destructable("Wood") };
            s._MetalSFX = new MetalDestructableSound { _MetalSnd = Destructable("Metal"), _StrengthReduce = Snd("MetalStrengthReduce", BREAK, 3) };
            s._GlassBreak = Snd("GlassBreak", BREAK, 3);
            s._TNTExplosion = Snd("TNTExplosion", BREAK, 6);
            s._TailIn = Snd("TailIn", GAME, 2);
            s._TailOut = Snd("TailOut", GAME, 2);
            s._LaunchStrong = Snd("LaunchStrong", GAME, 4);
            s._LaunchWeak = Snd("LaunchWeak", GAME, 4);
            s._MuteLand = Snd("MuteLand", AMMO, 2);
            s._AmmoDie = Snd("AmmoDie", AMMO, 2);
            // The optional fourth argument sets the clip length, default 1; the ambient sounds use
            // 20 to 30.
            s._ForestCalmAmbient = Snd("ForestCalmAmbient", AMB, 5, 30f);
            s._ForestActiveAmbient = Snd("ForestActiveAmbient", AMB, 5, 30f);
            s._ABLevelWon = Snd("LevelWon", GAME, 8, 2f);
            s._ABLevelLost = Snd("LevelLost", GAME, 8, 2f);
            s._EnemyIdle = new[] { Snd("EnemyIdle1", ENEMY, 1), Snd("EnemyIdle2", ENEMY, 1) };
            s._EnemyDamage = new[] { Snd("EnemyDamage1", ENEMY, 3), Snd("EnemyDamage2", ENEMY, 3) };
            s._EnemyDie = Snd("EnemyDie", ENEMY, 5);
            s._SkunkParticleReleaseSnd = Snd("SkunkRelease", AMMO, 3);
            s._BeehiveBlast = Snd("BeehiveBlast", AMMO, 5);
            s._SquirrelSpeedChangeSnd = Snd("SquirrelSpeed", AMMO, 3);
            s._FishLaunchSnd = Snd("FishLaunch", AMMO, 4);
            s._BeehiveLaunchSnd = Snd("BeehiveLaunch", AMMO, 4);
            s._RabbitLaunchSnd = Snd("RabbitLaunch", AMMO, 4);
            s._SquirrelLaunchSnd = Snd("SquirrelLaunch", AMMO, 4);
            s._SkunkLaunchSnd = Snd("SkunkLaunch", AMMO, 4);
            s._MooseLaunchSnd = Snd("MooseLaunch", AMMO, 4);
            s._SmallRabbitLaunchSnd = Snd("SmallRabbitLaunch", AMMO, 3);
            s._AmmoSmallLand = new[] { Snd("SmallLand1", AMMO, 1), Snd("SmallLand2", AMMO, 1) };
            s._AmmoHappy = new[] { Snd("AmmoHappy1", GAME, 2), Snd("AmmoHappy2", GAME, 2) };
            s._ChainBreak = Snd("ChainBreak", BREAK, 3);
            s._MiscBreak = Snd("MiscBreak", BREAK, 3);
            s._Helicopter = Snd("Helicopter", "AmmoIdleSFX_Pool", 2, 3f);
            s._MenuAmbient = Snd("MenuAmbient", AMB, 7, 20f);
            s._MachinesPresent = Snd("MachinesPresent", AMB, 6, 4f);
            s._MachinesAbsent = Snd("MachinesAbsent", AMB, 6, 4f);
            s._LunarAmbient = Snd("LunarAmbient", AMB, 5, 30f);
            s._LaunchPadAmbient = Snd("LaunchPadAmbient", AMB, 5, 30f);
            s._IntroSceneSnd = Snd("IntroMusic", AMB, 9, 6f);
        });
        // Added last, after every channel and the sound manager exist on the object tree.
        Add<SoundChannelManager>(root);
    }

    /// <summary>
    /// Six sounds per material, all in the breakable pool: two breaks at priority 3, a tilt at 1,
    /// and two falls and a ground hit at 2, named like WoodBreak1.
    /// </summary>
    static DestructableSnd Destructable(string material)
    {
        const string BREAK = "BreakableSFX_Pool";
        return new DestructableSnd
        {
            _Break = new[] { Snd(material + "Break1", BREAK, 3), Snd(material + "Break2", BREAK, 3) },
            _Tilt = Snd(material + "Tilt", BREAK, 1),
            _Fall = new[] { Snd(material + "Fall1", BREAK, 2), Snd(material + "Fall2", BREAK, 2) },
            _HitGround = Snd(material + "HitGround", BREAK, 2),
        };
    }
}

// The menu scene's user interfaces: UiBeavers with its menu select, the help and the selection
// background, with every item that their Initialize finds. Rects are pixels of a 960 x 640 screen.
using UnityEngine;
using static Build;

public static class Ui
{
    /// <summary>
    /// UiBeavers, UiBeaversMenuSelect and UiABHelp share the object "UI", while the selection
    /// background gets an object of its own. UiBeaversMenuSelect is added without an initializer.
    /// </summary>
    public static void Build()
    {
        GameObject ui = Obj("UI", Vector3.zero);
        Add<UiBeavers>(ui, InitBeavers);
        Add<UiBeaversMenuSelect>(ui);
        Add<UiABHelp>(ui, InitHelp);
        Add<UiSelectionBackGround>(Obj("SelectionBackground", Vector3.zero), s =>
        {
            // Its rect covers the whole 960 x 640 screen. Priority -1 is the lowest priority value
            // set anywhere in this file.
            s._Items = new[] { Texture("BkgSelectionBackground", 0, 0, 960, 640, false).Priority(-1) };
            s._LevelSelectionBkg = new Texture[] { Tex("LevelSelectionBkg1"), Tex("LevelSelectionBkg2"), Tex("LevelSelectionBkg3") };
            s._ChapterSelectionBkg = Tex("ChapterSelectionBkg");
        });
    }

    /// <summary>
    /// The menu rect is placed on screen, while the cell rect is only a size at 0,0. The chapter
    /// menu's 3 cells of 280 fill its 840 width exactly, and the level menu's 5 cells of 140 fill
    /// its 700.
    /// </summary>
    static MenuInfo Menu(float x, float y, float w, float h, float cellW, float cellH, int columns)
    {
        return new MenuInfo { _MenuRect = new Rect(x, y, w, h), _ItemRect = new Rect(0, 0, cellW, cellH), _IsCol = true, _NoOfRowOrColumns = columns };
    }

    static ChapterIconInfo Icon(string icon, string name, int nameId)
    {
        // The level box skin name is the icon name plus "LevelBox", so "Chapter1Icon" gives
        // "Chapter1IconLevelBox".
        return new ChapterIconInfo { _Icon = Tex(icon), _Name = name, _NameId = nameId, _LevelSelectionBox = Skin(icon + "LevelBox") };
    }

    static void InitBeavers(UiBeavers b)
    {
        b._ChaptersMenu = Menu(60, 160, 840, 300, 280, 0, 3);
        b._LevelsMenu = Menu(130, 150, 700, 400, 140, 140, 5);
        b._PauseMenu = Menu(230, 180, 500, 300, 160, 150, 3);
        b._OptionMenu = Menu(230, 180, 500, 300, 160, 150, 3);
        b._LevelEndMenu = Menu(280, 420, 400, 120, 140, 0, 3);
        // The English text goes with id 42. The message ids 40 to 44 don't overlap the chapter
        // name ids 50 to 52 or the help ids 60 to 66.
        b._ResetMsg = "Do you want to restart this level?";
        b._ResetMsgId = 42;
        b._SkipThisLevelsMsgId = 40;
        b._BuyMoreSkipsMsgId = 41;
        b._ConfirmUnlockMsgId = 43;
        b._Skip3LevelsMsgId = 44;
        b._CreditObj = Scenes.Assets.Credits;
        b._LoadingObj = Scenes.Assets.Loading;
        b._MaskTexture = Tex("Mask");
        b._LevelHighScoreDB = Tex("LevelHighScoreDB");
        b._LevelFailedDB = Tex("LevelFailedDB");
        b._LevelEndGenericDB = Tex("LevelEndDB");
        b._ChapterIconTextures = new[] { Icon("Chapter1Icon", "Forest", 50), Icon("Chapter2Icon", "Launch Pad", 51), Icon("ComingSoonIcon", "ComingSoon", 52) };
        // The out position is 960 across, exactly the screen width, so sliding out moves a full
        // screen to the right over 0.3 seconds.
        b._ChpaterSlideInfo = new SlideInfo { _SlideInPos = new Vector2(0, 0), _SlideOutPos = new Vector2(960, 0), _SlideDuration = 0.3f };
        b._LevelSlideInfo = new SlideInfo { _SlideInPos = new Vector2(0, 0), _SlideOutPos = new Vector2(960, 0), _SlideDuration = 0.3f };
        // The bottom row of 80-pixel buttons steps 100 pixels from x 20, and at y 540 it ends at
        // 620, inside the 640 screen height. Child rects fit inside their parent's size:
        // ClosePauseMenuBtn ends at 520 + 70 = 590 within the 600-wide PauseMenuBkg. Star1 to
        // Star3 share rects with BkgStar1 to BkgStar3 but get priority 1.
        b._Items = new[]
        {
            Button("PlayBtn", 380, 260, 200, 100),
            Button("BtnSettings", 20, 540, 80, 80),
            Toggle("MusicBtn", 120, 540, 80, 80, "MusicOn", "MusicOff"),
            Toggle("SFXBtn", 220, 540, 80, 80, "SFXOn", "SFXOff"),
            Button("CreditsBtn", 320, 540, 80, 80, false),
            Button("MoreAppsBtn", 660, 540, 80, 80),
            Button("Skip3LevelsBtn", 760, 540, 80, 80),
            Button("UnlockBtn", 860, 540, 80, 80),
            Button("GCAchievementsBtn", 660, 20, 80, 80),
            Button("GCLeaderBoardBtn", 760, 20, 80, 80),
            Button("OpenFeintBtn", 860, 20, 80, 80),
            Texture("Loading", 440, 400, 80, 80),
            Button("BackBtn", 20, 20, 80, 80, false),
            Button("PauseBtn", 20, 20, 80, 80, false),
            Text("TxtScore", 700, 20, 240, 40, false),
            Texture("PauseMenuBkg", 180, 80, 600, 480, false,
                Button("ClosePauseMenuBtn", 520, 10, 70, 70),
                Text("TxtPauseLevelIndicator", 200, 20, 200, 40)),
            Texture("LevelEndBkg", 180, 80, 600, 480, false,
                Text("TxtLevelEndStatus", 150, 20, 300, 40),
                Text("TxtLevelIndicator", 20, 20, 120, 40),
                Texture("BkgStar1", 150, 80, 80, 80, false), Texture("BkgStar2", 260, 80, 80, 80, false), Texture("BkgStar3", 370, 80, 80, 80, false),
                Texture("Star1", 150, 80, 80, 80, false).Priority(1), Texture("Star2", 260, 80, 80, 80, false).Priority(1),
                Texture("Star3", 370, 80, 80, 80, false).Priority(1)).Priority(2),
            Text("TxtFinalScore", 330, 280, 300, 60, false).Priority(3),
            Button("BtnChapter", 0, 0, 200, 260, false,
                Text("TxtChapterName", 10, 10, 180, 30),
                Texture("BkgIcon", 20, 50, 160, 120),
                Text("TxtChapterScore", 10, 180, 90, 30, false, "Score"),
                Text("TxtTotalScore", 100, 180, 90, 30),
                Texture("BkgStar", 10, 215, 30, 30, false),
                Text("TxtStarsCount", 50, 215, 60, 30),
                Texture("BkgChapterLock", 60, 60, 80, 80, false)),
            Button("BtnLevel", 0, 0, 100, 100, false,
                Texture("Star1", 5, 70, 30, 30, false), Texture("Star2", 35, 70, 30, 30, false), Texture("Star3", 65, 70, 30, 30, false)),
            Texture("LevelLockBkg", 0, 0, 100, 100, false),
            Button("MenuBtn", 0, 0, 100, 100, false),
            Button("ResetBtn", 0, 0, 100, 100, false),
            Button("NextLevelBtn", 0, 0, 100, 100, false),
            Button("SkipLevelBtn", 0, 0, 100, 100, false),
            Button("HelpBtn", 0, 0, 100, 100, false),
        };
    }

    static void InitHelp(UiABHelp h)
    {
        h._SwapAmmoPopUpCondition = 2;
        // AniHelpImages, at priority 6 above BkgHelp's 5, lies inside BkgHelp on screen: 280..680
        // by 120..420 falls within 180..780 by 80..560.
        h._Items = new[]
        {
            Texture("AniHelpImages", 280, 120, 400, 300, false).Priority(6),
            Texture("BkgHelp", 180, 80, 600, 480, false,
                Text("TxtHelp", 100, 360, 400, 60),
                Button("NextInstructionBtn", 500, 380, 80, 80, false),
                Button("PrevInstructionBtn", 20, 380, 80, 80, false),
                Button("CloseHelpBtn", 520, 10, 70, 70)).Priority(5),
        };
        // The six ammo types take text ids 60 to 65 in order, and the swap instruction follows
        // with 66.
        h._AmmoInstructions = new[]
        {
            Help(AmmoType.FISH, "HelpFish", 60), Help(AmmoType.BEEHIVE, "HelpBeehive", 61), Help(AmmoType.RABBIT, "HelpRabbit", 62),
            Help(AmmoType.SQUIREL, "HelpSquirrel", 63), Help(AmmoType.SKUNK, "HelpSkunk", 64), Help(AmmoType.MOOSE, "HelpMoose", 65),
        };
        h._SwapAmmoInstruction = new HelpInstruction { _HelpTexture = Tex("HelpSwap"), _HelpText = "Tap an idle animal to swap it onto the tail.", _HelpTextId = 66 };
    }

    static AmmoInstruction Help(AmmoType type, string texture, int textId)
    {
        // _HelpText gets the texture name, such as "HelpFish", rather than English text, unlike
        // the swap instruction. The readable text comes only through the id.
        return new AmmoInstruction { _AmmoType = type, _Instruction = new HelpInstruction { _HelpTexture = Tex(texture), _HelpText = texture, _HelpTextId = textId } };
    }
}

// The chapter scenes (the level list, the location's scenery, the explosion manager, the idle ammo
// markers and the camera focus), the additive level scenes and the intro scene.
using UnityEngine;
using static Build;

/// <summary>
/// Builds the objects of the chapter scenes and the level scenes that Scenes registers by name.
/// BuildChapter lays out the level list with its star thresholds, scenery that differs between
/// chapter 1 and any other chapter, the explosion manager, five idle ammo markers and the camera
/// focus. Each BuildLevel method starts from Level, which provides the shared root, launch marker,
/// ammo group, ground and death plane, then places blocks from Prefabs.Block and enemies from
/// Enemy. Prefabs are read from Scenes.Assets, so Scenes.Register has to run first.
/// </summary>
public static class Levels
{
    public static void BuildChapter(int chapter)
    {
        GameObject levels = Obj("Levels", Vector3.zero);
        // Chapter 1 lists two levels, and any other chapter number lists only Level2_1. The three
        // numbers are the one-, two- and three-star score thresholds; for example, Level1_2 needs
        // 6000 for three stars.
        Add<LevelOrder>(levels, l => l._LevelInfo = chapter == 1
            ? new[] { Info("Level1_1", false, 1000, 3000, 5000), Info("Level1_2", true, 1000, 3000, 6000) }
            : new[] { Info("Level2_1", false, 1000, 2000, 3000) });

        GameObject location = Obj("Location", Vector3.zero);
        if (chapter == 1)
        {
            // Chapter 1's helicopter bobs in place through ObFloat, with speed and distance set
            // only on the Y axis.
            GameObject heli = Obj("HelicopterFloat", new Vector3(20, 14, 5), location);
            Add<ObFloat>(heli, f => { f._Speed = new Vector3(0, 0.25f, 0); f._Distance = new Vector3(0, 1, 0); });
            Add<Helicopter>(heli);
        }
        else
        {
            // Other chapters move the helicopter along a two-point path from P0 to P1, x -10 to 50
            // at height 16. The helicopter starts on P0's position.
            GameObject path = Obj("HelicopterPath", Vector3.zero, location);
            Obj("P0", new Vector3(-10, 16, 8), path);
            Obj("P1", new Vector3(50, 16, 8), path);
            GameObject heli = Obj("HelicopterSpline", new Vector3(-10, 16, 8), location);
            Add<SplineControl>(heli, s => { s.SplineObject = path.transform; s.Speed = 2; });
            Add<Helicopter>(heli);
        }
        for (int i = 0; i < 2; i++)
        {
            GameObject fan = Obj("Spectator" + i, new Vector3(12 + 2 * i, 0.5f, 6), location);
            Anim(fan, "Cheer", 1f, WrapMode.Once);
            Vector3 at = fan.transform.position;
            // The innermost call runs first, so the chain is fan, MainRoot, Root, HeadAim, Head,
            // with Head one unit above the fan.
            Obj("Head", at + Vector3.up, Obj("HeadAim", at, Obj("Root", at, Obj("MainRoot", at, fan))));
            Add<Spectator>(fan, s => s._CelebrateAnim = "Cheer");
        }
        Add<ObFaceAvatarCamera180>(Obj("Sign", new Vector3(8, 3, 4), location));
        Add<ObRotate>(Obj("Windmill", new Vector3(40, 8, 10), location), r => r._Speed = new Vector3(0, 0, 45));
        Add<CubeRotator>(Obj("Cube", new Vector3(-5, 6, 10), location));

        Add<ExplosionManager>(Obj("ExplosionManager", Vector3.zero), e => e._ExplosionForceMode = ForceMode.Impulse);
        GameObject idle = Obj("AmmosIdlePosition", Vector3.zero);
        var markers = new GameObject[5];
        // The markers step 1.2 to the left from x -1: -1, -2.2, -3.4, -4.6 and -5.8.
        for (int i = 0; i < markers.Length; i++) { markers[i] = Obj("IdleMarker" + i, new Vector3(-1 - 1.2f * i, 0.5f, 0), idle); }
        Add<AmmosIdlePosition>(idle, a => a._IdleMarker = markers);
        Add<CamFocusPoint>(Obj("CamFocusPoint", new Vector3(30, 0, 0)), c =>
        {
            // The zoomed-in positions equal the normal ones for both the beaver and the structure.
            // The beaver positions match the menu camera's start at (5, 5, -43).
            c._NormalBeaverFocusPos = new Vector3(5, 5, -43);
            c._ZoomInBeaverFocusPos = new Vector3(5, 5, -43);
            c._NormalStructureFocusPos = new Vector3(30, 5, -43);
            c._ZoomInStructurFocusPos = new Vector3(30, 5, -43);
            c._ZoomOutPos = new Vector3(17, 12, -100);
            c._InitialZoomOutPercentage = 0;
        });
    }

    static LevelOrder.BeaversLevelInfo Info(string level, bool machines, int one, int two, int three)
    {
        return new LevelOrder.BeaversLevelInfo { _level = level, _IsMachinesPresent = machines, _OneStarThreshold = one, _TwoStarThreshold = two, _ThreeStarThreshold = three };
    }

    /// <summary>The level root with its launch marker, ammo group, ground and death plane.</summary>
    static GameObject Level(string name, params GameObject[] ammo)
    {
        // The ammo prefabs go to the group in the order given. The ground is an 80 by 1 box at
        // (20, -0.5) on layer 23, and the death plane is a 300-wide box 15 units down, tagged
        // DeathPlane.
        GameObject root = Obj(name, Vector3.zero);
        Obj("PfAmmoLaunchMarker", new Vector3(2, 4, 0), root);
        Add<AmmoGroup>(Obj("PfAmmoGrp", Vector3.zero, root), g => g._AmmoArray = ammo);
        GameObject ground = Obj("Ground", new Vector3(20, -0.5f, 0), root);
        ground.layer = 23;
        Box(ground, new Vector3(80, 1, 4));
        GameObject death = Obj("DeathPlane", new Vector3(20, -15, 0), root);
        death.tag = "DeathPlane";
        Box(death, new Vector3(300, 1, 20));
        return root;
    }

    static GameObject Enemy(string name, Vector3 pos, GameObject parent)
    {
        // Enemies are dynamic unit boxes worth 5000 when destroyed. Each has a damage threshold of
        // 5, no damage levels and smoke particles at priority 4.
        GameObject go = Obj(name, pos, parent);
        Body(go, false);
        Box(go, new Vector3(1, 1, 1));
        Anim(go, "Idle", 1f, WrapMode.Loop, "Victory", 1f, WrapMode.Loop);
        Add<EnemyStatus>(go, e =>
        {
            e._MaxThresholdDamage = 5; e._DestroyScore = 5000; e._DamageLevels = new DamageIndicate[0];
            e._DestroyParticles = Scenes.Assets.Smoke; e._DestroyParticlePriority = 4;
        });
        return go;
    }

    static DamageIndicate Damage(float threshold, int score, Texture texture = null, Mesh mesh = null, GameObject prefab = null)
    {
        // Every damage level built here uses the Splinters particles; the texture, mesh and prefab
        // stay null unless given.
        return new DamageIndicate { _DamageThreshold = threshold, _Score = score, _DamageTexture = texture, _DamageMesh = mesh, _DamageObject = prefab, _DamageParticles = Scenes.Assets.Splinters };
    }

    /// <summary>A wooden shelter with an enemy on top, in front of it an enemy on the ground.</summary>
    public static void BuildLevel1_1()
    {
        GameObject root = Level("Level1_1", Scenes.Assets.Fish, Scenes.Assets.Fish, Scenes.Assets.Beehive);
        // The posts at x 28 and 34 are 2 high with centres at y 1. The plank at y 2.26, 0.5 thick,
        // spans 2.01 to 2.51 across them, and Enemy1 at 3.02 rests just above it.
        foreach (float x in new[] { 28f, 34f })
        {
            GameObject post = Prefabs.Block("WoodPost", new Vector3(x, 1, 0), new Vector3(1, 2, 1), ObjectType.WOOD, 30, "WoodMat", 500, root);
            // Each post shows one cracked texture at damage 8 and another at 16, scoring 100 and
            // 200.
            post.GetComponent<ObImpact>()._DamageLevels = new[] { Damage(8, 100, Tex("WoodCracked1")), Damage(16, 200, Tex("WoodCracked2")) };
        }
        Prefabs.Block("WoodPlank", new Vector3(31, 2.26f, 0), new Vector3(7, 0.5f, 1), ObjectType.WOOD, 30, "WoodMat", 500, root);
        Enemy("Enemy1", new Vector3(31, 3.02f, 0), root);
        Enemy("Enemy2", new Vector3(24, 0.51f, 0), root);
        // The crate gets an ObBehaviour in addition to its ObImpact.
        Add<ObBehaviour>(Prefabs.Block("Crate", new Vector3(38, 0.51f, 0), new Vector3(1, 1, 1), ObjectType.CARDBOARD, 10, "CardboardMat", 200, root));
    }

    /// <summary>Machines: a saw feeding logs to a wood stack, a crane arm, TNT, glass, metal and cardboard.</summary>
    public static void BuildLevel1_2()
    {
        GameObject stand = Scenes.Assets.MooseStand;
        // The moose stand goes into the ammo list like an ammo prefab.
        GameObject root = Level("Level1_2", Scenes.Assets.Rabbit, Scenes.Assets.Skunk, Scenes.Assets.Squirrel, stand, Scenes.Assets.Beehive);
        GameObject metal = Prefabs.Block("MetalBox", new Vector3(26, 0.51f, 0), new Vector3(1, 1, 1), ObjectType.METAL, 40, "MetalMat", 800, root);
        ObImpact metalImpact = metal.GetComponent<ObImpact>();
        // The metal box swaps its mesh at damage 10, so it also gets a MeshFilter holding the
        // undamaged mesh.
        metalImpact._DamageIndicateItem = DamageReplaceType.MESH;
        metalImpact._DamageLevels = new[] { Damage(10, 100, mesh: new Mesh("MetalDented")) };
        Add<MeshFilter>(metal, f => f.sharedMesh = new Mesh("MetalBox"));
        GameObject glass = Prefabs.Block("Glass", new Vector3(29, 1.01f, 0), new Vector3(1, 2, 1), ObjectType.METAL_AND_GLASS, 20, "GlassMat", 300, root);
        ObImpact glassImpact = glass.GetComponent<ObImpact>();
        // The glass swaps to the GlassCracked prefab at damage 5.
        glassImpact._DamageIndicateItem = DamageReplaceType.PREFAB;
        glassImpact._DamageLevels = new[] { Damage(5, 100, prefab: Scenes.Assets.GlassCracked) };
        GameObject tnt = Prefabs.Block("TNT", new Vector3(32, 0.51f, 0), new Vector3(1, 1, 1), ObjectType.TNT, 5, "TNTMat", 300, root);
        ObImpact tntImpact = tnt.GetComponent<ObImpact>();
        // TNT has a threshold of 5 and explodes with force 10 over radius 4, using the Blast
        // particles at priority 3.
        tntImpact._isExplosive = true; tntImpact._ExplosionForce = 10; tntImpact._ExplosionRadius = 4; tntImpact._BlastParticles = Scenes.Assets.Blast; tntImpact._BlastParticlePriority = 3;
        Prefabs.Block("WoodenLogs", new Vector3(30.5f, 0.51f, 0), new Vector3(1, 1, 1), ObjectType.WOODENLOG, 5, "WoodenLogsMat", 200, root);
        GameObject cardboard = Prefabs.Block("Cardboard", new Vector3(35, 0.51f, 0), new Vector3(1, 1, 1), ObjectType.CARDBOARD, 5, "CardboardMat", 200, root);
        GameObject bonus = Obj("Bonus", new Vector3(35, 2, 0), root);
        Add<TextMesh>(bonus, t => t.text = "Bonus");
        Add<ScoreScale>(bonus, b => b.enabled = false);
        // Destroying the cardboard sends the message "Bonus" to the Bonus text object, whose
        // ScoreScale starts disabled.
        Add<ObDestroy>(cardboard, d => { d._Message = "Bonus"; d._MsgObjs = new[] { bonus }; });
        Enemy("Enemy1", new Vector3(33.5f, 0.51f, 0), root);

        GameObject arm = Obj("CraneArm", new Vector3(38, 4, 0), root);
        // The part is the arm's first child, so GetChild(0) reaches its ObImpact; its body is
        // kinematic.
        Prefabs.Block("ArmPart", new Vector3(38, 4, 0), new Vector3(3, 0.5f, 1), ObjectType.METAL, 40, "MetalMat", 400, arm).GetComponent<Rigidbody>().isKinematic = true;
        arm.transform.GetChild(0).GetComponent<ObImpact>()._DamageLevels = new[] { Damage(10, 100) };
        Add<CraneArm>(arm);

        GameObject path = Obj("LogPath", Vector3.zero, root);
        // Logs follow the path down from y 6 to y 0.9, just above the stack's 1-high box centred
        // at y 0.5. The stack grows by 0.5 per step up to a height of 3.
        Obj("P0", new Vector3(44, 6, 0), path);
        Obj("P1", new Vector3(44, 0.9f, 0), path);
        GameObject stack = Obj("WoodStack", new Vector3(44, 0.5f, 0), root);
        Body(stack, true);
        Box(stack, new Vector3(2, 1, 1));
        Add<ObWoodStack>(stack, s => { s._DeltaHeight = 0.5f; s._MaxHeight = 3; });
        Add<ObSaw>(Obj("Saw", new Vector3(44, 7, 0), root), s => { s._Interval = 3; s._WoodLog = Scenes.Assets.WoodLog; s._Stack = stack; s._LogSpline = path.transform; s._Speed = 2; });
    }

    public static void BuildLevel2_1()
    {
        GameObject root = Level("Level2_1", Scenes.Assets.Fish, Scenes.Assets.Moose);
        Prefabs.Block("WoodPost", new Vector3(30, 1, 0), new Vector3(1, 2, 1), ObjectType.WOOD, 30, "WoodMat", 500, root);
        Enemy("Enemy1", new Vector3(27, 0.51f, 0), root);
    }

    public static void BuildIntro()
    {
        GameObject stuff = Obj("IntroSceneStuff", Vector3.zero);
        Look(stuff, "IntroMat");
        GameObject clip = Obj("IntroClip", Vector3.zero, stuff);
        Animation anim = Anim(clip, "Intro", 5f, WrapMode.Once);
        // The intro animation is also made the default clip.
        anim.clip = anim.clips[0];
        Add<IntroClipManager>(clip, m => m._IntroAnimName = "Intro");
    }
}

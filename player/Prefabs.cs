// The prefabs that Unity would read from its asset files, built in code: the launcher, the ammo, the
// ammo stand, score popup, trail dots, ghost tail, particles and the UI prefabs.
using System.Collections.Generic;
using UnityEngine;
using static Build;

/// <summary>
/// Builds every prefab in code in its constructor and keeps each one in a public field, which
/// scenes and levels read through Scenes.Assets. Each builder is handed to Engine.BuildAsset
/// through Asset. Builders read other fields such as Smoke, SmallRabbit, FlySquirrel or Moose, so
/// the constructor assigns those fields before the Asset calls whose builders use them. All ammo
/// shares one body, animation, mesh, trail and particle setup through Ammo. Destructible blocks
/// come from Block, which Levels also calls.
/// </summary>
public class Prefabs
{
    public GameObject Launcher, TrailDot, PowerTrailDot, GhostTail, ScorePopup, Smoke, Feathers, Blast, Stink, SpeedTrail, Splinters;
    public GameObject Fish, Beehive, Rabbit, SmallRabbit, Skunk, Squirrel, FlySquirrel, Moose, MooseStand;
    public GameObject MenuFish, MenuRabbit, WoodLog, GlassCracked;
    public GameObject GenericDB, Credits, Loading, LoadScreen;

    public Prefabs()
    {
        // The particle prefabs come first because the ammo, blast and wood log builders below
        // refer to them.
        TrailDot = Asset(() => Obj("PfTrailDot", Vector3.zero));
        PowerTrailDot = Asset(() => Obj("PfPowerTrailDot", Vector3.zero));
        Smoke = Asset(() => Particle("PfSmoke"));
        Feathers = Asset(() => Particle("PfFeathers"));
        Blast = Asset(() => Particle("PfBlast"));
        Stink = Asset(() => Particle("PfStink"));
        SpeedTrail = Asset(() => Particle("PfSpeedTrail"));
        Splinters = Asset(() => Particle("PfSplinters"));
        Launcher = Asset(MakeLauncher);
        // The ghost tail repeats the launcher's two tail joints and the offset of Tail02_J, but
        // Tail01_J sits at the origin instead of -0.25 on x.
        GhostTail = Asset(() =>
        {
            GameObject root = Obj("PfGhostTail", Vector3.zero);
            GameObject tail1 = Obj("Tail01_J", Vector3.zero, root);
            Obj("Tail02_J", new Vector3(-0.5f, -0.25f, 0), tail1);
            return root;
        });
        ScorePopup = Asset(() =>
        {
            GameObject root = Obj("PfScore", Vector3.zero);
            Add<ObParticleText>(root);
            Add<ScoreScale>(root);
            Add<TextMesh>(Obj("Text", Vector3.zero, root));
            return root;
        });
        // SmallRabbit is built before Rabbit, whose builder stores it. It has half the default
        // mass.
        SmallRabbit = Asset(() =>
        {
            GameObject go = Obj("PfSmallRabbit", Vector3.zero);
            Body(go, false, 0.5f);
            Box(go, new Vector3(0.4f, 0.4f, 0.4f));
            Anim(go, "Fly", 0.5f, WrapMode.Loop);
            Add<SmallRabbitAmmo>(go, s => { s._ExplodeParticle = Smoke; s._ExplodeParticlePriority = 1; });
            return go;
        });
        Fish = Asset(() => Ammo<BeaverAmmunition>("PfFish", AmmoType.FISH, null));
        Beehive = Asset(() => Ammo<BeeHiveAmmo>("PfBeehive", AmmoType.BEEHIVE, b =>
        {
            b._ExplosionForce = 20; b._ExplosionRadius = 4; b._BlastParticles = Blast; b._BlastParticlePriority = 3;
        }));
        Rabbit = Asset(() => Ammo<RabbitAmmo>("PfRabbit", AmmoType.RABBIT, r => { r._SmallRabbit = SmallRabbit; r._RabbitVelocityForLaunch = 8; r._SmallRabbitFirePos = new Vector3(0, -0.8f, 0); }));
        Skunk = Asset(() => Ammo<SkunkAmmo>("PfSkunk", AmmoType.SKUNK, s => { s._ReleaseParticles = Stink; s._ReleaseParticlePriority = 2; }));
        FlySquirrel = Asset(() =>
        {
            GameObject go = Ammo<SquirrelAmmo>("PfFlySquirrel", AmmoType.SQUIREL, s => { s._ReleaseParticles = SpeedTrail; s._ForceOnUp = 20; s._ForceOnDown = 16; });
            // Ammo makes every body kinematic; only the flying squirrel is switched back to
            // dynamic afterwards.
            go.rigidbody.isKinematic = false;
            return go;
        });
        Squirrel = Asset(() => Ammo<SquirrelAmmo>("PfSquirrel", AmmoType.SQUIREL, s =>
        {
            // The squirrel holds FlySquirrel, which is assigned just above. Both use up and down
            // forces of 20 and 16.
            s._FlySquirrelObj = FlySquirrel; s._ReleaseParticles = SpeedTrail; s._ForceOnUp = 20; s._ForceOnDown = 16;
        }));
        // Mass 2, twice the default.
        Moose = Asset(() => Ammo<BeaverAmmunition>("PfMoose", AmmoType.MOOSE, null, 2f));
        MooseStand = Asset(() =>
        {
            GameObject go = Obj("PfMooseStand", Vector3.zero);
            Anim(go, "Idle", 1f, WrapMode.Loop, "Pick", 0.3f, WrapMode.Once);
            Add<AmmoSwapPath>(go);
            // The stand's replacement ammo is Moose, so Moose has to be assigned first.
            Add<AmmoStand>(go, s => s._ReplacingAmmo = Moose);
            return go;
        });
        MenuFish = Asset(() => MenuAmmo("PfMenuFish"));
        MenuRabbit = Asset(() => MenuAmmo("PfMenuRabbit"));
        WoodLog = Asset(() =>
        {
            GameObject go = Obj("PfWoodLog", Vector3.zero);
            // Logs are dynamic but ignore gravity.
            Body(go, false).useGravity = false;
            Box(go, new Vector3(1.2f, 0.4f, 0.4f));
            Add<ObWoodLog>(go, l => { l._DestroyParticles = Splinters; l._DestroyParticlePriority = 1; });
            return go;
        });
        GlassCracked = Asset(() =>
        {
            // Same size, type, threshold, material and score as the Glass block in Level1_2, but
            // with no parent.
            GameObject go = Block("PfGlassCracked", Vector3.zero, new Vector3(1, 2, 1), ObjectType.METAL_AND_GLASS, 20, "GlassMat", 300);
            return go;
        });
        GenericDB = Asset(() =>
        {
            GameObject go = Obj("PfUiGenericDB", Vector3.zero);
            // Every item except the background gets priority 1. OK and Close start hidden; Yes and
            // No show.
            Add<UiGenericDB>(go, db => db._Items = new[]
            {
                Texture("BkgDB", 230, 170, 500, 300),
                Text("TxtMessage", 260, 200, 440, 120).Priority(1),
                Button("YesBtn", 280, 360, 120, 80).Priority(1),
                Button("NoBtn", 560, 360, 120, 80).Priority(1),
                Button("OKBtn", 420, 360, 120, 80, false).Priority(1),
                Button("CloseBtn", 660, 180, 60, 60, false).Priority(1),
            });
            return go;
        });
        Credits = Asset(() =>
        {
            GameObject go = Obj("PfCredits", Vector3.zero);
            Add<UiCredits>(go, c => c._Items = new[] { Texture("BkgCredits", 0, 0, 960, 640) });
            GameObject scroll = Obj("CreditsScroll", Vector3.zero, go);
            Add<UiCreditsScroll>(scroll, s =>
            {
                // Each of the three text skins is a label skin whose normal background is a cached
                // texture named after the skin.
                s._PlainTextSkin = new GUISkin { name = "PlainText", label = { normal = { background = Tex("PlainText") } } };
                s._BoldTextSkin = new GUISkin { name = "BoldText", label = { normal = { background = Tex("BoldText") } } };
                s._BoldUnderlineTextSkin = new GUISkin { name = "BoldUnderlineText", label = { normal = { background = Tex("BoldUnderlineText") } } };
                s._ScrollRate = 30f;
            });
            return go;
        });
        Loading = Asset(() => LoadingScreen("PfLoading", "LoadingGears"));
        LoadScreen = Asset(() => LoadingScreen("PfLoadScreen", "LoadScreen"));
    }

    static GameObject Asset(System.Func<GameObject> build) { return Engine.BuildAsset(build); }

    /// <summary>A one-shot particle effect that removes itself once its particles are gone.</summary>
    static GameObject Particle(string name)
    {
        GameObject go = Obj(name, Vector3.zero);
        Add<ParticleEmitter>(go, e => e.maxEnergy = 2f);
        Add<ParticleAnimator>(go, a => a.autodestruct = true);
        return go;
    }

    static GameObject LoadingScreen(string name, string texture)
    {
        GameObject go = Obj(name, Vector3.zero);
        // Both loading screens use one 80 by 80 texture at (440, 280), whose centre (480, 320) is
        // the middle of the 960 by 640 credits background.
        Add<UiABLoading>(go, l => l._Items = new[] { Texture(texture, 440, 280, 80, 80) });
        return go;
    }

    static GameObject MakeLauncher()
    {
        // The Root_J/Tail01_J/Tail02_J chain under PfBeaver matches the _BeaverTail02Root path set
        // in Scenes. PfZeroPowerLocation sits a quarter unit above the root.
        GameObject root = Obj("PfLauncher", Vector3.zero);
        GameObject beaver = Obj("PfBeaver", Vector3.zero, root);
        Anim(beaver, "Idle", 2f, WrapMode.Loop, "Victory", 1.5f, WrapMode.Loop);
        GameObject rootJ = Obj("Root_J", Vector3.zero, beaver);
        GameObject tail1 = Obj("Tail01_J", new Vector3(-0.25f, 0, 0), rootJ);
        Obj("Tail02_J", new Vector3(-0.5f, -0.25f, 0), tail1);
        Obj("PfZeroPowerLocation", new Vector3(0, 0.25f, 0), root);
        return root;
    }

    static GameObject MenuAmmo(string name)
    {
        GameObject go = Obj(name, Vector3.zero);
        Look(go, name + "Mat");
        Add<AmmoSplineManager>(go);
        return go;
    }

    /// <summary>
    /// This is an instance method because its initializer reads the instance fields Smoke and
    /// Feathers.
    /// </summary>
    GameObject Ammo<T>(string name, AmmoType type, System.Action<T> init, float mass = 1f) where T : BeaverAmmunition
    {
        GameObject go = Obj(name, Vector3.zero);
        Body(go, true, mass);
        // Four clips: Idle and Fly loop, while Pick and Load play once.
        Anim(go, "Idle", 1f, WrapMode.Loop, "Pick", 0.3f, WrapMode.Once, "Load", 0.3f, WrapMode.Once, "Fly", 0.5f, WrapMode.Loop);
        Obj("Root_J", Vector3.zero, go);
        GameObject mesh = Obj("Mesh", Vector3.zero, go);
        Look(mesh, name + "Mat");
        // The 0.8-sided box collider goes on the Mesh child, not on the ammo root.
        Box(mesh, new Vector3(0.8f, 0.8f, 0.8f));
        // The trail renderer starts disabled.
        Add<TrailRenderer>(Obj("Trail", Vector3.zero, go), t => t.enabled = false);
        Add<T>(go, a =>
        {
            a._AmmoType = type;
            a._DestroyParticle = Smoke; a._DestroyParticlePriority = 1;
            a._ImpactParticles = Feathers; a._ImpactParticlePriority = 2;
            // The type-specific initializer runs after the shared settings, so it can override any
            // of them.
            if (init != null) { init(a); }
        });
        return go;
    }

    /// <summary>A destructible block: a body on the XY plane with its collider, look and ObImpact.</summary>
    public static GameObject Block(string name, Vector3 pos, Vector3 size, ObjectType type, float threshold, string material, int score, GameObject parent = null)
    {
        // A dynamic body with a collider, a renderer and an ObImpact. Its damage levels start
        // empty, and callers replace the array to add some.
        GameObject go = Obj(name, pos, parent);
        Body(go, false);
        Box(go, size);
        Look(go, material);
        Add<ObImpact>(go, i =>
        {
            i._DestructableType = type; i._MaxThresholdDamage = threshold; i._MaterialName = material; i._DestroyScore = score;
            i._DamageLevels = new DamageIndicate[0];
        });
        return go;
    }
}

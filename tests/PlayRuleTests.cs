/*
 * Checks game rules inside a running level, mostly by calling the components directly: ObImpact
 * damage steps and scoring, ExplosionManager falloff, ammo removal, BeaversSoundManager clip
 * choice and throttling, CameraMovement speed and zoom, and the PrParticleManager cap. Every test
 * opens a game first so that the pInstance singletons exist, then asserts on their state or on the
 * printed [audio] lines.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules of damage, explosions, the ammo's end, the tail's sounds, the camera and the sounds.</summary>
public class PlayRuleTests
{
    /// <summary>
    /// Throws if no object has the name, so it is called only for objects the open level holds.
    /// </summary>
    static ObImpact Impact(string name) { return GameObject.Find(name).GetComponent<ObImpact>(); }

    /// <summary>
    /// Damage 8 crosses no level and scores nothing. A further 12, for 20 in total, reaches the
    /// second crack texture and a score of 300. Another 10, for 30, starts destruction at 800.
    /// Damage to an object that is already being destroyed adds nothing.
    /// </summary>
    [Fact]
    public void DamagePassesEveryLevelItCrossesChangesTextureMeshOrPrefabAndDestroysAtTheThreshold()
    {
        using (var game = new Game())
        {
            PreviewLabs.PlayerPrefs.SetString("Chapter1", "0,0");
            game.OpenLevel(1, 1);
            ObImpact post = Impact("WoodPost");
            post.ReduceLife(8);
            Assert.Equal(0, BeaversManager.pInstance.pScore);
            post.ReduceLife(12);
            Assert.Equal(300, BeaversManager.pInstance.pScore);
            Assert.Equal("WoodCracked2", post.GetComponent<Renderer>().materials[0].GetTexture("_MainTex").name);
            post.ReduceLife(10);
            Assert.True(post.pIsDestroying);
            Assert.Equal(800, BeaversManager.pInstance.pScore);
            post.ReduceLife(50);
            Assert.Equal(800, BeaversManager.pInstance.pScore);

            // The pause-menu taps lead to level 2, which the next assert checks, and its help is
            // closed. The metal box takes 11 as a strength loss but not 40, and after 12 damage
            // has dented it, not even 1.
            game.Run("tap 60 60", "frames 3", "tap 605 395", "frames 5", "tap 340 400", "frames 5", "tap 735 125", "frames 5");
            Assert.Equal(2, BeaversManager.pInstance.pLevelNumber);
            ObImpact metal = Impact("MetalBox");
            Assert.True(metal.IsStrengthReduce(11));
            Assert.False(metal.IsStrengthReduce(40));
            metal.ReduceLife(12);
            Assert.Equal("MetalDented", metal.GetComponent<MeshFilter>().sharedMesh.name);
            Assert.False(metal.IsStrengthReduce(1));
            ObImpact glass = Impact("Glass");
            glass.ReduceLife(6);
            // Glass hit by 6 is replaced on the next frame by a cracked clone that carries the
            // same 6 damage.
            game.Run("frames 1");
            Assert.Null(GameObject.Find("Glass"));
            Assert.Equal(6f, GameObject.Find("PfGlassCracked(Clone)").GetComponent<ObImpact>().pCurrentDamage);
        }
    }

    /// <summary>
    /// The post inside the blast gets 32 damage and a push straight along x. The crate outside it
    /// gets no damage and no velocity.
    /// </summary>
    [Fact]
    public void ExplosionForceAndDamageFallOffLinearlyToTheRadius()
    {
        using (var game = new Game())
        {
            game.OpenLevel(1, 1);
            ObImpact post = Impact("WoodPost");
            ObImpact crate = Impact("Crate");
            ExplosionManager.pInstance.ExplodeObject(100, new Vector3(24, 1, 0), 10, 10, 50);
            Assert.Equal(32f, post.pCurrentDamage, 3);
            Assert.Equal(new Vector3(60, 0, 0), post.rigidbody.velocity);
            Assert.Equal(0f, crate.pCurrentDamage);
            Assert.Equal(Vector3.zero, crate.rigidbody.velocity);
        }
    }

    [Fact]
    public void ALandedAmmoIsDestroyedOnceIdleAndAMovingOneAfterTheForceTime()
    {
        using (var game = new Game())
        {
            game.OpenLevel(1, 1);
            GameObject fish = BeaversManager.pInstance.pAmmoOnTail;
            game.Run("drag 380 345 360 345 5", "frames 35");
            // The checks use == null rather than Assert.Null because Unity's overloaded == is what
            // reports a destroyed object as null.
            Assert.True(fish != null);
            Assert.Equal(Vector3.zero, fish.rigidbody.velocity);
            // The fish has come to rest at 35 frames and is removed within 20 more, which leaves 2
            // ammo.
            game.Run("frames 20");
            Assert.True(fish == null);
            Assert.Equal(2, BeaversManager.pInstance.pAmmosCount);

            // With the idle velocity set to -1 and the force time to 2, the ammo still exists 60
            // frames after its drag and is gone 30 frames later.
            game.Run("frames 60");
            BeaverAmmunition next = BeaversManager.pInstance.pAmmoOnTail.GetComponent<BeaverAmmunition>();
            next._AmmoIdleVelocity = -1;
            next._ForceDestroyTime = 2;
            game.Run("drag 380 345 360 345 5", "frames 60");
            Assert.True(next != null);
            game.Run("frames 30");
            Assert.True(next == null);
        }
    }

    /// <summary>
    /// Tension 0.5 plays LaunchWeak and 0.51 plays LaunchStrong. Five calls are expected to print
    /// four lines, so one StretchTail call prints nothing. Carriage returns are removed before the
    /// compare.
    /// </summary>
    [Fact]
    public void TheTailSoundsFollowItsDirectionAndTheLaunchSoundItsTension()
    {
        using (var game = new Game())
        {
            BeaversSoundManager sound = BeaversSoundManager.pInstance;
            int start = game.Output.GetStringBuilder().Length;
            sound.PlayTailTension(0.5f);
            sound.PlayTailTension(0.51f);
            SnChannel.StopPool("GameSFX_Pool");
            sound.StretchTail(new Vector3(1, 0, 0), Vector3.zero);
            sound.StretchTail(new Vector3(1.05f, 0, 0), Vector3.zero + new Vector3(1, 0, 0));
            sound.StretchTail(Vector3.zero, new Vector3(1, 0, 0));
            string printed = game.Output.ToString().Substring(start);
            Assert.Equal("[audio] play LaunchWeak\n[audio] play LaunchStrong\n[audio] play TailOut\n[audio] play TailIn\n", printed.Replace("\r", ""));
        }
    }

    [Fact]
    public void TheCameraKeepsAMinimumSpeedAndStartsAtItsInitialZoomPercentage()
    {
        using (var game = new Game())
        {
            game.OpenLevel(1, 1);
            CameraMovement cam = CameraMovement.pInstance;
            // From x 29.95, one frame of focusing on the structure must move the camera by 0.1/30,
            // so it keeps moving even when near its target.
            cam.SetCameraPosition(new Vector3(29.95f, 5, -43));
            cam.SetCamFocusToStructure();
            game.Run("frames 1");
            Assert.Equal(29.95f + 0.1f / 30, Camera.main.transform.position.x, 4);

            // InitCamPos with 50 must place the camera at half the distance from the focus
            // (30,5,-43) to (17,12,-100), measured from the latter.
            cam.SetCamFocusPos(new Vector3(5, 5, -43), Vector3.zero, new Vector3(30, 5, -43), Vector3.zero, new Vector3(17, 12, -100), 50);
            cam.InitCamPos();
            float standard = Vector3.Distance(new Vector3(30, 5, -43), new Vector3(17, 12, -100));
            Assert.Equal(standard / 2, Vector3.Distance(Camera.main.transform.position, new Vector3(17, 12, -100)), 1);
        }
    }

    /// <summary>
    /// The break-sound pool is stopped after each play so that every play prints. The six plays
    /// start WoodBreak1 then WoodBreak2, and the two plays in each pair differ.
    /// </summary>
    [Fact]
    public void BreakSoundsCycleThroughTheirClipsBeforeAnyRepeatsAndTiltsAreThrottled()
    {
        using (var game = new Game())
        {
            BeaversSoundManager sound = BeaversSoundManager.pInstance;
            int start = game.Output.GetStringBuilder().Length;
            for (int i = 0; i < 6; i++)
            {
                sound.PlayDestructableSnd(ObjectType.WOOD, DestructableState.Break);
                SnChannel.StopPool("BreakableSFX_Pool");
            }
            // The second Tilt right after the first prints nothing, which makes 7 lines. After 20
            // frames, a Tilt prints again.
            sound.PlayDestructableSnd(ObjectType.WOOD, DestructableState.Tilt);
            sound.PlayDestructableSnd(ObjectType.WOOD, DestructableState.Tilt);
            string[] played = game.Output.ToString().Substring(start).Replace("\r", "").TrimEnd('\n').Split('\n');
            Assert.Equal(new[] { "[audio] play WoodBreak1", "[audio] play WoodBreak2" }, new[] { played[0], played[1] });
            for (int pair = 0; pair < 3; pair++) { Assert.NotEqual(played[2 * pair], played[2 * pair + 1]); }
            Assert.Equal("[audio] play WoodTilt", played[6]);
            Assert.Equal(7, played.Length);
            game.Run("frames 20");
            sound.PlayDestructableSnd(ObjectType.WOOD, DestructableState.Tilt);
            Assert.EndsWith("[audio] play WoodTilt\n", game.Output.ToString().Replace("\r", ""));
        }
    }

    /// <summary>
    /// With the cap at 2, a third priority-3 smoke returns null. A priority-4 smoke is made, and
    /// one frame later the second priority-3 smoke is gone while the first remains.
    /// </summary>
    [Fact]
    public void AParticleOfEqualPriorityQueuesBehindAndIsNotMadeWhenThatIsPastTheCap()
    {
        using (var game = new Game())
        {
            PrParticleManager particles = PrParticleManager.pInstance;
            particles._MaxParticles = 2;
            GameObject first = particles.CreateParticle(Scenes.Assets.Smoke, 3, Vector3.zero);
            GameObject second = particles.CreateParticle(Scenes.Assets.Smoke, 3, Vector3.zero);
            Assert.Null(particles.CreateParticle(Scenes.Assets.Smoke, 3, Vector3.zero));
            Assert.NotNull(particles.CreateParticle(Scenes.Assets.Smoke, 4, Vector3.zero));
            game.Run("frames 1");
            Assert.True(first != null && second == null);
        }
    }
}

/*
 * Plays levels through taps and drags, then checks the ammo, the BeaversManager singleton, the
 * camera and the printed lines. PlayTests covers launching ammo and swapping it onto the tail.
 * FlightTests covers ammo abilities in flight and what hits do to enemies, blocks, TNT and the
 * wood stack. Most shots repeat WinLevel1_1's first drag, 380 345 to 321 404 in 10 steps, so they
 * reach known targets. Loops run single frames until a condition holds, up to a cap.
 */
using UnityEngine;
using Xunit;

/// <summary>Play, each part through the start program's scenes and frame loop.</summary>
public class PlayTests
{
    /// <summary>
    /// The fish waits on the tail at (2, 4.25, 0). A 5-pixel drag leaves it kinematic with all 3
    /// ammo, so the fish is not launched.
    /// </summary>
    [Fact]
    public void ALaunchedFishLeavesTheTailWithThePullsSpeedAndAShortPullCancels()
    {
        using (var game = new Game())
        {
            game.OpenLevel(1, 1);
            GameObject fish = BeaversManager.pInstance.pAmmoOnTail;
            Assert.Equal(new Vector3(2, 4.25f, 0), fish.transform.position);
            game.Run("drag 380 345 385 345 5", "frames 5");
            Assert.True(fish.rigidbody.isKinematic);
            Assert.Equal(3, BeaversManager.pInstance.pAmmosCount);
            // A touch that begins and is then cancelled is fed straight to Input, one Engine.Frame
            // each. It must raise no exception and leave nothing dragged; the touches are cleared
            // after so the next commands start clean.
            Input.SetTouches(new[] { new Touch { position = new Vector2(380, 295), phase = TouchPhase.Began } });
            Engine.Frame();
            Input.SetTouches(new[] { new Touch { position = new Vector2(385, 295), phase = TouchPhase.Canceled } });
            Engine.Frame();
            Input.SetTouches(new Touch[0]);
            game.Run("frames 5");
            Assert.Empty(Engine.Exceptions);
            Assert.False(BeaversManager.pInstance.pIsAmmunitionDragged);

            // The launch speed must be within 1 of six times the pull distance from
            // pZeroPowerPosition, and the pull must be between 2.3 and 3.
            string printed = game.Printed("drag 380 345 321 404 10");
            Assert.Contains("[audio] play FishLaunch", printed);
            Assert.False(fish.rigidbody.isKinematic);
            float pull = Vector3.Distance(BeaversManager.pInstance.pZeroPowerPosition, fish.transform.position);
            Assert.InRange(fish.rigidbody.velocity.magnitude, pull * 6 - 1, pull * 6 + 1);
            Assert.InRange(pull, 2.3f, 3f);
            // Forty frames later the trajectory has more than three children, the ghost tail is
            // active, and the camera has followed past x 8.
            game.Run("frames 40");
            Assert.True(BeaversManager.pInstance.pTrajectoryObj.transform.childCount > 3);
            Assert.True(GameObject.Find("PfGhostTail(Clone)").active);
            Assert.True(Camera.main.transform.position.x > 8);
        }
    }

    [Fact]
    public void TappingAnIdleAmmoOrAStandSwapsItOntoTheTail()
    {
        using (var game = new Game())
        {
            game.OpenLevel(1, 1);
            GameObject first = BeaversManager.pInstance.pAmmoOnTail;
            GameObject beehive = GameObject.Find("PfBeehive(Clone)");
            Vector3 idle = beehive.transform.position;
            // Game.At turns the beehive's world position into the input script's pixel. At 17
            // frames the beehive must be more than 0.5 above the straight line from its start to
            // the tail point (2, 4.25), so it arcs.
            game.Run("tap " + Game.At(idle), "frames 17");
            Vector3 mid = beehive.transform.position;
            Assert.True(mid.y > idle.y + (4.25f - idle.y) * (mid.x - idle.x) / (2 - idle.x) + 0.5f);
            // By 47 frames the beehive sits on the tail and the first fish has moved to (-1, 0.5,
            // 0).
            game.Run("frames 30");
            Assert.Equal(beehive, BeaversManager.pInstance.pAmmoOnTail);
            Assert.Equal(new Vector3(2, 4.25f, 0), beehive.transform.position);
            Assert.Equal(new Vector3(-1, 0.5f, 0), first.transform.position);

            // Saving "0,0" and restarting opens level 2. Tapping its moose stand hides the stand
            // and puts the moose on the tail.
            PreviewLabs.PlayerPrefs.SetString("Chapter1", "0,0");
            PreviewLabs.PlayerPrefs.Flush();
            game.Start();
            game.OpenLevel(1, 2);
            GameObject stand = GameObject.Find("PfMooseStand(Clone)");
            game.Run("tap " + Game.At(stand.transform.position), "frames 50");
            Assert.False(stand.active);
            Assert.Equal(new Vector3(2, 4.25f, 0), GameObject.Find("PfMoose(Clone)").transform.position);
        }
    }
}

/// <summary>
/// Ammo abilities in flight and the damage done by hits, each test opening a level through Game.
/// </summary>
public class FlightTests
{
    /// <summary>
    /// GetComponentsInChildren includes the Ammos transform itself, so the root is counted too if
    /// its name matches.
    /// </summary>
    static int Count(string name)
    {
        int n = 0;
        foreach (Transform t in GameObject.Find("Ammos").GetComponentsInChildren<Transform>()) { if (t.gameObject.name == name) { n++; } }
        return n;
    }

    /// <summary>
    /// The beehive is swapped onto the tail and launched, then followed until x 22.5 or 200 frames.
    /// The setup is checked first: Enemy2 within 4 of the blast point and WoodPost beyond 4. A tap
    /// in flight then destroys Enemy2 and the beehive and leaves the post undamaged.
    /// </summary>
    [Fact]
    public void ABeehiveTappedInFlightDamagesWhatIsInItsRadiusAndNotBeyond()
    {
        using (var game = new Game())
        {
            game.OpenLevel(1, 1);
            GameObject beehive = GameObject.Find("PfBeehive(Clone)");
            game.Run("tap " + Game.At(beehive.transform.position), "frames 60", "drag 380 345 321 404 10");
            for (int i = 0; i < 200 && beehive.transform.position.x < 22.5f; i++) { game.Run("frames 1"); }
            Vector3 blast = beehive.transform.position;
            ObImpact post = GameObject.Find("WoodPost").GetComponent<ObImpact>();
            Assert.True(Vector3.Distance(blast, GameObject.Find("Enemy2").transform.position) < 4);
            Assert.True(Vector3.Distance(blast, post.transform.position) > 4);
            Assert.Contains("[audio] play BeehiveBlast", game.Printed("tap 700 300", "frames 2"));
            Assert.Null(GameObject.Find("Enemy2"));
            Assert.Equal(0f, post.pCurrentDamage);
            Assert.True(beehive == null);
        }
    }

    [Fact]
    public void TheRabbitDropsSmallRabbitsTheSkunkPushesTowardTheTapTheSquirrelSpeedsUp()
    {
        using (var game = new Game())
        {
            PreviewLabs.PlayerPrefs.SetString("Chapter1", "0,0");
            game.Start();
            game.OpenLevel(1, 2);
            // Two taps in flight on the first level 2 ammo leave two small rabbits under Ammos.
            game.Run("drag 380 345 321 404 10", "frames 20", "tap 700 300", "frames 8", "tap 700 300", "frames 2");
            Assert.Equal(2, Count("PfSmallRabbit(Clone)"));
            game.Run("frames 300");

            GameObject skunk = BeaversManager.pInstance.pAmmoOnTail;
            Assert.Equal(AmmoType.SKUNK, skunk.GetComponent<BeaverAmmunition>()._AmmoType);
            // The skunk's tap at (800, 200) is turned into world space at y 440, because the input
            // script counts pixels from the top. Its velocity must point within 15 degrees of that
            // point.
            game.Run("drag 380 345 321 404 10", "frames 20", "tap 800 200", "frames 10");
            Vector3 target = CameraMovement.pInstance.GetScreenToWorldPos(new Vector3(800, 440, 0));
            Assert.True(Vector3.Angle(skunk.rigidbody.velocity, target - skunk.transform.position) < 15);
            game.Run("frames 300");

            // A tap on the flying squirrel plays its sound and raises its speed by more than 5.
            game.Run("drag 380 345 321 404 10", "frames 20");
            GameObject flying = GameObject.Find("PfFlySquirrel(Clone)");
            float speed = flying.rigidbody.velocity.magnitude;
            Assert.Contains("[audio] play SquirrelSpeed", game.Printed("tap 800 200"));
            Assert.True(flying.rigidbody.velocity.magnitude > speed + 5);
        }
    }

    /// <summary>
    /// Level 1 starts with two enemies. The standard shot destroys Enemy2 within 200 frames,
    /// scoring 5000 with a 5000 popup, smoke and the EnemyDie sound.
    /// </summary>
    [Fact]
    public void AHitDestroysAnEnemyWithScorePopupParticlesAndSoundsAndCracksABlock()
    {
        using (var game = new Game())
        {
            game.OpenLevel(1, 1);
            Assert.Equal(2, BeaversManager.pInstance.pEnemyCount);
            game.Run("drag 380 345 321 404 10");
            for (int i = 0; i < 200 && GameObject.Find("Enemy2") != null; i++) { game.Run("frames 1"); }
            Assert.Equal(1, BeaversManager.pInstance.pEnemyCount);
            Assert.Equal(5000, BeaversManager.pInstance.pScore);
            Assert.Equal("5000", GameObject.Find("PfScore(Clone)").GetComponentInChildren<TextMesh>().text);
            Assert.NotNull(GameObject.Find("PfSmoke(Clone)"));
            Assert.Contains("[audio] play EnemyDie", game.Output.ToString());

            // The second shot puts 8.01 to 29 damage on the post. Above 16 it has crossed two
            // levels, giving WoodCracked2 and 300 points (5300); otherwise it has crossed one,
            // giving WoodCracked1 and 100 points (5100).
            game.Run("frames 260", "drag 380 345 316 407 10", "frames 120");
            ObImpact post = GameObject.Find("WoodPost").GetComponent<ObImpact>();
            bool twoLevels = post.pCurrentDamage > 16;
            Assert.InRange(post.pCurrentDamage, 8.01f, 29f);
            Assert.Equal(twoLevels ? "WoodCracked2" : "WoodCracked1", post.GetComponent<Renderer>().materials[0].GetTexture("_MainTex").name);
            Assert.Equal(twoLevels ? 5300 : 5100, BeaversManager.pInstance.pScore);
        }
    }

    /// <summary>
    /// On level 2 the shot sets off the TNT, and frames run singly until its sound prints. The
    /// blast then clears everything near it: TNT, Enemy1, Cardboard, Bonus and the glass, which is
    /// replaced by its cracked clone. The metal box is left untouched, the enemies are cleared, and
    /// the wood stack ends higher.
    /// </summary>
    [Fact]
    public void TNTBlowsUpWhatIsNearTheSawsLogsRaiseTheStackAndTheCraneArmSounds()
    {
        using (var game = new Game())
        {
            PreviewLabs.PlayerPrefs.SetString("Chapter1", "0,0");
            game.Start();
            game.OpenLevel(1, 2);
            Transform stack = GameObject.Find("WoodStack").transform;
            Assert.False(GameObject.Find("Bonus").GetComponent<ScoreScale>().enabled);
            float stackY = stack.position.y;
            string printed = game.Printed("drag 380 345 299 404 10");
            for (int i = 0; i < 150 && !printed.Contains("[audio] play TNTExplosion"); i++) { printed += game.Printed("frames 1"); }
            Assert.NotNull(GameObject.Find("PfBlast(Clone)"));
            printed += game.Printed("frames 150");
            Assert.Null(GameObject.Find("TNT"));
            Assert.Null(GameObject.Find("Enemy1"));
            Assert.Null(GameObject.Find("Cardboard"));
            Assert.Null(GameObject.Find("Bonus"));
            Assert.NotNull(GameObject.Find("PfGlassCracked(Clone)"));
            Assert.Equal(0f, GameObject.Find("MetalBox").GetComponent<ObImpact>().pCurrentDamage);
            Assert.True(BeaversManager.pInstance.pIsEnemiesCleared);
            Assert.True(stack.position.y > stackY);
            // Direct damage of 15 to the crane arm must print the metal strength-reduce sound.
            ObImpact arm = GameObject.Find("ArmPart").GetComponent<ObImpact>();
            int before = game.Output.ToString().Length;
            arm.ReduceLife(15);
            Assert.Contains("[audio] play MetalStrengthReduce", game.Output.ToString().Substring(before));
        }
    }
}

/*
 * Tests scene behaviour by sending the Game fixture scripted commands (scroll, pinch, drag, tap,
 * frames, frametime). It then checks the camera, the audio pools, the particle manager, the level
 * scenery and the delayed text renderer. Objects are found by name after the frames run, and in
 * several tests a drag from 380 345 is followed by ammo in flight.
 */
using UnityEngine;
using Xunit;

/// <summary>The camera, sound, particles, the level's moving life and text to texture.</summary>
public class WorldTests
{
    /// <summary>
    /// The position is read again on each access, so every assertion sees where the camera is now.
    /// </summary>
    static Vector3 CameraPos { get { return Camera.main.transform.position; } }

    [Fact]
    public void TheWheelAndAPinchZoomADragPansAFlickReturnsAndTheFocusComesBackAfterAShot()
    {
        using (var game = new Game())
        {
            // The level opens with the camera at (5, 5, -43). A negative scroll pulls it back past
            // z -45, and the pinch is expected to bring it exactly back to the start.
            game.OpenLevel(1, 1);
            Assert.Equal(new Vector3(5, 5, -43), CameraPos);
            game.Run("scroll -0.2", "frames 1");
            Assert.True(CameraPos.z < -45);
            game.Run("pinch 400 300 600 300 100 10", "frames 1");
            Assert.Equal(new Vector3(5, 5, -43), CameraPos);
            // Dragging from x 800 to 400 pans the camera 25 units to x 30. The quick reverse drag
            // over 3 steps brings it back to 5.
            game.Run("drag 800 300 400 300 20", "frames 2");
            Assert.Equal(new Vector3(30, 5, -43), CameraPos);
            game.Run("drag 400 300 800 300 3", "frames 2");
            Assert.Equal(new Vector3(5, 5, -43), CameraPos);
            // After this shot the camera follows past x 15 within 60 frames, and after 240 more it
            // is back at the start.
            game.Run("drag 380 345 321 404 10", "frames 60");
            Assert.True(CameraPos.x > 15);
            game.Run("frames 240");
            Assert.Equal(new Vector3(5, 5, -43), CameraPos);
        }
    }

    /// <summary>
    /// Pool channels are separate GameObjects named with _0 and _1 suffixes.
    /// </summary>
    static AudioSource Channel(string name) { return GameObject.Find(name).GetComponent<AudioSource>(); }

    [Fact]
    public void EffectsMuteByPoolTheMachinesFallBackToTheChapterAmbientAndLowFrameRatesDropChannels()
    {
        using (var game = new Game())
        {
            game.OpenLevel(1, 1);
            // On opening, MachinesAbsent plays before the forest ambient, and the helicopter sound
            // plays too.
            string printed = game.Output.ToString();
            Assert.True(printed.IndexOf("[audio] play MachinesAbsent") < printed.IndexOf("[audio] play ForestCalmAmbient"));
            Assert.Contains("[audio] play Helicopter", printed);

            // After these taps, both channels of all four effect pools are muted, while the
            // ambient pool and the ammo idle pool stay audible.
            game.Run("tap 60 60", "frames 3", "tap 285 245", "frames 3", "tap 735 125", "frames 3");
            foreach (string pool in new[] { "GameSFX_Pool", "AmmoSFX_Pool", "BreakableSFX_Pool", "EnemySFX_Pool" })
            {
                Assert.True(Channel(pool + "_0").mute && Channel(pool + "_1").mute);
            }
            Assert.False(Channel("Ambient_Pool_0").mute || Channel("Ambient_Pool_1").mute);
            Assert.False(Channel("AmmoIdleSFX_Pool_0").mute);

            // At 0.1 s per frame the second GameSFX channel is turned off and the first stays on.
            // Back at about 30 frames a second, it returns within 30 frames. transform.Find is
            // used because GameObject.Find does not return inactive objects.
            game.Run("drag 380 345 321 404 10", "frametime 0.1", "frames 10");
            Assert.False(GameObject.Find("SoundManager").transform.Find("GameSFX_Pool_1").gameObject.active);
            Assert.True(GameObject.Find("GameSFX_Pool_0").active);
            game.Run("frametime 0.0333", "frames 30");
            Assert.True(GameObject.Find("GameSFX_Pool_1").active);
        }
    }

    [Fact]
    public void ParticlesAreCreatedByPriorityUpToTheCapTheLowestIsDroppedAndTheyEnd()
    {
        using (var game = new Game())
        {
            GameObject prefab = Scenes.Assets.Smoke;
            var made = new System.Collections.Generic.List<GameObject>();
            // Priorities 5, 3, 1, 4, 2 fill the cap, so priority 0, below all of them, is refused
            // with null. Priority 6 is accepted, and the lowest, priority 1 at made[2], is gone on
            // the next frame.
            foreach (int priority in new[] { 5, 3, 1, 4, 2 }) { made.Add(PrParticleManager.pInstance.CreateParticle(prefab, priority, Vector3.zero)); }
            Assert.Null(PrParticleManager.pInstance.CreateParticle(prefab, 0, Vector3.zero));
            made.Add(PrParticleManager.pInstance.CreateParticle(prefab, 6, Vector3.zero));
            game.Run("frames 1");
            // Unity's overloaded == reports a destroyed object as null.
            Assert.True(made[2] == null);
            Assert.True(made[0] != null && made[1] != null && made[3] != null && made[4] != null && made[5] != null);
            // After 150 frames every particle has ended, and with room again a priority 0 request
            // succeeds.
            game.Run("frames 150");
            Assert.True(made.TrueForAll(p => p == null));
            Assert.NotNull(PrParticleManager.pInstance.CreateParticle(prefab, 0, Vector3.zero));
        }
    }

    [Fact]
    public void TheLevelsSceneryFloatsRotatesFliesWatchesTheAmmoAndCheers()
    {
        using (var game = new Game())
        {
            game.OpenLevel(1, 1);
            Transform floater = GameObject.Find("HelicopterFloat").transform;
            Transform windmill = GameObject.Find("Windmill").transform;
            Transform sign = GameObject.Find("Location").transform.Find("Sign");
            // The helicopter bobs and the windmill turns. Ignoring height, the sign's forward axis
            // stays within 1 degree of the direction from the camera to the sign.
            float floatY = floater.position.y;
            Quaternion turn = windmill.rotation;
            game.Run("frames 20");
            Assert.NotEqual(floatY, floater.position.y);
            Assert.NotEqual(turn, windmill.rotation);
            Vector3 toCamera = CameraPos - sign.position;
            toCamera.y = 0;
            Assert.True(Vector3.Angle(sign.rotation * Vector3.forward, -toCamera) < 1);

            // After the shot the spectator's head stays within 2 units of its body and aims within
            // 15 degrees of the ammo in flight. Once a second shot clears the enemies, the
            // spectator plays Cheer.
            game.Run("drag 380 345 321 404 10", "frames 20");
            Transform head = GameObject.Find("Spectator0").transform.Find("MainRoot/Root/HeadAim/Head");
            Assert.True(Vector3.Distance(head.position, GameObject.Find("Spectator0").transform.position) < 2);
            Vector3 toAmmo = BeaversManager.pInstance._AmmoInFlight.transform.position - head.position;
            Assert.True(Vector3.Angle(head.rotation * Vector3.forward, toAmmo) < 15);
            game.Run("frames 240", "drag 380 345 300 425 10", "frames 200");
            Assert.True(BeaversManager.pInstance.pIsEnemiesCleared);
            Assert.True(GameObject.Find("Spectator0").animation.IsPlaying("Cheer"));

            // Writing Chapter2 opens the chapter. On level 2-1 the spline helicopter moves toward
            // +x, and its speed drops below 2 once the level ends.
            PreviewLabs.PlayerPrefs.SetString("Chapter2", "0");
            game.Start();
            game.OpenLevel(2, 1);
            Transform flyer = GameObject.Find("HelicopterSpline").transform;
            float flyX = flyer.position.x;
            game.Run("frames 10");
            Assert.True(flyer.position.x > flyX);
            game.Run("drag 380 345 314 400 10", "frames 90");
            Assert.True(BeaversManager.pInstance.pIsLevelEnd);
            Assert.True(flyer.GetComponent<SplineControl>().Speed < 2);
        }
    }

    [Fact]
    public void QueuedTextIsRenderedToItsTextureBeforeTheCameraRenders()
    {
        using (var game = new Game())
        {
            GameObject cam = Camera.main.gameObject;
            GUIText text = new GameObject("Label").AddComponent<GUIText>();
            var texture = new RenderTexture("Badge");
            Font first = text.font, second = new Font("Second");
            first.material.color = new Color(1, 0, 0, 1);
            second.material.color = new Color(0, 0, 1, 1);
            // Two renders for one GUIText are queued with different fonts, alignments and strings,
            // and the text stays empty until a frame runs.
            cam.GetComponent<GrTextDelayRenderer>().AddDelayedRender(Camera.main, text, "678", TextAlignment.Left, texture, null);
            text.font = second;
            cam.GetComponent<GrTextDelayRenderer>().AddDelayedRender(Camera.main, text, "12345", TextAlignment.Center, texture, null);
            Assert.Equal("", text.text);
            // After one frame the label holds the last queued string and alignment. Each font's
            // material keeps its colour, and the camera's targetTexture is back to null.
            game.Run("frames 1");
            Assert.Equal(new Color(1, 0, 0, 1), first.material.color);
            Assert.Equal(new Color(0, 0, 1, 1), second.material.color);
            Assert.Equal("12345", text.text);
            Assert.Equal(TextAlignment.Center, text.alignment);
            Assert.Null(Camera.main.targetTexture);
        }
    }
}

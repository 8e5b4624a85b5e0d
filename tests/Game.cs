// Runs the game as the start program does (the same scene builders and frame loop), in a save folder
// of the test's own, and gives the tests the player's input commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Game : IDisposable
{
    public readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    /// <summary>What the game and the stand-ins printed.</summary>
    public readonly StringWriter Output = new StringWriter();
    readonly TextWriter mConsole = Console.Out;

    public Game(string user = Host.DEFAULT_USER)
    {
        Console.SetOut(Output);
        Start(user);
    }

    /// <summary>Starts the game again on the same save, as the next start of the app.</summary>
    public void Start(string user = Host.DEFAULT_USER)
    {
        IABAndroid.AnswerPaid(false);
        Host.Start(SaveDir, user);
        Host.Frames(10);
    }

    public void Dispose()
    {
        Host.Stop();
        Console.SetOut(mConsole);
        Assert.Empty(Engine.Exceptions);
        Engine.Reset();
        IABAndroid.AnswerPaid(false);
        try { Directory.Delete(SaveDir, true); } catch (IOException) { }
    }

    public void Run(params string[] lines) { foreach (string line in lines) { Program.Run(line); } }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Printed(params string[] lines)
    {
        int start = Output.GetStringBuilder().Length;
        Run(lines);
        return Output.ToString().Substring(start);
    }

    public bool Shows(string draw)
    {
        foreach (string line in Engine.GuiDraws) { if (line.Contains(draw)) { return true; } }
        return false;
    }

    public static T Find<T>(string name) where T : Component
    {
        GameObject go = GameObject.Find(name);
        return go != null ? go.GetComponent<T>() : null;
    }

    /// <summary>The input script's pixel (from the top left) where the camera shows a world point.</summary>
    public static string At(Vector3 world)
    {
        Vector3 v = Camera.main.WorldToViewportPoint(world);
        return ((int)(v.x * Screen.width)) + " " + ((int)((1 - v.y) * Screen.height));
    }

    public static GameObject Ammo(string name)
    {
        Transform t = GameObject.Find("Ammos").transform.Find(name);
        return t != null ? t.gameObject : null;
    }

    /// <summary>Play, the chapter, the level; the intro, if it plays, is tapped away and the help closed.</summary>
    public void OpenLevel(int chapter, int level)
    {
        Run("tap 480 310", "frames 15", "tap " + (160 + 280 * (chapter - 1)) + " 290", "frames 15",
            "tap " + (180 + 140 * (level - 1)) + " 200", "frames 30");
        if (GameObject.Find("IntroClip") != null) { Run("tap 480 320"); }
        Run("frames 5");
        if (Shows("<CloseHelpBtn>")) { Run("tap 735 125"); }
        Run("frames 120");
    }

    /// <summary>The two shots that clear chapter 1 level 1 with the first two fish.</summary>
    public void WinLevel1_1()
    {
        Run("drag 380 345 321 404 10", "frames 260", "drag 380 345 300 425 10", "frames 600");
    }
}

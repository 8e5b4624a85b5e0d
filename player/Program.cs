// The start program: `dotnet run --project player -- [--save DIR] [--user ID] [SCRIPT]`. It starts the
// game and runs the input script (a file, else standard input), a command a line.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string save = "save", user = Host.DEFAULT_USER, script = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--save" && i + 1 < args.Length) { save = args[++i]; }
            else if (args[i] == "--user" && i + 1 < args.Length) { user = args[++i]; }
            else { script = args[i]; }
        }
        TextReader input = script != null ? new StreamReader(script) : Console.In;
        Host.Start(save, user);
        string line;
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
        {
            if (!Run(line.Trim())) { break; }
        }
        Host.Stop();
        return 0;
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>Runs one command of the input script; false on quit.</summary>
    public static bool Run(string line)
    {
        if (line.Length == 0 || line.StartsWith("#")) { return true; }
        Console.WriteLine("> " + line);
        string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        switch (a[0])
        {
            case "frames": Host.Frames(int.Parse(a[1])); break;
            case "tap": Host.Tap(F(a[1]), F(a[2])); break;
            case "drag": Host.Drag(F(a[1]), F(a[2]), F(a[3]), F(a[4]), int.Parse(a[5])); break;
            case "pinch": Host.Pinch(F(a[1]), F(a[2]), F(a[3]), F(a[4]), F(a[5]), int.Parse(a[6])); break;
            case "scroll": Host.Scroll(F(a[1])); break;
            case "key": Host.Key(a[1]); break;
            case "frametime": Engine.FrameTime = F(a[1]); break;
            case "screen": foreach (string draw in Host.ScreenLines()) { Console.WriteLine("  " + draw); } break;
            case "quit": return false;
            default: Console.WriteLine("unknown command: " + a[0]); break;
        }
        return true;
    }
}

// The host's part of Unity: it sets the save folder, signs the OpenFeint stand-in in, registers the
// scenes and prefabs, loads the menu and then feeds the input devices and runs frames.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Host
{
    public const string DEFAULT_USER = "player1";

    /// <summary>Starts the game: a fresh engine, the save folder, the signed-in player, the menu scene.</summary>
    public static void Start(string saveDir, string userId)
    {
        Engine.Reset();
        Application.persistentDataPath = System.IO.Path.GetFullPath(saveDir);
        OpenFeint.localUserID = userId;
        Scenes.Register();
        Application.LoadLevel(Scenes.MENU);
        Engine.Frame();
    }

    /// <summary>Ends the game as Unity does on quit.</summary>
    public static void Stop()
    {
        Engine.Broadcast("OnApplicationQuit", null);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count && !Engine.QuitRequested; i++) { Engine.Frame(); }
    }

    /// <summary>Pixels from the top left, as the input script gives them.</summary>
    static Vector2 ToScreen(float x, float y) { return new Vector2(x, Screen.height - y); }

    static void Frame(params Touch[] touches)
    {
        Input.SetTouches(touches);
        Engine.Frame();
        Input.SetTouches(new Touch[0]);
    }

    static Touch MakeTouch(int id, Vector2 pos, TouchPhase phase) { return new Touch { fingerId = id, position = pos, phase = phase }; }

    public static void Tap(float x, float y)
    {
        Frame(MakeTouch(0, ToScreen(x, y), TouchPhase.Began));
        Frame(MakeTouch(0, ToScreen(x, y), TouchPhase.Ended));
    }

    public static void Drag(float x1, float y1, float x2, float y2, int frames)
    {
        Vector2 from = ToScreen(x1, y1), to = ToScreen(x2, y2);
        Frame(MakeTouch(0, from, TouchPhase.Began));
        for (int i = 1; i <= frames; i++) { Frame(MakeTouch(0, from + (to - from) * ((float)i / frames), TouchPhase.Moved)); }
        Frame(MakeTouch(0, to, TouchPhase.Ended));
    }

    /// <summary>Two touches at 1 and 2 that move apart by spread pixels in all over the frames.</summary>
    public static void Pinch(float x1, float y1, float x2, float y2, float spread, int frames)
    {
        Vector2 a = ToScreen(x1, y1), b = ToScreen(x2, y2);
        Vector3 line = b - a;
        Vector2 dir = line.magnitude > 0 ? (Vector2)line.normalized : new Vector2(1, 0);
        Frame(MakeTouch(0, a, TouchPhase.Began), MakeTouch(1, b, TouchPhase.Began));
        Vector2 pa = a, pb = b;
        for (int i = 1; i <= frames; i++)
        {
            float d = spread * i / frames / 2;
            pa = a - dir * d;
            pb = b + dir * d;
            Frame(MakeTouch(0, pa, TouchPhase.Moved), MakeTouch(1, pb, TouchPhase.Moved));
        }
        Frame(MakeTouch(0, pa, TouchPhase.Ended), MakeTouch(1, pb, TouchPhase.Ended));
    }

    public static void Scroll(float delta)
    {
        Input.SetScroll(delta);
        Engine.Frame();
    }

    public static void Key(string name)
    {
        Input.SetKeyUp((KeyCode)Enum.Parse(typeof(KeyCode), name, true));
        Engine.Frame();
    }

    public static IEnumerable<string> ScreenLines() { return Engine.GuiDraws; }
}

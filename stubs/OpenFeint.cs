// Stand-in for the OpenFeint plug-in (a sign-in and leaderboard service, not rebuilt): a local player
// whose id the host sets is signed in; the dashboard, scores and achievements are printed.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class OpenFeint
{
    static readonly List<GameObject> sListeners = new List<GameObject>();

    /// <summary>The signed-in player's id; the host sets it, empty means nobody is signed in.</summary>
    public static string localUserID = "";

    public static void AddToListenerList(GameObject listener) { sListeners.Add(listener); }

    public static void OpenDashboard(string page) { Console.WriteLine("[openfeint] dashboard " + page); }

    public static void SubmitScore(string leaderboardId, int score) { Console.WriteLine("[openfeint] score " + score + " to leaderboard " + leaderboardId); }

    public static void UnlockAchievement(string achievementId, int percent) { Console.WriteLine("[openfeint] achievement " + achievementId + " " + percent + "%"); }
}

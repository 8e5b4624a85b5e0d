// Stand-in for the Game Center plug-in: the game runs as an Android build, where Game Center is not
// available, so nothing is reported.
using System;

public static class GameCenterBinding
{
    public static bool isGameCenterAvailable() { return false; }

    public static void reportAchievement(string achievementId, float percentComplete) { }

    public static void showLeaderboardWithTimeScope() { Console.WriteLine("[gamecenter] not available"); }

    public static void showAchievements() { Console.WriteLine("[gamecenter] not available"); }
}

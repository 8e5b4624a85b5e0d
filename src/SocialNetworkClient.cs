/// <summary>
/// The game's calls to the social networks: OpenFeint's pages and leaderboards, Game Center's pages.
/// </summary>
public class SocialNetworkClient
{
	public static void ShowDashBoard(DashboardPage inPage)
	{
		// A page value not listed here does nothing.
		switch(inPage)
		{
		case DashboardPage.DASHBOARD_OF_LEADERBOARD:
			OpenFeint.OpenDashboard("leaderboards");
			break;
		case DashboardPage.DASHBOARD_GC_ACHIEVEMENTS:
			GameCenterBinding.showAchievements();
			break;
		case DashboardPage.DASHBOARD_GC_LEADERBOARD:
			GameCenterBinding.showLeaderboardWithTimeScope();
			break;
		}
	}

	public static void PostLeaderboardScore(int inScore, string inLeaderboardId)
	{
		// OpenFeint takes the leaderboard id first and the score second, the reverse of this
		// method's parameters.
		OpenFeint.SubmitScore(inLeaderboardId, inScore);
	}

	public static void SetAchievement(string inAchievementId, int inPercent)
	{
		// The achievement goes to both OpenFeint and Game Center with the same id and percent.
		OFSocialNetwork.pInstance.reportAchievement(inAchievementId, inPercent);
		GameCenterBinding.reportAchievement(inAchievementId, inPercent);
	}
}

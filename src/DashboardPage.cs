/// <summary>
/// The pages of the social networks' dashboards.
/// </summary>
public enum DashboardPage
{
	DASHBOARD_OF_LEADERBOARD,
	DASHBOARD_GC_ACHIEVEMENTS,
	DASHBOARD_GC_LEADERBOARD
}

/// <summary>
/// The OpenFeint side of the social networks.
/// </summary>
public class OFSocialNetwork
{
	private static OFSocialNetwork mInstance = new OFSocialNetwork();

	public static OFSocialNetwork pInstance
	{
		get { return mInstance; }
	}

	public void reportAchievement(string inAchievementId, int inPercent)
	{
		OpenFeint.UnlockAchievement(inAchievementId, inPercent);
	}
}

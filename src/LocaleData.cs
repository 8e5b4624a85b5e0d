/// <summary>
/// The state of the localisation data.
/// </summary>
public class LocaleData
{
	private static bool mIsReady = false;

	public static bool pIsReady
	{
		get { return mIsReady; }
		set { mIsReady = value; }
	}
}

using System.Collections.Generic;

/// <summary>
/// The loaded strings by id.
/// </summary>
public class StringTable
{
	private static Dictionary<int, string> mStrings = new Dictionary<int, string>();

	public static void SetStrings(Dictionary<int, string> inStrings)
	{
		mStrings = inStrings;
	}

	/// <summary>
	/// The loaded text of inID, else inDefault.
	/// </summary>
	public static string GetStringData(int inID, string inDefault)
	{
		string text;
		return mStrings.TryGetValue(inID, out text) ? text : inDefault;
	}
}

using UnityEngine;

public class SnUtility
{
	/// <summary>
	/// True when both clips exist and are the same clip.
	/// </summary>
	public static bool SafeClipCompare(AudioClip inClipA, AudioClip inClipB)
	{
		return inClipA != null && inClipB != null && inClipA == inClipB;
	}
}

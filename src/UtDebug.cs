/*
 * Passes each message straight on to Debug.Log.
 */
using UnityEngine;

public class UtDebug
{
	public static void Log(object inMessage)
	{
		Debug.Log(inMessage);
	}
}

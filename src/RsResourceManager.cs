using System.IO;
using UnityEngine;

/// <summary>
/// Loads scenes behind a load screen, data files from the data folder and assets from Resources.
/// </summary>
public class RsResourceManager
{
	public delegate void LoadCallback(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile);

	/// <summary>
	/// The Resources asset shown while a scene loads.
	/// </summary>
	public const string LOAD_SCREEN = "PfLoadScreen";

	private static GameObject mLoadScreen;

	public static void LoadLevel(string inLevel)
	{
		ShowLoadScreen();
		Application.LoadLevel(inLevel);
	}

	public static void LoadLevelAdditive(string inLevel)
	{
		ShowLoadScreen();
		Application.LoadLevelAdditive(inLevel);
	}

	private static void ShowLoadScreen()
	{
		if(mLoadScreen == null)
		{
			GameObject prefab = (GameObject)LoadAssetFromResources(LOAD_SCREEN);
			if(prefab != null)
			{
				mLoadScreen = (GameObject)Object.Instantiate(prefab);
				Object.DontDestroyOnLoad(mLoadScreen);
			}
		}
	}

	public static void DestroyLoadScreen()
	{
		if(mLoadScreen != null)
		{
			Object.Destroy(mLoadScreen);
		}
		mLoadScreen = null;
	}

	/// <summary>
	/// Reads a text file under the data folder and hands it to inCallback: COMPLETE with the text, or
	/// ERROR when the file is missing.
	/// </summary>
	public static void Load(string inURL, LoadCallback inCallback)
	{
		string path = Path.Combine(System.AppContext.BaseDirectory, inURL);
		if(File.Exists(path))
		{
			inCallback(inURL, RsResourceLoadEvent.COMPLETE, 1.0f, File.ReadAllText(path));
		}
		else
		{
			Debug.LogError("Resource not found: " + inURL);
			inCallback(inURL, RsResourceLoadEvent.ERROR, 0.0f, null);
		}
	}

	public static Object LoadAssetFromResources(string inName)
	{
		return Resources.Load(inName);
	}
}

using UnityEngine;

/// <summary>
/// Holds the localised textures of this language: _LocalizedTextures[i] replaces _Textures[i].
/// </summary>
public class LoTextureSwapper : MonoBehaviour
{
	public Texture[] _Textures = new Texture[0];
	public Texture[] _LocalizedTextures = new Texture[0];

	private bool mIsReady = false;
	private static LoTextureSwapper mInstance = null;

	public static LoTextureSwapper pInstance
	{
		get { return mInstance; }
	}

	public bool pIsReady
	{
		get { return mIsReady; }
	}

	void Awake()
	{
		mInstance = this;
	}

	void Start()
	{
		DontDestroyOnLoad(gameObject);
		mIsReady = true;
	}

	/// <summary>
	/// The localised texture where one is set, else inTexture itself.
	/// </summary>
	public static Texture GetLocalizedTexture(Texture inTexture)
	{
		if(mInstance != null && inTexture != null)
		{
			for(int i = 0; i < mInstance._Textures.Length && i < mInstance._LocalizedTextures.Length; i++)
			{
				if(mInstance._Textures[i] == inTexture && mInstance._LocalizedTextures[i] != null)
				{
					return mInstance._LocalizedTextures[i];
				}
			}
		}
		return inTexture;
	}
}

using UnityEngine;

public class UtUtilities
{
	/// <summary>
	/// Renders the GUIText over its background into inTexture through inCamera.
	/// </summary>
	public static void TextRenderTexture(Camera inCamera, GUIText inText, RenderTexture inTexture, GUITexture inBkgTexture)
	{
		RenderTexture prevTexture = inCamera.targetTexture;
		inText.enabled = true;
		if(inBkgTexture != null)
		{
			inBkgTexture.enabled = true;
		}
		inCamera.targetTexture = inTexture;
		inCamera.Render();
		inCamera.targetTexture = prevTexture;
		inText.enabled = false;
		if(inBkgTexture != null)
		{
			inBkgTexture.enabled = false;
		}
	}
}

using UnityEngine;

/// <summary>
/// Score popup text: shows the points on the TextMesh below it.
/// </summary>
public class ObParticleText : MonoBehaviour
{
	public string pPointsText
	{
		get
		{
			TextMesh textMesh = GetComponentInChildren<TextMesh>();
			return textMesh != null ? textMesh.text : string.Empty;
		}
		set
		{
			TextMesh textMesh = GetComponentInChildren<TextMesh>();
			if(textMesh != null)
			{
				textMesh.text = value;
			}
		}
	}
}

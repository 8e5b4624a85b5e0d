using UnityEngine;
using PreviewLabs;

#region ChapterTransition
//slide info for each chapter
[System.Serializable]
public class SlideInfo
{
	public Vector2 _SlideInPos;
	public Vector2 _SlideOutPos;
	public float _SlideDuration;
}
#endregion

#region ChapterIcons
/// <summary>
/// Icon, name and level box skin for one chapter.
/// </summary>
[System.Serializable]
public class ChapterIconInfo
{
	public Texture _Icon; 	//texture of each chapter icon
	public string _Name;			//chapter name for player reference
	public int _NameId;
	public GUISkin _LevelSelectionBox;	//guiskin for each level selection area
}
#endregion

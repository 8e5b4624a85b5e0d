using UnityEngine;

/// <summary>
/// Serialized description of one UI item, set in the scene: what kind it is, where it sits relative
/// to its interface (or its parent item), its text, skin, texture and child items.
/// </summary>
[System.Serializable]
public class UiItemInfo
{
	public enum ItemType
	{
		TEXTURE,
		BUTTON,
		TOGGLE_BUTTON,
		TEXT
	}

	public string _Name;
	public ItemType _Type;
	public string _Text;
	public int _TextID = -1;
	public GUISkin _Skin;
	public Texture _Texture;
	public Rect _Rect;
	public int _Priority;
	public bool _Visible = true;
	public bool _Interactive = true;
	public bool _Disabled;
	public UiItemInfo[] _ChildItems = new UiItemInfo[0];

	public UiItemInfo Copy()
	{
		return (UiItemInfo)MemberwiseClone();
	}
}

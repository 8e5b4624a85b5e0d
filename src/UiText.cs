using UnityEngine;

/// <summary>
/// A text item drawn with its skin's label style.
/// </summary>
public class UiText : UiItem
{
	public UiText(UiItemInfo inInfo) : base(inInfo)
	{
	}

	public UiText(GUISkin inSkin, string inText, float inX, float inY, Rect inRect, int inPriority)
		: base(new UiItemInfo())
	{
		mItemInfo._Type = UiItemInfo.ItemType.TEXT;
		mItemInfo._Skin = inSkin;
		mItemInfo._Rect = inRect;
		mText = inText;
		mPosition = new Vector2(inX, inY);
		mSize = new Vector2(inRect.width, inRect.height);
		mPriority = inPriority;
		mIsInteractive = false;
	}
}

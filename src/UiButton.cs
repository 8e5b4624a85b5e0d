/*
 * Draws a UiItem as a GUI.Button and returns whether it was clicked this frame. Its background is
 * the item's own texture when that is a Texture2D, and otherwise the skin's normal button
 * background.
 */
using UnityEngine;

/// <summary>
/// A clickable item drawn with its skin's button style.
/// </summary>
public class UiButton : UiItem
{
	public UiButton(UiItemInfo inInfo) : base(inInfo)
	{
	}

	public void Initialize(GUISkin inSkin, float inX, float inY, int inPriority)
	{
		mItemInfo._Skin = inSkin;
		SetPosition(inX, inY);
		mPriority = inPriority;
	}

	protected virtual GUIStyleState GetStyleState()
	{
		return mItemInfo._Skin != null ? mItemInfo._Skin.button.normal : null;
	}

	protected override bool DrawSelf(Rect inRect, bool inTakesInput)
	{
		// A fresh style is built on every draw, so only the background is styled and nothing else
		// comes from the skin.
		GUIStyle style = new GUIStyle();
		GUIStyleState state = GetStyleState();
		style.normal.background = (mTexture as Texture2D) ?? (state != null ? state.background : null);
		// GUI.enabled is restored right after, so GUI calls drawn later stay enabled.
		GUI.enabled = inTakesInput;
		bool clicked = GUI.Button(inRect, mText, style);
		GUI.enabled = true;
		return clicked;
	}
}

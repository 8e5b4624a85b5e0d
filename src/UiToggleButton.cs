using UnityEngine;

/// <summary>
/// A button with an up and a down state; a click flips it. Up is drawn with the skin's normal
/// background, down with its active one.
/// </summary>
public class UiToggleButton : UiButton
{
	private bool mIsStateUp = true;

	public UiToggleButton(UiItemInfo inInfo) : base(inInfo)
	{
	}

	public void SetStateUp(bool inStateUp)
	{
		mIsStateUp = inStateUp;
	}

	protected override GUIStyleState GetStyleState()
	{
		if(mItemInfo._Skin == null)
		{
			return null;
		}
		return mIsStateUp ? mItemInfo._Skin.button.normal : mItemInfo._Skin.button.active;
	}

	public override void OnClicked()
	{
		mIsStateUp = !mIsStateUp;
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One element of a UiInterface: a texture, a button or a text, with child items drawn relative to
/// it. Position and size come from its item info and can be changed at run time.
/// </summary>
public class UiItem
{
	public UiItemInfo mItemInfo;

	protected List<UiItem> mChildItems = new List<UiItem>();
	protected string mText;
	protected Texture mTexture;
	protected Vector2 mPosition;
	protected Vector2 mSize;
	protected Vector2 mScale = new Vector2(1.0f, 1.0f);
	protected bool mIsVisible;
	protected bool mIsDisabled;
	protected bool mIsInteractive;
	protected bool mIsTextScaled;
	protected bool mIsCenterReg;
	protected int mPriority;

	public UiItem(UiItemInfo inInfo)
	{
		mItemInfo = inInfo;
		mText = inInfo._Text;
		if(inInfo._TextID >= 0)
		{
			mText = StringTable.GetStringData(inInfo._TextID, inInfo._Text);
		}
		mTexture = inInfo._Texture;
		mPosition = new Vector2(inInfo._Rect.x, inInfo._Rect.y);
		mSize = new Vector2(inInfo._Rect.width, inInfo._Rect.height);
		mIsVisible = inInfo._Visible;
		mIsInteractive = inInfo._Interactive;
		mIsDisabled = inInfo._Disabled;
		mPriority = inInfo._Priority;
		foreach(UiItemInfo childInfo in inInfo._ChildItems)
		{
			mChildItems.Add(Create(childInfo));
		}
	}

	/// <summary>
	/// Makes the item of the kind its info names.
	/// </summary>
	public static UiItem Create(UiItemInfo inInfo)
	{
		switch(inInfo._Type)
		{
		case UiItemInfo.ItemType.BUTTON:
			return new UiButton(inInfo);
		case UiItemInfo.ItemType.TOGGLE_BUTTON:
			return new UiToggleButton(inInfo);
		case UiItemInfo.ItemType.TEXT:
			return new UiText(inInfo);
		}
		return new UiItem(inInfo);
	}

	/// <summary>
	/// A copy with its own item info, state and child items.
	/// </summary>
	public virtual UiItem Duplicate()
	{
		UiItem copy = (UiItem)MemberwiseClone();
		copy.mItemInfo = mItemInfo.Copy();
		copy.mChildItems = new List<UiItem>();
		foreach(UiItem child in mChildItems)
		{
			copy.mChildItems.Add(child.Duplicate());
		}
		return copy;
	}

	public string GetName()					{ return mItemInfo._Name; }
	public string GetText()					{ return mText; }
	public void SetText(string inText)		{ mText = inText; }
	public bool IsVisible()					{ return mIsVisible; }
	public void SetVisibility(bool inVisible){ mIsVisible = inVisible; }
	public void SetTexture(Texture inTexture){ mTexture = inTexture; }
	public void SetDisabled(bool inDisabled)	{ mIsDisabled = inDisabled; }
	public void SetInteractive(bool inInteractive) { mIsInteractive = inInteractive; }
	public Vector2 GetPosition()				{ return mPosition; }
	public void SetPosition(float inX, float inY) { mPosition = new Vector2(inX, inY); }
	public int GetPriority()					{ return mPriority; }
	public void SetScaleInPixels(float inWidth, float inHeight) { mSize = new Vector2(inWidth, inHeight); mScale = new Vector2(1.0f, 1.0f); }
	public void SetScale(float inX, float inY)	{ mScale = new Vector2(inX, inY); }
	public void SetScaleText(bool inScaleText)	{ mIsTextScaled = inScaleText; }
	public void SetCenterReg(bool inCenterReg)	{ mIsCenterReg = inCenterReg; }

	/// <summary>
	/// Shows the text of the string table's id, or inText where the table has none.
	/// </summary>
	public void SetTextByID(int inTextID, string inText)
	{
		mItemInfo._TextID = inTextID;
		mText = StringTable.GetStringData(inTextID, inText);
	}

	/// <summary>
	/// The child item of that name, searched through the children's children too.
	/// </summary>
	public UiItem FindChildItem(string inName)
	{
		return FindIn(mChildItems, inName);
	}

	/// <summary>
	/// The item of that name among inItems, else among their children.
	/// </summary>
	public static UiItem FindIn(List<UiItem> inItems, string inName)
	{
		foreach(UiItem item in inItems)
		{
			if(item.GetName() == inName)
			{
				return item;
			}
		}
		foreach(UiItem item in inItems)
		{
			UiItem found = item.FindChildItem(inName);
			if(found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// The item's screen rect when its parent sits at inOrigin.
	/// </summary>
	public Rect GetRect(Vector2 inOrigin)
	{
		float width = mSize.x * mScale.x;
		float height = mSize.y * mScale.y;
		float x = inOrigin.x + mPosition.x;
		float y = inOrigin.y + mPosition.y;
		if(mIsCenterReg)
		{
			x -= width / 2.0f;
			y -= height / 2.0f;
		}
		return new Rect(x, y, width, height);
	}

	/// <summary>
	/// Draws the item and its visible children; returns the one of them that was clicked, or null.
	/// </summary>
	public UiItem Draw(Vector2 inOrigin, bool inTakesInput)
	{
		Rect rect = GetRect(inOrigin);
		UiItem clicked = DrawSelf(rect, inTakesInput && mIsInteractive && !mIsDisabled) ? this : null;
		foreach(UiItem child in mChildItems)
		{
			if(child.IsVisible())
			{
				UiItem childClicked = child.Draw(new Vector2(rect.x, rect.y), inTakesInput && !mIsDisabled);
				if(clicked == null)
				{
					clicked = childClicked;
				}
			}
		}
		return clicked;
	}

	protected virtual bool DrawSelf(Rect inRect, bool inTakesInput)
	{
		if(mTexture != null)
		{
			GUI.DrawTexture(inRect, mTexture);
		}
		if(!string.IsNullOrEmpty(mText))
		{
			GUI.Label(inRect, mText, mItemInfo._Skin != null ? mItemInfo._Skin.label : null);
		}
		return false;
	}

	public virtual void OnClicked()
	{
	}
}

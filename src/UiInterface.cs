using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A screen of UI items described by the serialized item infos. Awake calls Initialize, so an
/// interface is usable right after Instantiate. OnGUI draws the visible items by priority at _Pos and
/// hands a clicked item to ProcessClicked, which hands a click on the interface's own item on to the
/// menus on its object. While an interface is exclusive only it takes input.
/// </summary>
public class UiInterface : MonoBehaviour
{
	public UiItemInfo[] _Items = new UiItemInfo[0];
	public Vector2 _Pos;
	public int _Priority;
	public bool _Visible = true;

	protected List<UiItem> mItems = new List<UiItem>();
	protected bool mIsVisible = true;
	protected bool mIsDisabled = false;
	protected Vector2 mSize;

	private float mSlideDuration;
	private float mSlideTimer;
	private Vector2 mSlideOutPos;
	private Vector2 mSlideInPos;
	private bool mIsSliding;
	private bool mIsSlidingIn;

	// The click being handed between an interface and a menu on its object, so it does not come back.
	protected static UiItem mHandedItem;
	private static UiInterface mExclusiveInterface;
	private static Texture mExclusiveMask;

	public virtual void Awake()
	{
		Initialize();
	}

	public virtual void Start()
	{
	}

	public virtual void Initialize()
	{
		mIsVisible = _Visible;
		mItems.Clear();
		foreach(UiItemInfo info in _Items)
		{
			mItems.Add(UiItem.Create(info));
		}
	}

	public virtual void Update()
	{
		if(mIsSliding)
		{
			mSlideTimer += Time.deltaTime;
			float fraction = mSlideDuration > 0.0f ? Mathf.Clamp(mSlideTimer / mSlideDuration, 0.0f, 1.0f) : 1.0f;
			Vector2 from = mIsSlidingIn ? mSlideOutPos : mSlideInPos;
			Vector2 to = mIsSlidingIn ? mSlideInPos : mSlideOutPos;
			_Pos = from + (to - from) * fraction;
			if(fraction >= 1.0f)
			{
				mIsSliding = false;
				if(mIsSlidingIn)
				{
					SlideInEnd();
				}
			}
		}
	}

	public virtual void OnGUI()
	{
		if(!mIsVisible)
		{
			return;
		}
		if(mExclusiveInterface == this && mExclusiveMask != null)
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), mExclusiveMask);
		}
		bool takesInput = enabled && !mIsDisabled && !mIsSliding && (mExclusiveInterface == null || mExclusiveInterface == this);
		List<UiItem> items = new List<UiItem>(mItems);
		items.Sort((a, b) => a.GetPriority().CompareTo(b.GetPriority()));
		Vector2 origin = GetDrawOrigin();
		foreach(UiItem item in items)
		{
			UiItem clicked = item.IsVisible() ? item.Draw(origin, takesInput) : null;
			if(clicked != null)
			{
				clicked.OnClicked();
				ProcessClicked(clicked);
			}
		}
	}

	/// <summary>
	/// Where the items' positions are measured from.
	/// </summary>
	protected virtual Vector2 GetDrawOrigin()
	{
		return _Pos;
	}

	public virtual void ProcessClicked(UiItem item)
	{
		if(item == mHandedItem)
		{
			return;
		}
		mHandedItem = item;
		foreach(UiMenu menu in GetComponents<UiMenu>())
		{
			menu.ProcessClicked(item);
		}
		mHandedItem = null;
	}

	public virtual void SlideInEnd()
	{
	}

	/// <summary>
	/// The item of that name, or the child item of that name of one of the items.
	/// </summary>
	public UiItem FindItem(string inName)
	{
		return UiItem.FindIn(mItems, inName);
	}

	public virtual void AddItem(UiItem inItem)
	{
		mItems.Add(inItem);
	}

	/// <summary>
	/// A copy of the item; the caller adds it where it belongs.
	/// </summary>
	public UiItem DuplicateItem(UiItem inItem)
	{
		return inItem.Duplicate();
	}

	public void ClearItems()
	{
		mItems.Clear();
	}

	public void SetPosition(float inX, float inY)
	{
		_Pos = new Vector2(inX, inY);
	}

	public void SetWidthHeight(float inWidth, float inHeight, bool inScaleItems)
	{
		mSize = new Vector2(inWidth, inHeight);
	}

	public void SetDisabled(bool inDisabled)
	{
		mIsDisabled = inDisabled;
	}

	public void Enable()
	{
		mIsDisabled = false;
	}

	public void SetVisibility(bool inVisible)
	{
		mIsVisible = inVisible;
	}

	public void SetPriority(int inPriority)
	{
		_Priority = inPriority;
	}

	public void SetSliding(float inDuration, Vector2 inOutPos, Vector2 inInPos)
	{
		mSlideDuration = inDuration;
		mSlideOutPos = inOutPos;
		mSlideInPos = inInPos;
	}

	/// <summary>
	/// Slides in from the out position, or out from the in position; SlideInEnd follows a slide in.
	/// </summary>
	public void Show(bool inSlideIn)
	{
		mIsSlidingIn = inSlideIn;
		mSlideTimer = 0.0f;
		_Pos = inSlideIn ? mSlideOutPos : mSlideInPos;
		mIsSliding = true;
	}

	/// <summary>
	/// Only inInterface takes input from now on, with inMask drawn under it; null ends it.
	/// </summary>
	public static void SetExclusive(UiInterface inInterface, Texture inMask)
	{
		mExclusiveInterface = inInterface;
		mExclusiveMask = inMask;
	}
}

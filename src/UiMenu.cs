using UnityEngine;

/// <summary>
/// An interface that lays its added items out in the menu rect, by rows or by columns, one item rect
/// apart. It draws relative to the interface on the same object, and hands its own items' clicks on
/// to it.
/// </summary>
public class UiMenu : UiInterface
{
	public Rect _MenuRect;
	public Rect _ItemRect;

	protected UiInterface mParentInterface;
	private bool mIsColumn;
	private int mRowColCount = 1;

	public override void Initialize()
	{
		base.Initialize();
		foreach(UiInterface ui in GetComponents<UiInterface>())
		{
			if(ui != this)
			{
				mParentInterface = ui;
				break;
			}
		}
	}

	public void SetMenuRect(Rect inRect)
	{
		_MenuRect = inRect;
		Layout();
	}

	/// <summary>
	/// inIsColumn: inCount columns, filled left to right; else inCount rows, filled top to bottom.
	/// </summary>
	public void SetRowCol(bool inIsColumn, int inCount)
	{
		mIsColumn = inIsColumn;
		mRowColCount = inCount > 0 ? inCount : 1;
		Layout();
	}

	public override void AddItem(UiItem inItem)
	{
		base.AddItem(inItem);
		Layout();
	}

	private void Layout()
	{
		for(int i = 0; i < mItems.Count; i++)
		{
			int row = mIsColumn ? i / mRowColCount : i % mRowColCount;
			int col = mIsColumn ? i % mRowColCount : i / mRowColCount;
			mItems[i].SetPosition(_MenuRect.x + _ItemRect.x + col * _ItemRect.width, _MenuRect.y + _ItemRect.y + row * _ItemRect.height);
		}
	}

	protected override Vector2 GetDrawOrigin()
	{
		return mParentInterface != null ? mParentInterface._Pos + _Pos : _Pos;
	}

	public override void ProcessClicked(UiItem item)
	{
		if(mParentInterface != null && item != mHandedItem)
		{
			mHandedItem = item;
			mParentInterface.ProcessClicked(item);
			mHandedItem = null;
		}
	}
}

using UnityEngine;

/// <summary>
/// Message box: a text and yes, no, ok and close buttons. Yes and no send _YesMessage and _NoMessage
/// to _MessageObject.
/// </summary>
public class UiGenericDB : UiInterface
{
	public GameObject _MessageObject;
	public string _YesMessage;
	public string _NoMessage;

	private UiItem mTxtMessage;
	private UiItem mYesBtn;
	private UiItem mNoBtn;
	private UiItem mOKBtn;
	private UiItem mCloseBtn;

	public override void Initialize()
	{
		base.Initialize();
		mTxtMessage = FindItem("TxtMessage");
		mYesBtn = FindItem("YesBtn");
		mNoBtn = FindItem("NoBtn");
		mOKBtn = FindItem("OKBtn");
		mCloseBtn = FindItem("CloseBtn");
	}

	/// <summary>
	/// Shows inText, after the text already shown when inAppend is set.
	/// </summary>
	public void SetText(string inText, bool inAppend)
	{
		mTxtMessage.SetText(inAppend ? mTxtMessage.GetText() + inText : inText);
	}

	public void SetButtonVisibility(bool inYes, bool inNo, bool inOK, bool inClose)
	{
		mYesBtn.SetVisibility(inYes);
		mNoBtn.SetVisibility(inNo);
		mOKBtn.SetVisibility(inOK);
		mCloseBtn.SetVisibility(inClose);
	}

	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		if(_MessageObject == null)
		{
			return;
		}
		if(item == mYesBtn)
		{
			_MessageObject.SendMessage(_YesMessage, SendMessageOptions.DontRequireReceiver);
		}
		else if(item == mNoBtn)
		{
			_MessageObject.SendMessage(_NoMessage, SendMessageOptions.DontRequireReceiver);
		}
	}
}

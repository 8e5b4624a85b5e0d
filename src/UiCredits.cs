using UnityEngine;

/// <summary>
/// The credits screen; its child UiCreditsScroll scrolls the credits table and calls EndScroll at
/// the end, which tells _MessageObject and removes the screen.
/// </summary>
public class UiCredits : UiInterface
{
	[System.NonSerialized]
	public UiCreditsScroll mScroll;
	public GameObject _MessageObject;

	public void EndScroll()
	{
		if(_MessageObject != null)
		{
			_MessageObject.SendMessage("EndScroll", SendMessageOptions.DontRequireReceiver);
		}
		Destroy(gameObject);
	}
}

/*
 * Relays the four IABAndroid billing events to _MessageObject by SendMessage. It subscribes in
 * OnEnable and unsubscribes in OnDisable, so a disabled or destroyed listener gets no callbacks.
 * Each message uses DontRequireReceiver, so a target with no handler is ignored, and nothing is
 * sent while _MessageObject is null.
 */
using UnityEngine;

/// <summary>
/// Hands the billing plug-in's events on to _MessageObject as billingSupportedEvent,
/// OnPurchaseSuccessful, OnPurchaseFailed and OnPurchaseCancelled.
/// </summary>
public class IABAndroidEventListener : MonoBehaviour
{
	public GameObject _MessageObject;

	private static IABAndroidEventListener mInstance = null;

	public static IABAndroidEventListener pInstance
	{
		get { return mInstance; }
	}

	void Awake()
	{
		// A later Awake overwrites this, so pInstance returns the most recently awakened listener.
		mInstance = this;
	}

	void OnEnable()
	{
		IABAndroid.billingSupportedEvent += BillingSupported;
		IABAndroid.purchaseSucceededEvent += PurchaseSucceeded;
		IABAndroid.purchaseFailedEvent += PurchaseFailed;
		IABAndroid.purchaseCancelledEvent += PurchaseCancelled;
	}

	void OnDisable()
	{
		IABAndroid.billingSupportedEvent -= BillingSupported;
		IABAndroid.purchaseSucceededEvent -= PurchaseSucceeded;
		IABAndroid.purchaseFailedEvent -= PurchaseFailed;
		IABAndroid.purchaseCancelledEvent -= PurchaseCancelled;
	}

	void BillingSupported(bool inIsSupported)
	{
		Send("billingSupportedEvent", inIsSupported);
	}

	void PurchaseSucceeded(string inProductId)
	{
		Send("OnPurchaseSuccessful", inProductId);
	}

	void PurchaseFailed(string inError)
	{
		Send("OnPurchaseFailed", inError);
	}

	/// <summary>
	/// The cancel event has no value, so it sends the message without an argument instead of going
	/// through Send.
	/// </summary>
	void PurchaseCancelled()
	{
		if(_MessageObject != null)
		{
			_MessageObject.SendMessage("OnPurchaseCancelled", SendMessageOptions.DontRequireReceiver);
		}
	}

	private void Send(string inMessage, object inValue)
	{
		if(_MessageObject != null)
		{
			_MessageObject.SendMessage(inMessage, inValue, SendMessageOptions.DontRequireReceiver);
		}
	}
}

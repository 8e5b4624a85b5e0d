// Stand-in for the Google Play billing plug-in (IABAndroid): billing answers unpaid, so every purchase
// fails. Only a test's own call to AnswerPaid makes the next purchases succeed.
using System;

public static class IABAndroid
{
    static bool sAnswerPaid;

    public static event Action<bool> billingSupportedEvent;
    public static event Action<string> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action purchaseCancelledEvent;

    /// <summary>For tests only: the billing service answers paid from now on.</summary>
    public static void AnswerPaid(bool paid) { sAnswerPaid = paid; }

    public static void init(string publicKey)
    {
        Console.WriteLine("[billing] init");
        if (billingSupportedEvent != null) { billingSupportedEvent(true); }
    }

    public static void purchaseProduct(string productId)
    {
        Console.WriteLine("[billing] purchase " + productId + (sAnswerPaid ? ": paid" : ": not paid"));
        if (sAnswerPaid) { if (purchaseSucceededEvent != null) { purchaseSucceededEvent(productId); } }
        else if (purchaseFailedEvent != null) { purchaseFailedEvent("not paid"); }
    }

    public static void restoreTransactions() { Console.WriteLine("[billing] restore transactions: none"); }
}

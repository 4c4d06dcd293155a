// Stand-in for the VoodooSauce publishing SDK: ads and cross-promotion print what they would show
// (no interstitial while premium), analytics events are printed and kept, GDPR applicability is a
// flag (false unless set), and the store answers every purchase unpaid and restores nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

public interface IPurchaseDelegate
{
    void OnInitializeSuccess();
    void OnInitializeFailure(InitializationFailureReason reason);
    void OnPurchaseComplete(string productId);
    void OnPurchaseFailure(string productId, PurchaseFailureReason reason);
}

public static class VoodooSauce
{
    static IPurchaseDelegate purchaseDelegate;
    public static bool gdprApplies;
    public static bool premium { get; private set; }
    public static bool crossPromoShown { get; private set; }
    public static List<string> events = new List<string>();

    static void Print(string what) => Debug.Log("VoodooSauce: " + what);

    static void Track(string what)
    {
        events.Add(what);
        Print(what);
    }

    public static void RegisterPurchaseDelegate(IPurchaseDelegate purchase) => purchaseDelegate = purchase;

    public static void EnablePremium()
    {
        premium = true;
        Print("premium enabled");
    }

    public static void ShowInterstitial(Action onComplete, bool forced)
    {
        if (premium)
        {
            Print("no interstitial (premium)");
            return;
        }
        Print(forced ? "forced interstitial shown" : "interstitial shown");
        onComplete?.Invoke();
    }

    public static void ShowRewardedVideo(Action<bool> onComplete) => Print("rewarded video shown");

    public static void ShowCrossPromo(Action onShown = null, Action onHidden = null)
    {
        crossPromoShown = true;
        Print("cross-promo shown");
    }

    public static void HideCrossPromo()
    {
        crossPromoShown = false;
        Print("cross-promo hidden");
    }

    public static void RequestGdprApplicability(Action<bool> callback) => callback(gdprApplies);

    public static void ShowGDPRSettings(Action onClosed) => Print("GDPR settings shown");

    public static void TrackCustomEvent(string eventName, Dictionary<string, object> values) =>
        Track(eventName + " " + string.Join(", ", values.Select(v => v.Key + "=" + v.Value)));

    public static void OnGameStarted() => Track("game started");

    public static void OnGameFinished(bool levelComplete, float score) => Track("game finished, complete=" + levelComplete + " score=" + score);

    public static void Purchase(string productId)
    {
        Print("purchase " + productId + ": payment declined");
        purchaseDelegate?.OnPurchaseFailure(productId, PurchaseFailureReason.PaymentDeclined);
    }

    public static void RestorePurchases() => Print("restore purchases: nothing to restore");
}

// Stand-in for Prime31 Google IAB (Google Play in-app billing): a phone with billing but without payments.
// Billing is supported, nothing is owned, and every purchase is cancelled by the user; only a test may make the
// next purchase succeed (GoogleIAB.TestCompleteNextPurchase). Answers arrive through GoogleIABManager's static
// events on the next frame.
using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class GooglePurchase
{
    public enum GooglePurchaseState { Purchased, Canceled, Refunded }

    internal GooglePurchase(string productId, GooglePurchaseState state) { this.productId = productId; purchaseState = state; }

    public string productId { get; private set; }
    public GooglePurchaseState purchaseState { get; private set; }
}

public class GoogleSkuInfo
{
    internal GoogleSkuInfo(string productId, string price) { this.productId = productId; this.price = price; }

    public string productId { get; private set; }
    /// <summary>The store's price text; empty here, no store price being known.</summary>
    public string price { get; private set; }
}

public class GoogleIABManager : AbstractManager
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string, int> purchaseFailedEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    private static GoogleIABManager instance;

    internal static void Answer(Action answer) { Get(ref instance).Post(answer); }

    internal static void RaiseBillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
    internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
    }
    internal static void RaisePurchaseSucceeded(GooglePurchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
    internal static void RaisePurchaseFailed(string message, int response) { if (purchaseFailedEvent != null) purchaseFailedEvent(message, response); }
    internal static void RaiseConsumeSucceeded(GooglePurchase p) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(p); }
    internal static void RaiseConsumeFailed(string message) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(message); }
}

public class GoogleIAB
{
    /// <summary>Google Play's response code for a purchase the user cancelled.</summary>
    private const int ResponseUserCanceled = 1;

    private static bool logging;
    private static bool initialized;
    private static bool completeNextPurchase;
    private static readonly Dictionary<string, GooglePurchase> owned = new Dictionary<string, GooglePurchase>();

    public static void enableLogging(bool shouldEnable) { logging = shouldEnable; }

    public static void setAutoVerifySignatures(bool shouldVerify) { Log("setAutoVerifySignatures(" + shouldVerify + ")"); }

    /// <summary>Connects to billing: billing is reported supported.</summary>
    public static void init(string publicKey)
    {
        Log("init");
        initialized = true;
        GoogleIABManager.Answer(GoogleIABManager.RaiseBillingSupported);
    }

    /// <summary>Reports what is owned (nothing, unless a test purchase was kept) and one sku info per asked id, without prices.</summary>
    public static void queryInventory(string[] skus)
    {
        Log("queryInventory(" + string.Join(", ", skus ?? new string[0]) + ")");
        var purchases = new List<GooglePurchase>(owned.Values);
        var infos = new List<GoogleSkuInfo>();
        foreach (var sku in skus ?? new string[0]) infos.Add(new GoogleSkuInfo(sku, ""));
        GoogleIABManager.Answer(delegate { GoogleIABManager.RaiseQueryInventorySucceeded(purchases, infos); });
    }

    /// <summary>The user cancels; after TestCompleteNextPurchase the purchase succeeds and the product is owned.</summary>
    public static void purchaseProduct(string sku)
    {
        Log("purchaseProduct(" + sku + ")");
        if (completeNextPurchase && initialized)
        {
            completeNextPurchase = false;
            var purchase = new GooglePurchase(sku, GooglePurchase.GooglePurchaseState.Purchased);
            owned[sku] = purchase;
            GoogleIABManager.Answer(delegate { GoogleIABManager.RaisePurchaseSucceeded(purchase); });
        }
        else
            GoogleIABManager.Answer(delegate { GoogleIABManager.RaisePurchaseFailed("User canceled.", ResponseUserCanceled); });
    }

    /// <summary>Consumes an owned product (it is no longer owned); a product not owned cannot be consumed.</summary>
    public static void consumeProduct(string sku)
    {
        Log("consumeProduct(" + sku + ")");
        GooglePurchase purchase;
        if (owned.TryGetValue(sku, out purchase))
        {
            owned.Remove(sku);
            GoogleIABManager.Answer(delegate { GoogleIABManager.RaiseConsumeSucceeded(purchase); });
        }
        else
            GoogleIABManager.Answer(delegate { GoogleIABManager.RaiseConsumeFailed("Item not owned: " + sku); });
    }

    /// <summary>Test hook: the next purchaseProduct succeeds, as if the user had paid.</summary>
    public static void TestCompleteNextPurchase() { completeNextPurchase = true; }

    /// <summary>Test hook: nothing owned and no purchase armed (as at process start).</summary>
    public static void TestReset()
    {
        completeNextPurchase = false;
        owned.Clear();
    }

    private static void Log(string message) { if (logging) Debug.Log("GoogleIAB: " + message); }
}

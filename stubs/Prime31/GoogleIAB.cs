/*
 * Stand-in for Prime31's Google In-App Billing plug-in: a billing service that answers unpaid.
 * No Google service is reached; a purchase fails as not paid and the inventory holds no purchase.
 * Answers come one frame later through GoogleIABManager's events, as the plug-in's do.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
    public string productId;
}

public class GoogleSkuInfo
{
    public string productId;
    public string price;
}

public static class GoogleIAB
{
    public static bool Initialized { get; private set; }

    public static void init(string publicKey) { Initialized = true; }

    public static void queryInventory(string[] skus)
    {
        Prime31Callbacks.Later(() => GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(), new List<GoogleSkuInfo>()));
    }

    public static void purchaseProduct(string sku)
    {
        Prime31Callbacks.Later(() => GoogleIABManager.RaisePurchaseFailed("Purchase of " + sku + " not completed: no payment was made"));
    }

    public static void consumeProduct(string sku) { }
}

public static class GoogleIABManager
{
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;

    internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
    }

    internal static void RaisePurchaseFailed(string error)
    {
        if (purchaseFailedEvent != null) purchaseFailedEvent(error);
    }
}

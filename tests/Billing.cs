/*
 * Test-only payment: raises the billing plug-in's success events as a paid store would. Nothing
 * outside the tests can make the billing stand-in answer paid.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public static class Billing
{
    private static Delegate Event(string name)
    {
        return (Delegate)typeof(GoogleIABManager).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
    }

    public static void Pay(string productId)
    {
        Delegate handlers = Event("purchaseSucceededEvent");
        if (handlers != null) handlers.DynamicInvoke(new GooglePurchase { productId = productId });
    }

    public static void Own(params string[] productIds)
    {
        var purchases = new List<GooglePurchase>();
        foreach (string id in productIds) purchases.Add(new GooglePurchase { productId = id });
        Delegate handlers = Event("queryInventorySucceededEvent");
        if (handlers != null) handlers.DynamicInvoke(purchases, new List<GoogleSkuInfo>());
    }
}

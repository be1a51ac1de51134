/*
 * Buys and restores the store products that are not level content, such as the supporter badge,
 * through the Google Play billing plug-in. A bought product joins the level store's purchases and
 * every result reaches ColorZenGameEngine.OnEngineReceivedPurchaseResult.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AlbeVia.IAP {
  public class Purchaser {
    public const string SUPPORTER_PRODUCT_ID = "supporterbadge";

    private static Purchaser instance;
    private string pendingProduct;
    private Action<bool> restoreStatus;

    public static Purchaser Instance { get {
        if (instance == null) {
          instance = new Purchaser();
        }
        return instance;
      }
    }

    private Purchaser() {
      GoogleIABManager.purchaseSucceededEvent += HandlePurchaseSucceeded;
      GoogleIABManager.purchaseFailedEvent += HandlePurchaseFailed;
      GoogleIABManager.queryInventorySucceededEvent += HandleInventory;
      GoogleIABManager.queryInventoryFailedEvent += HandleInventoryFailed;
    }

    public void BuyProductID(string productId) {
      pendingProduct = productId;
      GoogleIAB.purchaseProduct(productId);
    }

    /// <summary>
    /// Asks the store for what the player owns; false when no restore can start (offline).
    /// The status is false when the store fails or holds nothing to restore.
    /// </summary>
    public bool RestorePurchases(Action<bool> onRestoreStatus) {
      if (Application.internetReachability == NetworkReachability.NotReachable) {
        return false;
      }
      restoreStatus = onRestoreStatus;
      GoogleIAB.queryInventory(new string[] { SUPPORTER_PRODUCT_ID });
      return true;
    }

    private void HandlePurchaseSucceeded(GooglePurchase purchase) {
      if (purchase.productId != pendingProduct) {
        return;
      }
      pendingProduct = null;
      ColorZenGameEngine.Instance.Store.ExecutePurchase(purchase.productId);
      ColorZenGameEngine.ReceivePurchaseResult(purchase.productId, true);
    }

    private void HandlePurchaseFailed(string error) {
      if (pendingProduct == null) {
        return;
      }
      string productId = pendingProduct;
      pendingProduct = null;
      ColorZenGameEngine.ReceivePurchaseResult(productId, false);
    }

    private void HandleInventory(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) {
      if (restoreStatus == null) {
        return;
      }
      Action<bool> status = restoreStatus;
      restoreStatus = null;
      status(purchases.Count > 0);
      foreach (GooglePurchase purchase in purchases) {
        ColorZenGameEngine.Instance.Store.ExecutePurchase(purchase.productId, true);
        ColorZenGameEngine.ReceivePurchaseResult(purchase.productId, true);
      }
    }

    private void HandleInventoryFailed(string error) {
      if (restoreStatus != null) {
        Action<bool> status = restoreStatus;
        restoreStatus = null;
        status(false);
      }
    }
  }
}

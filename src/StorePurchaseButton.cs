using UnityEngine;
using DaltaRa.Purchases;

/// <summary>
/// This component handles basic task of buying LevelPacks, requires UI elements for scrims and scripts with storewide event handlers
/// </summary>
public class StorePurchaseButton : Button
{
    /// <summary>
    /// The repeat scrim.
    /// </summary>
    public GameObject repeatScrim;

    /// <summary>
    /// The success scrim.
    /// The fail scrim.
    /// </summary>
    public GameObject successScrim, failScrim;

    /// <summary>
    /// The store.
    /// </summary>
    private LevelStore store;

    /// <summary>
    /// The number to buy.
    /// </summary>
    public int numToBuy = 1;

    /// <summary>
    /// The handlers this button added to the store's events, removed once a result comes.
    /// </summary>
    private System.Action<GooglePurchase> purchaseSucceeded;
    private System.Action<string> purchaseFailed;
    private System.Action<System.Collections.Generic.List<GooglePurchase>, System.Collections.Generic.List<GoogleSkuInfo>> inventoryReceived;

    /// <summary>
    /// awake method, grab the store from the game engine instance
    /// </summary>
    private void Awake() {
        store = ColorZenGameEngine.Instance.Store;
    }

    private void OnDestroy() {
        DeregisterPurchaseEvents();
    }

    /// <summary>
    /// On button hit, check if item is purchased and show repeat scrim or register purchase events and execute purchase
    /// Handle restore of all purchases here
    /// </summary>
    protected override void OnButtonHit()
    {
        RegisterPurchaseEvents();

        if(levelToLoad.ToLower() == "restore")
        {

            GoogleIABManager.queryInventoryFailedEvent += HandleStoreKitManagerpurchaseFailed;
            GoogleIABManager.queryInventorySucceededEvent += inventoryReceived = (purchases, skuInfos) => {
                if(purchases.Count > 0)
                    foreach(GooglePurchase purchase in purchases)
                    {
                        StoreKitTransaction transaction = new StoreKitTransaction();
                        transaction.productIdentifier = purchase.productId;
                        HandleStoreKitManagerpurchaseSuccessful(transaction);
                    }

                    else
                        HandleStoreKitManagerpurchaseFailed("No purchases to restore.");
            };

            var skus = new string[]{ levelToLoad.ToLower() };
            GoogleIAB.queryInventory(skus);

        } // if its already bought, show repeat safety message
        else if (store.IsPurchased(levelToLoad))
        {

            if (repeatScrim != null)
            {
                repeatScrim.SetActive(true);
            }
            store.ExecutePurchase(levelToLoad);

        } else
            GoogleIAB.purchaseProduct(levelToLoad.ToLower());

        StatLogger.getInstance().logButtonPressed(gameObject.name);

    }

    /// <summary>
    /// Registers the purchase events with the GoogleIABManager
    /// </summary>
    private void RegisterPurchaseEvents() 
    {
        DeregisterPurchaseEvents();
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceeded = (GooglePurchase purchase) => { StoreKitTransaction transaction = new StoreKitTransaction();
        transaction.productIdentifier = purchase.productId;
            HandleStoreKitManagerpurchaseSuccessful(transaction);
        };
        GoogleIABManager.purchaseFailedEvent += purchaseFailed = (string error) => { HandleStoreKitManagerpurchaseFailed(error);
        };
    }

    /// <summary>
    /// Deregisters the purchase events.
    /// </summary>
    private void DeregisterPurchaseEvents() 
    {
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceeded;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailed;
        GoogleIABManager.queryInventoryFailedEvent -= HandleStoreKitManagerpurchaseFailed;
        GoogleIABManager.queryInventorySucceededEvent -= inventoryReceived;
    }

    /// <summary>
    /// Handles the store kit manager purchase failed by showing error message
    /// </summary>
    /// <param name="error">The store's error message.</param>
    private void HandleStoreKitManagerpurchaseFailed (string error) 
    {
        DeregisterPurchaseEvents();

        if (failScrim != null)
        {
            failScrim.SetActive(true);
        }
    }

    /// <summary>
    /// Handles the store kit manager purchase successful by showing success message and executing ExecutePurchase method on store with the new level name
    /// </summary>
    /// <param name="transaction">The completed transaction.</param>
    private void HandleStoreKitManagerpurchaseSuccessful (StoreKitTransaction transaction) 
    {
        DeregisterPurchaseEvents();
        if (successScrim != null)
        {
            successScrim.SetActive(true);
        }
        store.ExecutePurchase(transaction.productIdentifier);

    }
}

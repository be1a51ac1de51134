using System;
using UnityEngine;
using DaltaRa.Purchases;
using System.Collections;

public class CZStoreButton : CZButton
{
    public const string PRODUCT_WATCH_AD_GET_LEVELS = "watchadgetlevels";
    public const string PRODUCT_WATCH_AD_GET_SKIPS = "watchadgetskips";
    public const string PRODUCT_WATCH_AD_GET_LEVELS_AND_RESET_COUNT = "watchadgetlevelsresetcount";

    private const float ACTIVITY_VIEW_TIMEOUT = 15f;
	public GameObject buttonBacking;
	public GameObject repeatScrim;
	public GameObject successScrim;
	public GameObject failScrim;
    public GameObject parentDialogObjectToClose;

	private LevelStore store;

	/// <summary>
	/// If successfully purchased load the scene we are currently in. Makes this more modular for any scene.
	/// </summary>
	public bool onSuccessfulPurchaseReloadScene;
    public bool onSuccessfulPurchaseMoveOntoNextLevel;
	public string onSuccessfulPurchaseLoadSceneSpecified; //Used when buying from win screen

	public string productName = string.Empty;

	public GameObject buttonEnabledState;
	public GameObject buttonDisabledState;

	//By default it buys 1 skip pack. No UI supported to allow you to buy more at once.
	public int numToBuy = 1;

    /// <summary>
    /// If using this store button for ipad and potrait show then this will use them.
    /// </summary>
    public Monetization.PurchaseOptions purchaseItemType;

	private void Awake()
	{
		store = ColorZenGameEngine.Instance.Store;

        ConvertPurchaseData();

		if (store != null)
		{
            LevelPackData activeLevelPack = store.GetLevelPackFromPurchaseOption(purchaseItemType);

            if (activeLevelPack != null)
            {
                bool purchasedOrOwned = store.IsPurchased(activeLevelPack) || PlayerDataManager.checkPlayerOwnsPack(activeLevelPack);
                if (purchasedOrOwned)
                {
                    SetDisabledButtonBacking();
                }
            }
        }
    }

    void OnDestroy()
    {

    }

    private void SetDisabledButtonBacking()
    {
		if (buttonEnabledState != null && buttonDisabledState != null)
		{
			buttonEnabledState.SetActive(false);
			buttonDisabledState.SetActive(true);
		}
		// Fallback to the sprite override
		else if (GetComponent<tk2dSprite>() != null)
		{
			GetComponent<tk2dSprite>().enabled = false;
		}
		
        if(purchaseItemType != Monetization.PurchaseOptions.SkipsSmall && purchaseItemType != Monetization.PurchaseOptions.SkipsLarge)
		    this.enabled = false;
    }

	/// <summary>
	/// Get's all the purchased products for a user. Defined in unity editor.
	/// </summary>
	/// <returns><c>true</c>, if restore purchase was ised, <c>false</c> otherwise.</returns>
	protected bool isRestorePurchase()
	{
		bool isRestore = productName.ToLower() == "restore";
		return isRestore;
	}

	/// <summary>
	/// Whether or not the purchase fails or succeeds we make a separate call.
	/// </summary>
	protected override void OnButtonPressed()
	{
        base.OnButtonPressed();

        ActiveStatePanel activeStatePanel = GetComponent<ActiveStatePanel>();
        if(activeStatePanel != null)
        {
            if(activeStatePanel.MeetsCondition == false)
            {
                return;
            }
        }

        if (buttonPressedSound != null)
        {
            MusicController.PlaySound(buttonPressedSound);
        }

        //we check to see if we should offer an additional item with this purchase
        ColorZenGameEngine.Instance.Store.ReconsiderOfferingPackBundle();

        LevelPackData selectedLevelPackData = ColorZenGameEngine.Instance.Store.GetLevelPackFromPurchaseOption(purchaseItemType);
        //if we are offering a bundle, and this is a level pack purchase, not a skip purchase, and we haven't offered the bundle this session yet
        if (selectedLevelPackData != null && ColorZenGameEngine.Instance.Store.IsPackBundleOffered && !BundleOfferDialog.HasSeenBundleOffer())
        {
            string productId = ColorZenGameEngine.Instance.Store.GetProductIDFromPurchaseOption(purchaseItemType, productName); //we also want to grab the productID so we can pass that to the dialog
            BundleOfferDialog bundleOfferDialog = new BundleOfferDialog(productId);
            bundleOfferDialog.ShowDialog();
        }
        else
        {
            handleAndroidPurchase();
        }
    }

    private void handleAmazonPurchase()
    {
    }

    private void handleApplePurchase()
    {
       
    }

	private void handleAndroidPurchase()
	{
		string productId = ColorZenGameEngine.Instance.Store.GetProductIDFromPurchaseOption(purchaseItemType, productName);

        RegisterPurchaseEvents();

		if (isRestorePurchase())
		{
            ColorZenMobileGameEngine gameEngine = ColorZenGameEngine.Instance as ColorZenMobileGameEngine;
            gameEngine.DataIntegrityHandler.SendSyncRequest();
			handleAndroidRestore();
            SetDisabledButtonBacking();
		}
		else if (store.IsPurchased(productId))
		{
			if(purchaseItemType == Monetization.PurchaseOptions.SkipsSmall 
                || purchaseItemType == Monetization.PurchaseOptions.SkipsLarge) 
                //Always want to allow skips purchases, we need to grant them multiple times.
			{
                DeregisterPurchaseEvents();
			}
			else
			{
                DeregisterPurchaseEvents();
                
				//We want to only turn on this scrim in cases where we already own the product to show that we have "repeat purchased" and
				//thus are just executing the associated event.
                if (repeatScrim != null)
				{
					repeatScrim.SetActive(true);
				}
				
                //Don't show buy confirmed message on repeat purchase of restore. Maybe there is an error dialog..
				store.ExecutePurchase(productId, false, false);
			}
		}
		else
		{
            GoogleIAB.purchaseProduct(productId.ToLower());
		}

	}
	
	private void handleAppleRestore()
	{
       
	}
	
	private void handleAndroidRestore()
	{
       
		GoogleIABManager.queryInventoryFailedEvent += HandleStoreKitManagerpurchaseFailed;
        GoogleIABManager.queryInventorySucceededEvent += (inventory, skuInfos) =>
        {
            if (inventory.Count > 0)
            {
                foreach (GooglePurchase purchase in inventory)
                {
                    StoreKitTransaction transaction = new StoreKitTransaction();
                    transaction.productIdentifier = purchase.productId;
                    HandleStoreKitManagerpurchaseSuccessful(transaction);
                }
            }
            else
            {
                HandleStoreKitManagerpurchaseFailed("No purchases to restore.");
            }
        };

        string productId = ColorZenGameEngine.Instance.Store.GetProductIDFromPurchaseOption(purchaseItemType, productName);

        string[] skus = new string[] { productId.ToLower() };
		
        GoogleIAB.queryInventory(skus);
	}
	
	private void handleAmazonRestore()
	{
        debugAmazonPurchase("Trying to amazon restore");

        store.ExecuteAmazonRestore();

		//Turn on the success scrim, that will unlock all content regardless of the purchase state.
		if (successScrim != null && !successScrim.activeSelf)
		{
			successScrim.SetActive(true);
		}
	}
	
	/// <summary>
	/// Registers the purchase events.
	/// </summary>
    private void RegisterPurchaseEvents()
    {
        GoogleIABManager.purchaseSucceededEvent += HandleGoogleIABManagerpurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += HandleStoreKitManagerpurchaseFailed;

		StartCoroutine("PurchaseTimeout");
	}

    private void HandleGoogleIABManagerpurchaseSucceededEvent(GooglePurchase purchasedProduct)
    {
        StoreKitTransaction transaction = new StoreKitTransaction();
        transaction.productIdentifier = purchasedProduct.productId;
        HandleStoreKitManagerpurchaseSuccessful(transaction);
    }

	/// <summary>
	/// Deregisters the purchase events.
	/// </summary>
    private void DeregisterPurchaseEvents()
    {
        GoogleIABManager.purchaseSucceededEvent -= HandleGoogleIABManagerpurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= HandleStoreKitManagerpurchaseFailed;
    }

	/// <summary>
	/// If 15 seconds go by with no response there is a problem!
	/// </summary>
	private IEnumerator PurchaseTimeout()
	{
		yield return new WaitForSeconds(ACTIVITY_VIEW_TIMEOUT);
	}

	private void HandleStoreKitManagerpurchaseFailed(string error)
	{
		//The user has cancelled OR a purchase error occured. 
		StopCoroutine("PurchaseTimeout");
		DeregisterPurchaseEvents();

		//Turn on the fail scrim
		if (failScrim != null)
		{
			failScrim.SetActive(true);
		}
	}

	private void HandleStoreKitManagerpurchaseSuccessful(StoreKitTransaction transaction)
	{
		StopCoroutine("PurchaseTimeout");

		bool isRestore = isRestorePurchase();

        string productId = ColorZenGameEngine.Instance.Store.GetProductIDFromPurchaseOption(purchaseItemType, productName);

        if (transaction.productIdentifier.ToLower() == productId.ToLower() || isRestore)
		{
			DeregisterPurchaseEvents();

			//Turn on the success scrim
			if (successScrim != null)
			{
				successScrim.SetActive(true);
			}

			//Proceed with code that will provide the user their content
			store.ExecutePurchase(transaction.productIdentifier, isRestore, false);
			

			if (productId.ToLower() != "restore") //We don't want this setting for a restore purchase
			{
				SetDisabledButtonBacking();
			}
			
			if (!string.IsNullOrEmpty(onSuccessfulPurchaseLoadSceneSpecified))
			{
				CZLoadLevel.loadLevel(onSuccessfulPurchaseLoadSceneSpecified);
			}
			else if (onSuccessfulPurchaseReloadScene)
			{
				CZLoadLevel.loadLevel(Application.loadedLevelName);
			}
            else if (onSuccessfulPurchaseMoveOntoNextLevel)
            {
                string nextLevelName = LevelPackDataManager.GetNextLevelWithoutChangingPacks(Application.loadedLevelName);

                if (string.IsNullOrEmpty(nextLevelName))
                {
                    nextLevelName = "Home";
                }

                CZLoadLevel.loadLevel(nextLevelName);
            }
		}
    }

	private void HandleStoreKitManagerrestorefinished()
	{
		//Turn of the event registration
		DeregisterPurchaseEvents();

		//Turn on the success scrim
		if (successScrim != null && !successScrim.activeSelf)
		{
			successScrim.SetActive(true);
		}
	}

	private void HandleAmazonPurchaseSuccessful(string receiptSKU)
	{
        string convertedProductID = LevelStore.convertAmazonToRegularProductId(receiptSKU);

		bool isRestore = isRestorePurchase();

        string storeItemID = ColorZenGameEngine.Instance.Store.GetProductIDFromPurchaseOption(purchaseItemType, productName);

        if (convertedProductID.ToLower() == storeItemID.ToLower() || isRestore)
		{
            debugAmazonPurchase("Purchase of : " + storeItemID + " through amazon succeeded for sku : " + receiptSKU);
            DeregisterPurchaseEvents();

			//Turn on the success scrim
			if (successScrim != null && !successScrim.activeSelf)
			{
				successScrim.SetActive(true);
			}
			
			//Proceed with code that will provide the user their content
			store.ExecuteAmazonPurchase(receiptSKU, false);

            if (storeItemID.ToLower() != "restore") //We don't want this setting for a restore purchase
			{
				SetDisabledButtonBacking();
			}
			
			if (!string.IsNullOrEmpty(onSuccessfulPurchaseLoadSceneSpecified))
			{
                debugAmazonPurchase("Amazon post buy , loading level : " + onSuccessfulPurchaseLoadSceneSpecified);
                CZLoadLevel.loadLevel(onSuccessfulPurchaseLoadSceneSpecified);
			}
			else if (onSuccessfulPurchaseReloadScene)
			{
                debugAmazonPurchase("Amazon post buy , reloading level");
                CZLoadLevel.loadLevel(Application.loadedLevelName);
			}
            else if (onSuccessfulPurchaseMoveOntoNextLevel)
            {
                debugAmazonPurchase("Amazon post buy , moving onto next level");
                string nextLevelName = LevelPackDataManager.GetNextLevelWithoutChangingPacks(Application.loadedLevelName);
			
                if (string.IsNullOrEmpty(nextLevelName))
                {
                    nextLevelName = "Home";
                }
			
                CZLoadLevel.loadLevel(nextLevelName);
            }
		}
    }

    private void HandleAmazonPurchaseFailed(string reason)
    {
        string productId = ColorZenGameEngine.Instance.Store.GetProductIDFromPurchaseOption(purchaseItemType, productName);
        debugAmazonPurchase("Purchase of : " + productId + " failed because : " + reason);


        if (reason.ToLower().Equals("already owned"))
        {
            debugAmazonPurchase("Product was already owned, trying to restore / execute purchase again");

            HandleAmazonPurchaseSuccessful(productId);
        }
        else
        {
            debugAmazonPurchase("Showing the fail scrim for an amazon fail");
            //Turn on the fail scrim
            if (failScrim != null)
            {
                failScrim.SetActive(true);
            }
        }
    }

    private void debugAmazonPurchase(string message)
    {
    }

    private void ConvertPurchaseData()
    {
        if (purchaseItemType == Monetization.PurchaseOptions.None)
        {
            if (productName.Contains("levelpackbundle"))
            {
                purchaseItemType = Monetization.PurchaseOptions.LevelPackBundle;
            }
            else if (productName.Contains("levelpackclassic"))
            {
                purchaseItemType = Monetization.PurchaseOptions.ClassicPack;
            }
            else if (productName.Contains("levelpack1"))
            {
                purchaseItemType = Monetization.PurchaseOptions.NaturePack;
            }
            else if (productName.Contains("levelpack2"))
            {
                purchaseItemType = Monetization.PurchaseOptions.SerenityPack;
            }
            else if (productName.Contains("levelpack3"))
            {
                purchaseItemType = Monetization.PurchaseOptions.ReflectionsPack;
            }
            else if (productName.Contains("levelpack4"))
            {
                purchaseItemType = Monetization.PurchaseOptions.SeasonsPack;
            }
            else if (productName.Contains("levelskippack10"))
            {
                purchaseItemType = Monetization.PurchaseOptions.SkipsSmall;
            }
            else if (productName.Contains("levelskippack60"))
            {
                purchaseItemType = Monetization.PurchaseOptions.SkipsLarge;
            }
        }
    }
}

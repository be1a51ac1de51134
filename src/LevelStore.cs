using UnityEngine;
using System.Collections.Generic;
using DaltaRa.Purchases;
using DaltaRa.XML;
using Monetization;

using System;
 
/// <summary>
/// A static class that contains information about the game's level packs as well
/// as information about the game's in-app purchases.
/// </summary>
public class LevelStore
{
    #region Constants and Readonly's

    /// <summary>
    /// This constant refers to the number of chapters in the original version of the app.
    /// </summary>
    public const int NUM_CHAPTERS_ORIGINAL = 6;

    /// <summary>
    /// Number of Levels in the first chapter that are completely unlocked without making an In-App
    /// Purchase.
    /// </summary>
    public const int NUM_FREE_LEVELS_IN_CHAPTER_1 = 20;

    /// <summary>
    /// Number of Levels in the second chapter that are completely unlocked without making an In-App
    /// Purchase.
    /// </summary>
    public const int NUM_FREE_LEVELS_IN_CHAPTER_2 = 10;

    /// <summary>
    /// Number of levels per chapter. now decoupled from chapter.
    /// </summary>
    public const int NUM_LEVELS_PER_CHAPTER = 20;

    public const int NUM_LEVELS_PER_CHAPTER_SAMPLE = 10;
            
    /// <summary>
    /// Unique string that the Develop Console uses to recognize the one-click unlock product.
    /// </summary>
    public const string UNLOCK_LEVELS_PRODUCT_ID = "UnlockLevels";

    /// <summary>
    /// Unique string that the Develop Console uses to recognize the large level skip product.
    /// </summary>
    public const string LEVEL_SKIP_PACK_60_PRODUCT_ID = "levelskippack60";

    /// <summary>
    /// Unique string that the Develop Console uses to recognize the 10 pack level skip product.
    /// </summary>
    public const string LEVEL_SKIP_PACK_10_PRODUCT_ID = "levelskippack10";

    /// <summary>
    /// Public key given out by Google Play.
    /// </summary>
    private const string GOOGLE_PUBLIC_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

    /// <summary>
    /// The last level of demo.
    /// </summary>
    public const string LAST_LEVEL_OF_CLASSIC_DEMO = "2-10";

    /// <summary>
    /// The next level after classic demo.
    /// </summary>
    public const string NEXT_LEVEL_AFTER_CLASSIC_DEMO = "2-11";

    /// <summary>
    /// The classic mid chapter upsell. W appear after completing this level
    /// </summary>
    public const string CLASSIC_MID_CHAPTER_UPSELL = "1-10";
                
    /// <summary>
    /// The LEV l_ HOME.
    /// </summary>
    public const string LEVEL_HOME = "Home";

    /// <summary>
    /// The LEV l_ PAC k_ U.
    /// </summary>
    public const string LEVEL_PACK_UI = "LevelPackUI";

    /// <summary>
    /// The PAC k_ IDENTIFIE r_ CLASSIC.
    /// </summary>
    public const string PACK_IDENTIFIER_CLASSIC     = "CLASSIC";//if this changes => change LevelPackDataManager also
    /// <summary>
    /// The PAC k_ IDENTIFIE r_ NATURE.
    /// </summary>
    public const string PACK_IDENTIFIER_NATURE      = "NATURE";//if this changes => change LevelPackDataManager also
    /// <summary>
    /// The PAC k_ IDENTIFIE r_ SERENITY.
    /// </summary>
    public const string PACK_IDENTIFIER_SERENITY    = "SERENITY";//if this changes => change LevelPackDataManager also
    /// <summary>
    /// The PAC k_ IDENTIFIE r_ REFLECTION.
    /// </summary>
    public const string PACK_IDENTIFIER_REFLECTION  = "REFLECTION";//if this changes => change LevelPackDataManager also
    /// <summary>
    /// The PAC k_ IDENTIFIE r_ SEASONS.
    /// </summary>
    public const string PACK_IDENTIFIER_SEASONS     = "SEASONS";//if this changes => change LevelPackDataManager also

    public const string SAMPLE_SUFFIX = "_SAMPLE";
    /// <summary>
    /// The PAC k_ IDENTIFIE r_ NATURE_SAMPLE.
    /// </summary>
    public const string PACK_IDENTIFIER_NATURE_SAMPLE      = "NATURE_SAMPLE";//if this changes => change LevelPackDataManager also
    /// <summary>
    /// The PAC k_ IDENTIFIE r_ SERENITY_SAMPLE.
    /// </summary>
    public const string PACK_IDENTIFIER_SERENITY_SAMPLE    = "SERENITY_SAMPLE";//if this changes => change LevelPackDataManager also
    /// <summary>
    /// The PAC k_ IDENTIFIE r_ REFLECTION_SAMPLE.
    /// </summary>
    public const string PACK_IDENTIFIER_REFLECTION_SAMPLE  = "REFLECTION_SAMPLE";//if this changes => change LevelPackDataManager also
    /// <summary>
    /// The PAC k_ IDENTIFIE r_ SEASONS_SAMPLE.
    /// </summary>
    public const string PACK_IDENTIFIER_SEASONS_SAMPLE     = "SEASONS_SAMPLE";//if this changes => change LevelPackDataManager also

    public const string AMAZON_PRODUCT_PACKAGE_PREFIX = "com.dalsatec.colorzen.";

    
    #endregion

    #region Properties

    /// <summary>
    /// Total number of chapters across all level packs.
    /// </summary>
    public static int TotalChapters { get; private set;}

    /// <summary>
    /// Gets the store products.
    /// </summary>
    /// <value>The store products.</value>
    public static string[] StoreProducts { get; private set; }

    /// <summary>
    /// Gets the amazon products arrays.
    /// </summary>
    /// <value>The amazon products.</value>
    public static string[] AmazonProducts { get; private set; }

    /// <summary>
    /// Represents the state and promotion surrounding a particular bundle. 
    /// </summary>
    /// <value>The bundles.</value>
    public static List<Bundle> Bundles { get; private set; }

    public static Stores CurrentStore{ get; private set; }



    #endregion

    #region Fields

    private List<string> purchasedItems;
    private Dictionary<string, string> localizedPriceInfo;
    private Dictionary<string, string> pricingInfo;
    public Dictionary<string, string> productIdToPackId;
    public Dictionary<string, string> packIdToProductId;

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="LevelStore"/> class.
    /// </summary>
    public LevelStore()
    {
        purchasedItems = new List<string>();
        this.initLocalizedPriceInfoWithFallBackData();
        this.initProductIdToPackIdDictionary();
    }

    static LevelStore()
    {
        Dictionary<string, LevelPackData> levelPackMap = LevelPackDataManager.LevelPackDataMap;
        List<string> consumableProductIDs = new List<string>();
        List<string> amazonProductIDs = new List<string>();
        List<string> autoRenewSubscriptionProductIDs = new List<string>();


        TotalChapters = 0;
        
        //Make sure we get the right store.
        switch(Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
            {
                CurrentStore = Stores.iTunes;
                break;
            }
            case RuntimePlatform.Android:
            {
                CurrentStore = Stores.GooglePlay;                
                break;
            }
            default:
            {
                CurrentStore = Stores.None;
                break;
            }
        }
        
        ParseBundleInformation();
        
        //Get Product IDs
        consumableProductIDs.Add(UNLOCK_LEVELS_PRODUCT_ID);
        consumableProductIDs.Add(CurrentBundle.PurchaseInfo.StoreID);
        foreach(KeyValuePair<string,LevelPackData> keyAndValue in levelPackMap)
        {
            TotalChapters += keyAndValue.Value.ParsedChapterPrefixes.Count;
            if(keyAndValue.Value.IsPurchaseable)
            {
                consumableProductIDs.Add(keyAndValue.Value.PurchaseInfo.StoreID);
                amazonProductIDs.Add(keyAndValue.Value.PurchaseInfo.AmazonStoreID);
            }
        }
        consumableProductIDs.Add(LEVEL_SKIP_PACK_10_PRODUCT_ID);
        amazonProductIDs.Add(AMAZON_PRODUCT_PACKAGE_PREFIX + LEVEL_SKIP_PACK_10_PRODUCT_ID);
        
        consumableProductIDs.Add(LEVEL_SKIP_PACK_60_PRODUCT_ID);
        amazonProductIDs.Add(AMAZON_PRODUCT_PACKAGE_PREFIX + LEVEL_SKIP_PACK_60_PRODUCT_ID);

        
        StoreProducts = consumableProductIDs.ToArray();
        AmazonProducts = amazonProductIDs.ToArray();
    }
    #endregion
    /// <summary>
    /// Parses the bundle information.
    /// </summary>
    private static void ParseBundleInformation()
    {
        XMLParser parser = new XMLParser();
        XMLNodeList nl;
        
        XMLNode topNode;
        XMLNode node;
        
        TextAsset xmlAsset = Resources.Load("LevelPacksData") as TextAsset;
        string xmlData = xmlAsset.ToString();
        topNode = parser.Parse(xmlData);

        nl = topNode.GetNodeList("ROOT>0>BUNDLES>0>BUNDLE");

        Bundles = new List<Bundle>(nl.Count);
        for(int i = 0; i < nl.Count; ++i)
        {
            node = (XMLNode)nl[i];
            Bundles.Add(new Bundle(node));
        }
    }
    
    /// <summary>
    /// Gets a particular instance of the level pack class corresponding
    /// to the level pack that the given PurchaseOption enum corresponds to.
    /// </summary>
    /// <returns>The level pack from purchase option.</returns>
    /// <param name="purchaseItemType">Purchase item type.</param>
    public LevelPackData GetLevelPackFromPurchaseOption(PurchaseOptions purchaseItemType)
    {
        LevelPackData returnValue;
        
        switch(purchaseItemType)
        {
            case PurchaseOptions.ClassicPack:
                returnValue = LevelPackDataManager.GetLevelPackData(LevelPackIdentifier.CLASSIC);
                break;
            case PurchaseOptions.NaturePack:
                returnValue = LevelPackDataManager.GetLevelPackData(LevelPackIdentifier.NATURE);
                break;
            case PurchaseOptions.ReflectionsPack:
                returnValue = LevelPackDataManager.GetLevelPackData(LevelPackIdentifier.REFLECTION);
                break;
            case PurchaseOptions.SerenityPack:
                returnValue = LevelPackDataManager.GetLevelPackData(LevelPackIdentifier.SERENITY);
                break;
            case PurchaseOptions.SeasonsPack:
                returnValue = LevelPackDataManager.GetLevelPackData(LevelPackIdentifier.SEASONS);
                break;
            default:
                returnValue = null;
                break;
        }    
        return returnValue;    
    }
    
    /// <summary>
    /// Gets the product Id from Purchase option.
    /// </summary>
    /// <returns>Te product id corr to the PurchaseOption/ fallback value if it doesn't exist</returns>
    /// <param name="purchaseItemType">Purchase item type.</param>
    /// <param name="fallBack">Fallback value if no product is found for the given purchase option.</param>
    public string GetProductIDFromPurchaseOption(PurchaseOptions purchaseItemType, string fallBack)
    {
        string returnValue;
        
        switch(purchaseItemType)
        {
            case PurchaseOptions.ClassicPack:
                LevelPackData classicData = LevelPackDataManager.GetLevelPackData(LevelPackIdentifier.CLASSIC);
                returnValue = classicData.PurchaseInfo.StoreID;
                break;
            case PurchaseOptions.NaturePack:
                LevelPackData natureData = LevelPackDataManager.GetLevelPackData(LevelPackIdentifier.NATURE);
                returnValue = natureData.PurchaseInfo.StoreID;
                break;
            case PurchaseOptions.ReflectionsPack:
                LevelPackData reflectionData = LevelPackDataManager.GetLevelPackData(LevelPackIdentifier.REFLECTION);
                returnValue = reflectionData.PurchaseInfo.StoreID;
                break;
            case PurchaseOptions.SerenityPack:
                LevelPackData serenityData = LevelPackDataManager.GetLevelPackData(LevelPackIdentifier.SERENITY);
                returnValue = serenityData.PurchaseInfo.StoreID;
                break;
            case PurchaseOptions.SeasonsPack:
                LevelPackData seasonsData = LevelPackDataManager.GetLevelPackData(LevelPackIdentifier.SEASONS);
                returnValue = seasonsData.PurchaseInfo.StoreID;
                break;
            case PurchaseOptions.LevelPackBundle:
                returnValue = CurrentBundle.PurchaseInfo.StoreID;
                break;
            case PurchaseOptions.SkipsSmall:
                returnValue = LEVEL_SKIP_PACK_10_PRODUCT_ID;
                break;
            case PurchaseOptions.SkipsLarge:
                returnValue = LEVEL_SKIP_PACK_60_PRODUCT_ID;
                break;
            default:
                returnValue = fallBack;
                break;
        }    
        return returnValue;       
    }
    #region Helpers
    
    private void initLocalizedPriceInfoWithFallBackData()
    {
        Dictionary<string, LevelPackData> levelPackMap = LevelPackDataManager.LevelPackDataMap;
        this.localizedPriceInfo = new Dictionary<string, string>();
        this.localizedPriceInfo.Add(UNLOCK_LEVELS_PRODUCT_ID, DISPLAY_PRICE_UNLOCK_ALL);
        this.localizedPriceInfo.Add(LEVEL_SKIP_PACK_60_PRODUCT_ID, DISPLAY_PRICE_SKIPS_60);
        this.localizedPriceInfo.Add(LEVEL_SKIP_PACK_10_PRODUCT_ID, DISPLAY_PRICE_SKIPS_10);
        foreach(KeyValuePair<string,LevelPackData> keyAndValue in levelPackMap)
        {
            if(keyAndValue.Value.IsPurchaseable)
            {
                this.localizedPriceInfo.Add(keyAndValue.Value.PurchaseInfo.StoreID, keyAndValue.Value.PurchaseInfo.Price);
            }
        }
        
        this.localizedPriceInfo.Add(CurrentBundle.PurchaseInfo.StoreID, DISPLAY_PRICE_BUNDLE);
    }
    
    private void initProductIdToPackIdDictionary()
    {
        Dictionary<string,LevelPackData> levelPackMap = LevelPackDataManager.LevelPackDataMap;
        this.productIdToPackId = new Dictionary<string, string>();
        this.packIdToProductId = new Dictionary<string, string>();
        
        foreach(KeyValuePair<string,LevelPackData> keyAndValue in levelPackMap)
        {
            if(keyAndValue.Value.IsPurchaseable)
            {
                this.productIdToPackId.Add(keyAndValue.Value.PurchaseInfo.StoreID, keyAndValue.Value.IdentifierCode);
                this.packIdToProductId.Add(keyAndValue.Value.IdentifierCode, keyAndValue.Value.PurchaseInfo.StoreID);
            }
        }
    }

    [Obsolete("This shouldn't be used anymore. Use the enumeration IsPurchased")]
    public bool IsPackPurchased(string packIdentifier)
    {
        bool isPurchased = false;
        if(this.packIdToProductId.ContainsKey(packIdentifier))
        {
            string productId = this.packIdToProductId[packIdentifier];
            if(productId != string.Empty && this.IsPurchased(productId))
            {
                isPurchased = true;
            }
        }
        
        this.debugStore("Store : Is pack purchased ? : " + packIdentifier + " : " + isPurchased);
        
        return isPurchased;
    }

    public bool IsPurchased(LevelPackData pack)
    {
        return this.IsPurchased(pack.PurchaseInfo.StoreID);
    }

    /// <summary>
    /// Checks if a particular product ID has been puchased
    /// </summary>
    /// <returns>true if it has, false if it hasn't.</returns>
    /// <param name="productIdentifier">Product identifier.</param>
    public bool IsPurchased(string productIdentifier)
    {
        return this.purchasedItems.Contains(productIdentifier.ToLower());
    }
    #endregion

    #region Public

    public void Initialize()
    {
        //Always initialize the google store because there's some testing stuff in it that we're
        //gonna need to use via in-app purchases doesn't bloody matter where you are.
        GoogleIAB.init(GOOGLE_PUBLIC_KEY);

        ColorZenMobileGameEngine engine = ColorZenGameEngine.Instance as ColorZenMobileGameEngine;

        engine.NetworkReachableResult += (bool result) =>
        {
            if(result == true)
            {
                this.RegisterStoreSetupEvents();
                this.initializeAndroidStore();
            }
        };

       ColorZenGameEngine.Instance.StartCoroutine(ColorZenGameEngine.Instance.CheckInternetConnectivity());
    }
    
    private void initializeEditorStore()
    {
        CheckAndMarkPurchases.checkForAndMarkOwnedPurchases();
    }
    
    private void initializeiOSStore()
    {
    }
    
    private void initializeAndroidStore()
    {
        initializeNonAmazonStore();
    }
    
    private void initializeNonAmazonStore()
    {
        GoogleIAB.queryInventory(StoreProducts);
    }
    
    private string getIOSString(string[] pids)
    {
        string returnValue = string.Empty;
        foreach(string productId in pids)
        {
            returnValue = returnValue + productId + ",";
        }
        return returnValue;
    }
    
    public void ExecuteAmazonPurchase(string amazonProductId, bool bIsRestorePurchase)
    {
    }
    
    public void ExecuteAmazonRestore()
    {
        foreach(string productId in this.purchasedItems)
        {
            this.ExecutePurchase(productId, true);
        }
    }
    
    public void ExecutePurchase(string productId, bool bIsRestorePurchase = false, bool bIsFreePurchase = false)
    {
        bool bIsConsumable = false;
        StatLogger logger = StatLogger.getInstance();

        if(productId.ToLower() == UNLOCK_LEVELS_PRODUCT_ID.ToLower())
        {
            foreach(LevelPackData packData in LevelPackDataManager.LevelPacks)
            {
                if(PlayerDataManager.checkPlayerOwnsPack(packData))
                {
                    PlayerDataManager.UnlockAllLevelsForPack(packData.IdentifierCode);
                }
            }
            PlayerDataManager.markPlayerOwnsRemoveLevelRestrictions();
        }
        
        //This is for the Level Packs
        if(this.productIdToPackId.ContainsKey(productId))
        {
            string packIdentifier = this.productIdToPackId[productId];
            
            ///The new stuff - we use the data manager to manage gettin access to the data manager
            ///Seems a bit roundabout but it does the right things as long as the PlayerDataManager 
            ///and LevelsPackDataManager
            ///__________
            
            PlayerDataManager.setPlayerOwnsPack(packIdentifier);
            PlayerDataManager.GainOwnershipOfPack(packIdentifier);

            if(this.IsPurchased(UNLOCK_LEVELS_PRODUCT_ID))
            {
                PlayerDataManager.UnlockAllLevelsForPack(packIdentifier);
            }
            
            //Track an analytics event if we just got the DLC from a  non restore purchase.
            if(!bIsRestorePurchase)
            {
                PlayerDataManager.setChapterScreenPackToOrientOn(packIdentifier);
                logger.logPurchaseOfLevelPack(packIdentifier);
            }
        }
        
        
        //This is for the Level Pack Bundle
        foreach(Bundle bundle in Bundles)
        {
            if(productId.ToLower() == bundle.PurchaseInfo.StoreID.ToLower())
            {
                foreach(LevelPackData packData in bundle.PacksInBundle)
                {
                    PlayerDataManager.DataManager.OwnLevelPack(packData);
                    PlayerDataManager.GainOwnershipOfPack(packData.IdentifierCode);
                }
            }
        }
        
        //This is for the 10 Skips
        if(productId.ToLower() == LEVEL_SKIP_PACK_10_PRODUCT_ID.ToLower())
        {
            bIsConsumable = true;
            PlayerDataManager.addSkipsToInventory(10);
            if(!bIsRestorePurchase)
            {
                logger.logPurchaseSkipsSmallPack();
            }
        }
        
        //This is for the 80 Skips
        if(productId.ToLower() == LEVEL_SKIP_PACK_60_PRODUCT_ID.ToLower())
        {
            bIsConsumable = true;
            PlayerDataManager.addSkipsToInventory(80);
            if(!bIsRestorePurchase)
            {
                logger.logPurchaseSkipsLargePack();
            }
        }
        
        if(!this.purchasedItems.Contains(productId.ToLower())  && !bIsConsumable)
        {
            this.purchasedItems.Add(productId.ToLower()); 
        }            

        this.ReconsiderOfferingPackBundle();
        
        if(bIsConsumable)
        {
            GoogleIAB.consumeProduct(productId.ToLower());
        }

        if(!bIsRestorePurchase)
        {
            ColorZenMobileGameEngine engine = ColorZenGameEngine.Instance as ColorZenMobileGameEngine;
            if(engine != null)
            {
                engine.DataIntegrityHandler.SendSyncRequest();
            }
        }
     
    }
    
    #region Platform Specific

    #region Google
    
    private void RegisterStoreSetupEvents()
    {
        GoogleIABManager.queryInventorySucceededEvent +=
            (List<GooglePurchase> purchases, List<GoogleSkuInfo> skuInfos) =>
            {
            this.PopulatePlayerInventory(purchases);
            this.HandleStoreKitManagerproductListReceived(null);
            this.StoreGoogleSKUPrices(skuInfos);
            CheckAndMarkPurchases.checkForAndMarkOwnedPurchases();                
            };

        GoogleIABManager.queryInventoryFailedEvent += (string error) =>
        {
            this.HandleStoreKitManagerproductListRequestFailed(error);
        };  
    }
    
    private void DeregistersStoreSetupEvents()
    {
    }
    
    #endregion
    #region Apple 

    private void HandleStoreKitManagerproductListRequestFailed(string error)
    {
        DeregistersStoreSetupEvents();
    }
    
    private void HandleStoreKitManagerproductListReceived(List<StoreKitProduct> products)
    {
        DeregistersStoreSetupEvents();
    }
    
    #endregion
    #endregion


    #region Setup

    private void PopulatePlayerInventory(List<GooglePurchase> receivedInventory)
    {
        foreach(GooglePurchase purchase in receivedInventory)
        {
            this.debugStoreGoogle("Adding to google purchase player inventory : " + purchase.productId.ToLower());
            this.purchasedItems.Add(purchase.productId.ToLower());
        }

        this.ReconsiderOfferingPackBundle();
    }

    private void StoreGoogleSKUPrices(List<GoogleSkuInfo> googleSKUs)
    {
        if(googleSKUs.Count > 0)
        {
            this.initLocalizedPriceInfoWithFallBackData();

            foreach(GoogleSkuInfo skuInfo in googleSKUs)
            {
                this.localizedPriceInfo[skuInfo.productId] = skuInfo.price;
            }
        }
    }
 
    ///For debug / TESTING PURPOSES ONLY!!!
    public void clearItemPurchaseList()
    {
        this.purchasedItems.Clear();
    }
    
    
    ///For debug / TESTING PURPOSES ONLY!!!
    public void forceAddItemToPurchasedItemsList(string newItemId)
    {
        if(this.purchasedItems != null && !this.purchasedItems.Contains(newItemId))
        {
            this.debugStore("Force adding : " + newItemId + " to purchased items");
            this.purchasedItems.Add(newItemId.ToLower());
        }
        this.ReconsiderOfferingPackBundle();
    }

    #endregion

    #region Price

    /// <summary>
    /// Gets the localized price of a item.
    /// </summary>
    /// <returns>A string containing the localizde price. Returns empty string if price information
    /// does not exist for the given producutId.
    /// </returns>
    /// <param name="productId">Product identifier.</param>
    public string getLocalizedPriceOfItem(string productId)
    {
        string returnValue = string.Empty;
        
        if(this.localizedPriceInfo == null || !this.localizedPriceInfo.ContainsKey(productId))
        {
            this.initLocalizedPriceInfoWithFallBackData();
        }
        
        if(this.localizedPriceInfo.ContainsKey(productId))
        {
            returnValue = this.localizedPriceInfo[productId];
        }
        else
        {
            DebugUtils.LogError("Could not find localized price for : " + productId + " returning empty string");
        }
        return returnValue;   
    }

    /// <summary>
    /// Gets the localized price of item.
    /// </summary>
    /// <returns>The localized price of item.</returns>
    /// <param name="bundle">Bundle.</param>
    public string getLocalizedPriceOfItem(Bundle bundle)
    {
        return getLocalizedPriceOfItem(bundle.PurchaseInfo.StoreID);
    }

    #endregion

    #region Debug

    private void HandleAmazonPlayerInventory(string[] amazonSKUs)
    {
        foreach(string product in amazonSKUs)
        {
            string productId = convertAmazonToRegularProductId(product);
            //Skip packs may be bought more than once, so they are not kept in the inventory.
            if(productId.ToLower() != LEVEL_SKIP_PACK_10_PRODUCT_ID.ToLower()
               && productId.ToLower() != LEVEL_SKIP_PACK_60_PRODUCT_ID.ToLower())
            {
                this.debugStoreAmazon("Adding to amazon purchase player inventory : " + productId.ToLower());
                this.purchasedItems.Add(productId.ToLower());
            }
            else
            {
                this.debugStoreAmazon("Not going to add a skips product to the purchased items / inventory");
            }
        }        

        this.ReconsiderOfferingPackBundle();
    }

    public static void DEBUG_ConsumeAllLevelPurchases()
    {
        foreach(LevelPackData pack in LevelStore.CurrentBundle.PacksInBundle)
        {
            GoogleIAB.consumeProduct(pack.PurchaseInfo.StoreID);
        }
        GoogleIAB.consumeProduct(LEVEL_SKIP_PACK_10_PRODUCT_ID);
        GoogleIAB.consumeProduct(LEVEL_SKIP_PACK_60_PRODUCT_ID);
        GoogleIAB.consumeProduct(LevelStore.CurrentBundle.PurchaseInfo.StoreID);
        PlayerDataManager.ClearAllData();
        ColorZenGameEngine.Instance.Store.clearItemPurchaseList();
    }
    
    #region Debug Methods

    public void debugStore(string message)
    {
    }

    public void debugStoreApple(string message)
    {
    }
    
    public void debugStoreGoogle(string message)
    {
    }

    public void debugStoreAmazon(string message)
    {
    }
    #endregion

    #region Amazon

    public static string convertAmazonToRegularProductId(string amazonProductId)
    {
        string returnValue = string.Empty;

        if(amazonProductId.StartsWith(AMAZON_PRODUCT_PACKAGE_PREFIX))
        {
            returnValue = amazonProductId.Remove(0, AMAZON_PRODUCT_PACKAGE_PREFIX.Length);
        }
        else
        {
            DebugUtils.LogError("Error : convertAmazonToRegularProductId : " + amazonProductId +
                                " does not start with correct prefix to remove, returning original value");
            returnValue = amazonProductId;
        }

        return returnValue;
    }

    #endregion
    
    #region Bundle
    internal void ReconsiderOfferingPackBundle()
    {
        if(includePackBundleOffer)
        {
            int bundledPacksPurchased = 0;
            foreach(LevelPackData pack in CurrentBundle.PacksInBundle)
            {
                if(PlayerDataManager.LevelsInPackAreOwned(pack) || this.IsPurchased(pack))
                {
                    bundledPacksPurchased++;
                }
            }

            includePackBundleOffer = bundledPacksPurchased < this.PacksOwnedUntilBundleUnAvailable;

        }
    }
    #endregion

    #endregion
    #endregion
    private bool includePackBundleOffer = true;
    private string DISPLAY_PRICE_UNLOCK_ALL = "$0.99";
    private string DISPLAY_PRICE_SKIPS_10 = "$0.99";
    private string DISPLAY_PRICE_SKIPS_60 = "$3.99";
    private string DISPLAY_PRICE_BUNDLE = "$3.99";

    public bool IsPackBundleOffered
    {
        get { return includePackBundleOffer; }
    }

    private int PacksOwnedUntilBundleUnAvailable
    {
        get { return 2; }
    }

    public static Bundle CurrentBundle
    {
        get
        {
            return Bundles.Find((Bundle bundle) => {
                return bundle.Active;});

        }
    }
}

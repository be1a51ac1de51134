/*
 * Drives the store's purchase buttons and level store through the test host: each test starts the
 * game, builds a button inside a loaded scene, taps it and steps frames, while Billing plays the
 * payment side by paying for or reporting ownership of a product id. Results are read back from
 * which scrim or result dialog a button switched on, from PlayerDataManager's pack, level, skip
 * and supporter state, and from CZGui's dialogs. Several tests leave a first tap unanswered to
 * check the failure path before a paid or owned product is reported.
 */
using UnityEngine;
using Xunit;

public class StoreTests
{
    /// <summary>
    /// Builds the button on an inactive object so productName and both scrims are set before
    /// activation starts the component, with a BoxCollider for taps. Both scrims begin inactive, so
    /// a test can tell which one the purchase result switched on.
    /// </summary>
    private static CZStoreButton StoreButton(string productName)
    {
        var go = new GameObject("Buy");
        go.SetActive(false);
        go.AddComponent<BoxCollider>();
        var button = go.AddComponent<CZStoreButton>();
        button.productName = productName;
        button.failScrim = new GameObject("Failed");
        button.failScrim.SetActive(false);
        button.successScrim = new GameObject("Succeeded");
        button.successScrim.SetActive(false);
        go.SetActive(true);
        return button;
    }

    [Fact]
    public void UnpaidPurchaseFailsAndAPaidOneGrantsThePack()
    {
        Game.Start();
        CZStoreButton buy = null;
        Game.Load("Store", () =>
        {
            // Marking the bundle offer as seen keeps the first pack tap from opening
            // BundlePackOfferDialog, which the second test shows happens otherwise.
            CZPlayerData.SetInt("HAS_SEEN_BUNDLE_OFFER", 1);
            buy = StoreButton("levelpack1");
        });
        // No payment is made before the step, so the purchase is expected to fail: the fail scrim
        // shows and NATURE stays unowned.
        Game.Tap(buy.gameObject);
        Host.Step();
        Assert.True(buy.failScrim.activeSelf);
        Assert.False(PlayerDataManager.checkPlayerOwnsPack("NATURE"));

        // The fail scrim is reset so the later check that it is off shows the paid attempt did not
        // raise it again.
        buy.failScrim.SetActive(false);
        Game.Tap(buy.gameObject);
        // Paying for levelpack1 is expected to grant NATURE and make it the pack the chapter
        // screen orients on.
        Billing.Pay("levelpack1");
        Host.Step();
        Assert.True(buy.successScrim.activeSelf);
        Assert.False(buy.failScrim.activeSelf);
        Assert.True(PlayerDataManager.checkPlayerOwnsPack("NATURE"));
        Assert.Equal("NATURE", PlayerDataManager.getChapterScreenPackToOrientOn());
    }

    [Fact]
    public void FirstPackPurchaseOffersTheBundleOnceWithItsPrices()
    {
        Game.Start();
        CZStoreButton buy = null;
        // HAS_SEEN_BUNDLE_OFFER is left unset here, so the first tap on levelpack2 opens the offer
        // dialog at once, before any step.
        Game.Load("Store", () => buy = StoreButton("levelpack2"));
        Game.Tap(buy.gameObject);
        GameObject offer = CZGui.Instance.getDialogInSceneByName("BundlePackOfferDialog");
        Assert.NotNull(offer);
        // The prices are read after a step; for levelpack2 the single-pack button names SERENITY.
        Host.Step();
        Assert.Equal("Buy SERENITY for 0.99", offer.transform.Find("BuyOnePackButton/OriginalPackBuyNowButtonText").GetComponent<TextMesh>().text);
        Assert.Equal("A 3.96 value", offer.transform.Find("BuyBundleButton/BundlePackBuyNowValueAmountText").GetComponent<TextMesh>().text);

        // Once the dialog is hidden and a frame passes, a second tap must not show the offer
        // again.
        CZGui.Instance.hideDialogByName("BundlePackOfferDialog");
        Host.Step();
        Game.Tap(buy.gameObject);
        Assert.Null(CZGui.Instance.getDialogInSceneByName("BundlePackOfferDialog"));
    }

    [Fact]
    public void SkipPackPurchaseAddsSkips()
    {
        Game.Start();
        ColorZenGameEngine engine = ColorZenGameEngine.Instance;
        int skips = PlayerDataManager.DataManager.AvailableSkips;
        // ExecutePurchase is called on the store directly, with no button or billing step; the
        // skip count must rise by exactly 10 and the pack must not be recorded as purchased.
        engine.Store.ExecutePurchase(LevelStore.LEVEL_SKIP_PACK_10_PRODUCT_ID);
        Assert.Equal(skips + 10, PlayerDataManager.DataManager.AvailableSkips);
        Assert.False(engine.Store.IsPurchased(LevelStore.LEVEL_SKIP_PACK_10_PRODUCT_ID));
    }

    [Fact]
    public void RestoreReplaysWhatTheInventoryHolds()
    {
        Game.Start();
        CZStoreButton restore = null;
        Game.Load("Store", () => restore = StoreButton("restore"));
        // A restore with nothing owned is expected to fail.
        Game.Tap(restore.gameObject);
        Host.Step();
        Assert.True(restore.failScrim.activeSelf);

        Game.Tap(restore.gameObject);
        // Owning levelpack3 during the restore grants REFLECTION and shows success without a
        // Host.Step call.
        Billing.Own("levelpack3");
        Assert.True(PlayerDataManager.checkPlayerOwnsPack("REFLECTION"));
        Assert.True(restore.successScrim.activeSelf);

        // Once Classic is restored, ads offer the first level that the next pack holds unowned.
        PlayerDataManager.DataManager.OwnLevel(11, 1);
        // With levels 1 and 2 of 11 owned, 11-3 is the first unowned level the ads should offer.
        PlayerDataManager.DataManager.OwnLevel(11, 2);
        Game.Tap(restore.gameObject);
        Billing.Own("levelpackclassic");
        Assert.Equal("11-3", PlayerDataManager.getNextLevelToGainViaAds());
    }

    [Fact]
    public void BecomingASupporterNeedsAPaidPurchase()
    {
        Game.Start();
        CZBecomeSupporterPurchaseButton supporter = null;
        CZRestorePurchaseButton restore = null;
        Game.Load("SocialScene", () =>
        {
            restore = Game.Make<CZRestorePurchaseButton>("Restore", new Vector3(3, 0, 0));
            restore.RestoreScrim = new GameObject("Restoring");
            restore.ResultScrim = new GameObject("RestoreResult").AddComponent<CZIAPResultScrim>();
            restore.ResultScrim.MessageField = new GameObject("RestoreMessage").AddComponent<LocalizableText>();
            var go = new GameObject("Supporter");
            go.SetActive(false);
            go.AddComponent<BoxCollider>();
            supporter = go.AddComponent<CZBecomeSupporterPurchaseButton>();
            supporter.PurchasingScrim = new GameObject("Purchasing");
            supporter.PriceLabel = new GameObject("Price");
            supporter.Label = new GameObject("Label").AddComponent<LocalizableText>();
            supporter.AlreadyPurchasedMessageId = "SupporterBadgeOwned";
            supporter.Label.stringId = "upgradepopup.ok";
            var result = new GameObject("Result");
            result.SetActive(false);
            supporter.ResultDialog = result.AddComponent<CZIAPResultScrim>();
            supporter.ResultDialog.MessageField = new GameObject("Message").AddComponent<LocalizableText>();
            supporter.ResultDialog.MessageField.stringId = "upgradepopup.ok";
            go.SetActive(true);
        });
        // Web requests are redirected before the tap, and the supporter purchase is then expected
        // to fail with IAPResultDialogFailed and no supporter status.
        Host.WwwRedirect = "http://127.0.0.1:9";
        Game.Tap(supporter.gameObject);
        Host.Step();
        Assert.True(supporter.ResultDialog.gameObject.activeSelf);
        Assert.Equal("IAPResultDialogFailed", supporter.ResultDialog.MessageField.stringId);
        Assert.False(PlayerDataManager.IsPaidSupporter());

        // A later restore is not this button's result.
        supporter.ResultDialog.gameObject.SetActive(false);
        Game.Tap(restore.gameObject);
        // The restore completes while the supporter button still exists; its result dialog must
        // stay hidden and its label unchanged.
        Billing.Own("levelpack3");
        Assert.False(supporter.ResultDialog.gameObject.activeSelf);
        Assert.Equal("upgradepopup.ok", supporter.Label.stringId);

        // The button is made active again before the second tap, which is expected to succeed once
        // the supporter product id is paid.
        supporter.gameObject.SetActive(true);
        Game.Tap(supporter.gameObject);
        Billing.Pay(AlbeVia.IAP.Purchaser.SUPPORTER_PRODUCT_ID);
        Assert.True(PlayerDataManager.IsPaidSupporter());
        Assert.Equal("IAPResultDialogSuccess", supporter.ResultDialog.MessageField.stringId);
    }
}

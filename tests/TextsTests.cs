/*
 * Checks LocalizableText and LocalizablePriceText against the strings resource and the store, and
 * PromotionManager against a promotions file written under the host data path while Game.Server()
 * is open. Each text is built on an inactive object so its stringId is set before activation, then
 * read back from DisplayedFont after a Host.Step. A language switch needs Game.Restart with
 * Host.Language set first, and the blocks that change the host language, UNITY_LOCALE or the
 * loaded strings asset undo it in finally, so later tests start from English and the unchanged
 * table.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class TextsTests
{
    /// <summary>
    /// Activation comes after stringId is set, so the component starts with its id in place.
    /// </summary>
    private static LocalizableText Text(string stringId)
    {
        var go = new GameObject("Text");
        go.SetActive(false);
        LocalizableText text = go.AddComponent<LocalizableText>();
        text.stringId = stringId;
        go.SetActive(true);
        return text;
    }

    [Fact]
    public void TextsFollowTheLanguageWithTheirTokenReplaced()
    {
        Game.Start();
        LocalizableText text = null;
        Game.Load("Home", () => text = Text("customersupport.skipsrestored"));
        Host.Step();
        // The replacement value fills the string's token once a further frame renders it; the test
        // also expects this string at font size 30.
        text.updateReplacementValueForText("4");
        Host.Step();
        Assert.Equal("4 skips have been restored.", text.DisplayedFont.text);
        Assert.Equal(30, text.DisplayedFont.fontSize);

        // An unknown id shows empty text straight away, with no step needed.
        text.SetStringId("no.such.string");
        Assert.Equal(string.Empty, text.DisplayedFont.text);

        // Both the host language and UNITY_LOCALE are set before the scene loads, and the expected
        // text is the French string.
        Game.Restart();
        Host.Language = SystemLanguage.French;
        Environment.SetEnvironmentVariable("UNITY_LOCALE", "fr_CA");
        try
        {
            Game.Load("Home", () => text = Text("customersupport.skipsrestored"));
            Host.Step();
            text.updateReplacementValueForText("2");
            Host.Step();
            Assert.Equal(SystemLanguage.Faroese, ColorZenGameEngine.Instance.LocalizationManager.CurrentLanguage);
            Assert.Equal("2 sauts vous ont été rendus.", text.DisplayedFont.text);
        }
        finally
        {
            Host.Language = SystemLanguage.English;
            Environment.SetEnvironmentVariable("UNITY_LOCALE", null);
        }

        // A strings table that names its languages by two-letter codes, as the sample table does.
        var strings = (TextAsset)Resources.Load("strings");
        var textField = typeof(TextAsset).GetField("m_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        string fullNames = strings.text;
        textField.SetValue(strings, fullNames.Replace("LANG ID=\"english\"", "LANG ID=\"en\"").Replace("LANG ID=\"german\"", "LANG ID=\"de\""));
        // The restart comes after the table is swapped so the new language tags are the ones read.
        Game.Restart();
        Host.Language = SystemLanguage.German;
        try
        {
            LocalizableText ok = null;
            Game.Load("Home", () => { text = Text("upgradepopup.cancel"); ok = Text("upgradepopup.ok"); });
            Host.Step();
            Assert.Equal("Abbrechen", text.DisplayedFont.text);
            Assert.Equal("OK", ok.DisplayedFont.text);
            // Under German the OK string is expected at font size 65.
            Assert.Equal(65, ok.DisplayedFont.fontSize);
        }
        finally
        {
            Host.Language = SystemLanguage.English;
            // The original text is put back so later tests load the full-name tags.
            textField.SetValue(strings, fullNames);
        }
    }

    [Fact]
    public void PriceTextShowsTheStorePrice()
    {
        Game.Start();
        LocalizablePriceText price = null;
        Game.Load("Store", () =>
        {
            var go = new GameObject("Price");
            go.SetActive(false);
            price = go.AddComponent<LocalizablePriceText>();
            // The text shows the store price of the 60-skip pack, $3.99, even though a stringId is
            // also set.
            price.storeProductId = LevelStore.LEVEL_SKIP_PACK_60_PRODUCT_ID;
            price.stringId = "upgradepopup.ok";
            go.SetActive(true);
        });
        Host.Step();
        Assert.Equal("$3.99", price.DisplayedFont.text);
    }

    [Fact]
    public void ServedPromotionIsLiveInItsWindowShowsItsDialogOnceAndPricesItsPack()
    {
        Game.Start();
        using (StandInServer server = Game.Server())
        {
            // Both promotions run from two days before now to two days after, in UTC.
            string day = "yyyy-MM-ddTHH:mm:ssZ";
            string live = "<PROMO IDENTIFIER_CODE=\"SAMSUNG_PROMO\" NewUsersOnly=\"false\" DISABLED=\"false\" START_TIME=\"" + DateTime.UtcNow.AddDays(-2).ToString(day)
                + "\" END_TIME=\"" + DateTime.UtcNow.AddDays(2).ToString(day) + "\" Markets=\"GooglePlay\" INTERSTITIAL_RESOURCE_ID=\"SAMSUNG_PROMO\"><LEVEL_PACK IDENTIFIER_CODE=\"NATURE\" Price=\"0.49\" OldPrice=\"0.99\" /></PROMO>";
            // This promotion is in its window but needs MinVersion 9.0.0; the asserts below expect
            // it never to apply, leaving SERENITY with no deal.
            string tooNew = "<PROMO IDENTIFIER_CODE=\"NONE\" NewUsersOnly=\"false\" START_TIME=\"" + DateTime.UtcNow.AddDays(-2).ToString(day)
                + "\" END_TIME=\"" + DateTime.UtcNow.AddDays(2).ToString(day) + "\" MinVersion=\"9.0.0\" Markets=\"GooglePlay\"><LEVEL_PACK IDENTIFIER_CODE=\"SERENITY\" Price=\"0.29\" /></PROMO>";
            // The promotion is not running straight after the file is written and must become
            // running within Game.RunUntil.
            File.WriteAllText(Path.Combine(Host.DataPath, "www/mobile/live/dynamicGameSettings.xml"),
                "<settings lastRequiredGameVersion=\"1.6.3\"><PROMOTIONS>" + live + tooNew + "</PROMOTIONS></settings>");
            PromotionManager promotions = ColorZenGameEngine.Instance.PromotionManager;
            Assert.False(promotions.isPromotionRunning(PromotionId.SAMSUNG_PROMO));
            Assert.True(Game.RunUntil(() => promotions.isPromotionRunning(PromotionId.SAMSUNG_PROMO)));

            Assert.Equal("0.49", LevelPackDataManager.GetLevelPackData("NATURE").CurrentDeal.Price);
            Assert.True(promotions.HasActivePromotion(LevelPackIdentifier.NATURE));
            Assert.Null(LevelPackDataManager.GetLevelPackData("SERENITY").CurrentDeal);
            Assert.False(promotions.HasActivePromotion(LevelPackIdentifier.SERENITY));

            PromotionEnabledObject banner = null;
            // Across two visits the promotion dialog spawns only on the first, while the banner's
            // chunk is on both times.
            for (int visit = 0; visit < 2; visit++)
            {
                Game.Load("LevelPackUI", () =>
                {
                    // Left at the default id, it follows the first active promotion.
                    banner = new GameObject("PromoBanner").AddComponent<PromotionEnabledObject>();
                    banner.enabledChunk = new GameObject("OnSale");
                    var go = new GameObject("PromoUI");
                    go.SetActive(false);
                    var ui = go.AddComponent<PromoUIManager>();
                    // promoDialog is private, so reflection sets it to the best active promotion's
                    // resource before the object is activated.
                    typeof(PromoUIManager).GetField("promoDialog", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .SetValue(ui, Resources.Load(promotions.PickBestActivePromo().ResourceId));
                    go.SetActive(true);
                });
                Host.Step();
                Assert.Equal(visit == 0, GameObject.Find("SAMSUNG_PROMO(Clone)") != null);
                Assert.True(banner.enabledChunk.activeSelf);
            }
        }
    }
}

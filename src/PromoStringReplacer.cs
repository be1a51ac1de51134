/*
 * Fills promotion details into a localized text label, using the first pack deal of the best
 * active promotion. Awake subscribes to the label's text-ready event and, for price labels, points
 * the label at that pack's store product id. When the text arrives, the handler swaps in the pack
 * name, the level count and, for paid deals only, the old price.
 */
using UnityEngine;
using Promotions;

/// <summary>
/// Replaces a text string associated with a LocalizableText object with the 
/// name of the promo pack
/// </summary>
[RequireComponent(typeof(LocalizableText))]
public class PromoStringReplacer : MonoBehaviour {

	// Use this for initialization
	void Awake () 
    {
        LocalizableText text = GetComponent<LocalizableText>();
        // listen for the localized path to be resolved in order to swap out the string parts
        text.OnLocalizedTextReady += PromoStringReplacer_OnLocalizedTextReady;


        // set up the store product ids on the localizable price text
        if (text is LocalizablePriceText)
        {
            PromotionManager promoManager = ColorZenGameEngine.Instance.PromotionManager;
            Promotion promotion = promoManager.PickBestActivePromo();

            if (promotion != null)
            {
                System.Collections.Generic.List<PackDealInfo> deals = promotion.getAffectedPacks();

                if (deals.Count > 0)
                {
                    LevelPackData packData = LevelPackDataManager.GetLevelPackData(deals[0].PackID);
                    if (packData != null)
                    {
                        // The as-cast cannot yield null here, since the is-check above already
                        // matched the price subtype.
                        LocalizablePriceText priceLabel = text as LocalizablePriceText;
                        priceLabel.storeProductId = packData.PurchaseInfo.StoreID;
                    }
                }
            }
        }
	}

    void PromoStringReplacer_OnLocalizedTextReady(object sender, System.EventArgs e)
    {
        PromotionManager promoManager = ColorZenGameEngine.Instance.PromotionManager;
        Promotion promotion = promoManager.PickBestActivePromo();

        if (promotion != null)
        {
            LocalizableText text = sender as LocalizableText;
            if (text != null)
            {
                // The handler detaches itself only once a promotion and a label are both present,
                // so with no active promotion it stays subscribed and runs again on the next
                // text-ready event.
                text.OnLocalizedTextReady -= PromoStringReplacer_OnLocalizedTextReady;
                System.Collections.Generic.List<PackDealInfo> deals = promotion.getAffectedPacks();

                if (deals.Count > 0)
                {
                    LevelPackData packData = LevelPackDataManager.GetLevelPackData(deals[0].PackID);
                    if (packData != null)
                    {
                        text.DisplayedFont.text = packData.StringReplaceName(text.DisplayedFont.text);

                        // Level count is chapters times levels per chapter; for example, 5
                        // chapters of 20 levels put "100" in place of #PACKCOUNT#.
                        int numberOfPacks = packData.ChapterCount * packData.LevelsPerChapter;
                        text.DisplayedFont.text = text.DisplayedFont.text.Replace("#PACKCOUNT#", numberOfPacks.ToString());

                        // Free deals skip this step, so #PACKOLDPRICE# stays in their text
                        // unchanged. OldPrice is never null here, because PackDealInfo turns a
                        // missing value into an empty string.
                        if (deals[0].IsFreeDeal == false)
                        {
                            text.DisplayedFont.text = text.DisplayedFont.text.Replace("#PACKOLDPRICE#", deals[0].OldPrice);  
                        }
                    }
                }
            }
        }
    }
}

/*
 * Points the dynamic image at the best active promotion's URL for the configured UI type; with no
 * active promotion, the existing URL is left as it is.
 */
using UnityEngine;
using Promotions;

public class PromotionImageLoader : DynamicImageLoader 
{
    [SerializeField]
    PromotionUI UIType;

    void Awake()
    {
        PromotionManager promoManager = ColorZenGameEngine.Instance.PromotionManager;
        Promotion promotion = promoManager.PickBestActivePromo();

        if (promotion != null)
        {
            // GetURL yields an empty string when the promotion has no URL of this type.
            imageUrl = promotion.GetURL(UIType);
        }
    }
}

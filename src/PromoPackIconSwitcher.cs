using UnityEngine;
using Promotions;

/// <summary>
/// Switches the icon of the level pack to display the promo pack icon instead of 
/// the pack it represents normally.
/// </summary>
[RequireComponent(typeof(LevelPackIconComponent))]
public class PromoPackIconSwitcher : MonoBehaviour 
{
    void Awake()
    {
        LevelPackIconComponent packIconComponent = GetComponent<LevelPackIconComponent>();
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
                    packIconComponent.AssociatedLevelPackIdCode = packData.IdentifierCode;
                }
            }
        }
    }
}

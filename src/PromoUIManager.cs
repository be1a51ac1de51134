/*
 * Applies the best active promotion when the scene loads. Awake grants the player every pack whose
 * deal in that promotion is free. Start spawns the promotion dialog prefab once per promotion code
 * and marks it seen, so later loads skip it.
 */
using UnityEngine;
using Promotions;

/// <summary>
/// The PromoUIManager takes care of creating promotion dialogs and displaying the current
/// state of packs tied to promotions.
/// </summary>
public class PromoUIManager : BaseMonoBehaviour {
    [SerializeField]
    GameObject promoDialog;

    protected override void Awake()
    {
        base.Awake();

        PromotionManager promoMan = ColorZenGameEngine.Instance.PromotionManager;
        Promotion promo = promoMan.PickBestActivePromo();

        if (promo != null)
        {
            // assume all unlocking this on promo start up
            System.Collections.Generic.List<PackDealInfo> deals = promo.getAffectedPacks();

            // Ownership is granted on every Awake while the promotion is active, not only once, so
            // the grant call repeats on each scene load.
            foreach(PackDealInfo deal in deals)
            {
                if (deal.IsFreeDeal)
                {
                    LevelPackData packData = LevelPackDataManager.GetLevelPackData(deal.PackID);

                    if (packData != null)
                    {
                        PlayerDataManager.GainOwnershipOfPack(packData.IdentifierCode);
                    }
                }
            }
        }
    }

    protected override void Start()
    {
        base.Start();

        PromotionManager promoMan = ColorZenGameEngine.Instance.PromotionManager;
        Promotion promo = promoMan.PickBestActivePromo();

        if (promo != null && 
            CZPlayerData.HasSeenPromoDialog(promo.UniquePromotionCode) == false)
        {
            CreateGameObjectFromPrefab(promoDialog);
            // The seen flag is recorded after the dialog is created, keyed on the same identifier
            // code that the check above reads.
            CZPlayerData.SeenPromoDialog(promo.UniquePromotionCode);
        }
    }
}

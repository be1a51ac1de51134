using UnityEngine;
using System.Collections;
using Promotions;

/// <summary>
/// This is a concrete class applied to UI panels that are meant to display
/// when a promotion is running, but disappear if there is no promotion.
/// </summary>
public class PromoPanel : BaseMonoBehaviour {

    [SerializeField]
    GameObject[] SaleUIItems;

    [SerializeField]
    GameObject[] FreeUIItems;

    [SerializeField]
    GameObject targetPanel;

    Promotion activePromo;

    protected override void Awake()
    {
        base.Awake();
        PromotionManager promoMan = ColorZenGameEngine.Instance.PromotionManager;

        activePromo = promoMan.PickBestActivePromo();
        if (activePromo != null)
        {
            bool isFreePack = !activePromo.OfferingSale;
            ShowPromotion(isFreePack);
            StartCoroutine(CheckIfPromoIsActive());
        }
        else
        {
            RemovePromotion();
        }
    }

    IEnumerator CheckIfPromoIsActive()
    {
        double totalSeconds = activePromo.TimeLeft.TotalSeconds;
        do
        {
            float castDownTime = (float)totalSeconds;
            totalSeconds -= castDownTime;
            WaitForSeconds promoCheckTime = new WaitForSeconds(castDownTime);

            yield return promoCheckTime;

        } while (activePromo.Active);

        RemovePromotion(); // if we get out here, the promotion has expired
    }

    void ShowPromotion (bool isFree)
    {
        GameObject targetObject;
        for (int i = 0; i < FreeUIItems.Length; i++)
        {
            targetObject = FreeUIItems[i];
            targetObject.SetActive(isFree);
        }

        for (int i = 0; i < SaleUIItems.Length; i++)
        {
            targetObject = SaleUIItems[i];
            targetObject.SetActive(!isFree);
        }

        // set the purchase item type
        System.Collections.Generic.List<PackDealInfo> deals = activePromo.getAffectedPacks();
        if (deals.Count > 0)
        {
            PackDealInfo dealInfo = deals[0];
            CZStoreButton[] button = GetComponentsInChildren<CZStoreButton>();
            LevelPackData packInfo = LevelPackDataManager.GetLevelPackData(dealInfo.PackID);
            if (packInfo != null)
            {
                foreach (CZStoreButton czButton in button)
                {
                    czButton.purchaseItemType = packInfo.PurchaseInfo.PurchaseType;
                }
            }
        }
    }

    void RemovePromotion()
    {
        StopAllCoroutines();
        // destroy if an absolute target is specified, otherwise destroy self
        GameObject targetObject = targetPanel != null ? targetPanel : gameObject;

        Destroy(targetObject);
    }
}

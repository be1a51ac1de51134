using UnityEngine;
using Promotions;

/// <summary>
/// Base class for objects that need to access promotion data. If promoId is left
/// to the default PromotionId.NONE, then the first active promotion in the promo list
/// will be picked.
/// </summary>
[AddComponentMenu("")]
public class PromotionControlledObject : MonoBehaviour{

    public PromotionId promoId;

    protected Promotion promotionData;

	// Use this for initialization
	void Start () 
    {
        Init();
	}

    protected virtual void Init()
    {
        GetPromotionData();
    }
	
    private void GetPromotionData()
    {
        PromotionManager promoMan = ColorZenGameEngine.Instance.PromotionManager;
        if (promoMan != null)
        {
            if (promoId != PromotionId.NONE)
            {
                promotionData = promoMan.GetPromotion(promoId);
            }
            else
            {
                // No promo ID is given, so let's just get the first active promotion.
                System.Collections.Generic.List<Promotion> activePromos = promoMan.GetActivePromotions();
                if (activePromos.Count > 0)
                {
                    promotionData = activePromos[0];
                }
            }
        }
    }
}

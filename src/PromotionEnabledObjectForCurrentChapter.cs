using UnityEngine;
using Promotions;

/// <summary>
/// This concrete class derived from PromotionEnabledObject has extra logic to check
/// the pack deals associated with the promotion to make sure the current chapter
/// is part of the sale. Use this for objects such as the UI for a store button that
/// should not be active if the player's current pack is not on sale.
/// </summary>
public class PromotionEnabledObjectForCurrentChapter : PromotionEnabledObject
{
    void Awake()
    {
        Init();
    }

    void Start()
    {
    }

    void OnDestroy()
    {
    }

    protected override bool isPromoActive()
    {
        bool isActive = base.isPromoActive();

        if (isActive) // promo is enabled, but is the current chapter on sale?
        {
            int currentChapter = PlayerDataManager.CurrentChapter;
            LevelPackData levelPackData = LevelPackDataManager.GetLevelPackDataByChapterPrefix(currentChapter.ToString());
            isActive = levelPackData.CurrentDeal != null;
        }

        return isActive;
    }
}

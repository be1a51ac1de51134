using UnityEngine;
using Promotions;

/// <summary>
/// This is a concrete class for objects that only exist in the scene if there 
/// is an active promotion running.
/// </summary>
public class PromotionEnabledObject : PromotionControlledObject
{
    public GameObject enabledChunk;
    public GameObject disabledChunk;

    protected override void Init()
    {
        base.Init();

        bool isActive = isPromoActive();
        SetPromoChunkState(isActive);
    }

    /// <summary>
    /// Allows derived classers to manipulate the logic behind determining active state of this object.
    /// </summary>
    /// <returns>True if the promotion data is non-null and the promotion is active.</returns>
    protected virtual bool isPromoActive()
    {
        bool isActive = false;
        if (promotionData != null)
        {
            isActive = promotionData.Active;
        }
        return isActive;
    }

    // Update is called once per frame
    void Update()
    {
        // This is necessary in the case that the promoData initially 
        // comes back as null but loads up later.
        if (promotionData != null)
        {
            SetPromoChunkState(isPromoActive());
        }
    }

    private void SetPromoChunkState(bool isEnabled)
    {
        if (enabledChunk != null)
        {
            enabledChunk.SetActive(isEnabled);
        }
        if (disabledChunk != null)
        {
            disabledChunk.SetActive(!isEnabled);
        }
    }
}

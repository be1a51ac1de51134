/*
 * Developer button that spawns an upsell for one level pack picked by inspector flags, then closes
 * the developer dialog. It adds its handler to the inherited ButtonPressedEvent in the constructor
 * instead of overriding OnButtonPressed.
 */
using UnityEngine;

public class CZDevButtonLevelPackUpsell : CZButton
{
    public bool bShowClassicUpSell = false;
    public bool bShowNatureUpSell = false;
    public bool bShowSerenityUpSell = false;
    public bool bShowReflectionUpSell = false;
    public bool bShowSeasonsUpSell = false;

    public GameObject m_kDeveloperDialog;

    public CZDevButtonLevelPackUpsell()
    {
        this.ButtonPressedEvent += new tk2dButton.ButtonHandlerDelegate(CZDevButtonLevelPackUpsell_ButtonPressedEvent);
    }
    void OnDestroy()
    {
    }
    /// <summary>
    /// Only the first set flag counts, checked in the order nature, classic, serenity, reflection,
    /// seasons; with no flag set, no upsell spawns but the dialog still closes.
    /// </summary>
    void CZDevButtonLevelPackUpsell_ButtonPressedEvent(tk2dButton source)
    {
        if (bShowNatureUpSell == true)
        {
            ShapeManager.Instance.SpawnUpsellForLevelPack("NATURE");
        }
        else if (bShowClassicUpSell == true)
        {
            ShapeManager.Instance.SpawnUpsellForLevelPack("CLASSIC");
        }
        else if (bShowSerenityUpSell == true)
        {
            ShapeManager.Instance.SpawnUpsellForLevelPack("SERENITY");
        }
        else if (bShowReflectionUpSell == true)
        {
            ShapeManager.Instance.SpawnUpsellForLevelPack("REFLECTION");
        }
        else if (bShowSeasonsUpSell == true)
        {
            ShapeManager.Instance.SpawnUpsellForLevelPack("SEASONS");
        }

        CZGui.Instance.hideDialogByName(CZGui.DIALOG_PREFABNAME_DEVELOPER_DIALOG);

    }
}

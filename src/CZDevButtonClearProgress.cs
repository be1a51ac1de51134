/*
 * Developer button that wipes all saved player data, sends the data integrity handler's debug
 * remove request, and closes the developer dialog; the as-cast requires the mobile engine.
 */
using UnityEngine;

public class CZDevButtonClearProgress : CZButton
{
    protected override void OnButtonPressed()
    {
        PlayerDataManager.ClearAllData();
        ColorZenMobileGameEngine gameEngine = ColorZenGameEngine.Instance as ColorZenMobileGameEngine;
        gameEngine.DataIntegrityHandler.DEBUG_SendRemoveRequest();
        CZGui.Instance.hideDialogByName(CZGui.DIALOG_PREFABNAME_DEVELOPER_DIALOG);
    }
}

/*
 * Developer button that calls the player data manager's unlock-all routine, then closes the
 * developer dialog.
 */
using UnityEngine;

public class CZDevButtonUnlockAllLevels : CZButton
{
    protected override void OnButtonPressed()
    {
        PlayerDataManager.UnlockAllLevels();
        CZGui.Instance.hideDialogByName(CZGui.DIALOG_PREFABNAME_DEVELOPER_DIALOG);
    }
}

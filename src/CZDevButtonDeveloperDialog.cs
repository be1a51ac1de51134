/*
 * Swaps the pause menu for the developer dialog by disabling and unpausing the pause menu, hiding
 * it, then showing the developer dialog.
 */
using UnityEngine;

public class CZDevButtonDeveloperDialog : CZButton
{
    protected override void OnButtonPressed()
    {
        PauseMenuController.setPauseMenuEnabled(false);
        PauseMenuController.unpauseGame();
        CZGui.Instance.hideDialogByName(CZGui.DIALOG_PREFABNAME_PAUSE_MENU);
        CZGui.Instance.showDeveloperDialog();
    }
}

/*
 * Developer button that starts the win coroutine on the shape manager, then closes the developer
 * dialog.
 */
using UnityEngine;

public class CZDevButtonWinLevel : CZButton
{
    protected override void OnButtonPressed()
    {
        ShapeManager.Instance.StartCoroutine(ShapeManager.Instance.Win());
        CZGui.Instance.hideDialogByName(CZGui.DIALOG_PREFABNAME_DEVELOPER_DIALOG);
    }
}

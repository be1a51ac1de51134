/*
 * Developer button that starts the lose coroutine on the shape manager, then closes the developer
 * dialog.
 */
using UnityEngine;

public class CZDevButtonLoseLevel : CZButton
{
    protected override void OnButtonPressed()
    {
        ShapeManager.Instance.StartCoroutine(ShapeManager.Instance.Lose());
        CZGui.Instance.hideDialogByName(CZGui.DIALOG_PREFABNAME_DEVELOPER_DIALOG);
    }
}

/*
 * Developer button that spawns the chapter victory scrim with a false flag, then closes the
 * developer dialog.
 */
using UnityEngine;

public class CZDevButtonChapterMastery : CZButton
{
    protected override void OnButtonPressed()
    {
        ShapeManager.Instance.SpawnChapterVictoryScrim(false);
        CZGui.Instance.hideDialogByName(CZGui.DIALOG_PREFABNAME_DEVELOPER_DIALOG);
    }
}

/*
 * The fail dialog's skip button: with a skip in the inventory it skips to the next level,
 * otherwise it opens the skip purchases dialog.
 */
using UnityEngine;

public class CZSkipLevelButton : CZButton
{
    protected override void OnButtonPressed()
    {
        base.OnButtonPressed();

        if (PlayerDataManager.hasSkipsInInventory())
        {
            SkipManager.TrySkipToNextLevel();
        }
        else
        {
            CZGui.Instance.showSkipPurchasesDialog();
        }
    }
}

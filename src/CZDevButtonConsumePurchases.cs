/*
 * Developer button that consumes all level purchases through the store, then overwrites its own
 * TextMesh label with a wait message.
 */
using UnityEngine;

public class CZDevButtonConsumePurchases : CZButton
{
    protected override void OnButtonPressed()
    {
        LevelStore.DEBUG_ConsumeAllLevelPurchases();
        this.GetComponent<TextMesh>().text = "Please wait about 2minutes- then close app";
    }
}

/*
 * Button that restores earlier purchases. Pressing hides it, shows a restore scrim and asks the
 * purchaser to restore. The status callback handles only failure. Otherwise the engine's static
 * purchase-result event ends the wait: it closes the scrim, shows the result and, on success, runs
 * RestoreSuccessAction.
 */
using System;
using UnityEngine;

public class CZRestorePurchaseButton : CZButton {
  public System.Action RestoreSuccessAction { get { return restoreSuccessAction;} set { restoreSuccessAction = value; } }
  
  public GameObject RestoreScrim;
  public CZIAPResultScrim ResultScrim;

  protected bool waiting;
  protected System.Action restoreSuccessAction;

  private void Awake() {
    ColorZenGameEngine.OnEngineReceivedPurchaseResult += HandlePurchaseComplete;
  }

  private void OnDestroy() {
    Debug.Log ("Removing listener for purchase complete");
    ColorZenGameEngine.OnEngineReceivedPurchaseResult -= HandlePurchaseComplete;
  }

  protected override void OnButtonPressed() {
    Debug.Log ("Try to restore purchases");
    base.OnButtonPressed();
    gameObject.SetActive(false);
    RestoreScrim.SetActive(true);
    waiting = true;
    // A false return means the restore never started, so the UI is put back with no result dialog.
    if (!AlbeVia.IAP.Purchaser.Instance.RestorePurchases(HandleRestorationProcessStatus)) {
      Debug.Log("Restore cannot be do0ne");
      waiting = false;
      gameObject.SetActive(true);
      RestoreScrim.SetActive(false);
    }
  }
  
  private void HandleRestorationProcessStatus(bool status) {
    // A true status does nothing here; the wait continues until a purchase result arrives.
    if (!status) {
      waiting = false;
      gameObject.SetActive(true);
      RestoreScrim.SetActive(false);
      ResultScrim.Show(CZIAPResultScrim.Situation.RestoreFailed);
    }
  }
  
  private void HandlePurchaseComplete(string id, bool success) {
    // Only the first result after a press is handled. Later results find waiting cleared and are
    // ignored until the next press.
    if (waiting) {
      gameObject.SetActive(true);
      RestoreScrim.SetActive(false);
      Debug.Log ("Got restore message about " + id + " => " + success);
      waiting = false;
      if (success) {
        ResultScrim.Show(CZIAPResultScrim.Situation.RestoreSuccess);
        if (RestoreSuccessAction != null) {
          RestoreSuccessAction();
        }
      } else {
        ResultScrim.Show(CZIAPResultScrim.Situation.RestoreFailed);
      }
    }
  }
  
}

/*
 * Button that buys the supporter product and drives the purchase UI around it. Pressing hides the
 * button, shows a purchasing scrim and starts a purchase, or reports failure at once when the
 * device is offline. The engine's static purchase-result event then ends the wait and shows the
 * result dialog. After a success, the close-button event runs PurchaseSuccessAction only once
 * PlayerDataManager reports a paid supporter. ShowPurchasedState swaps the label, hides the price
 * and stops further purchases.
 */
using System;

using UnityEngine;

public class CZBecomeSupporterPurchaseButton : CZButton {
  public CZIAPResultScrim ResultDialog;
  public GameObject PurchasingScrim;
  public string AlreadyPurchasedMessageId;
  public LocalizableText Label;
  public GameObject PriceLabel;

  public System.Action PurchaseSuccessAction { get { return purchaseSuccessAction;} set { purchaseSuccessAction = value; } }
  protected bool iswaiting;
  protected System.Action purchaseSuccessAction;
  
  protected bool isClickable = true;
  public string idToPurchse = "supporterbadge";
  
  private void Awake() {
    if (PlayerDataManager.IsPaidSupporter()) {
      ShowPurchasedState();
    }
    // Both handlers hang on static events, so OnDestroy must remove them or a destroyed button
    // would keep receiving callbacks.
    ColorZenGameEngine.OnEngineReceivedPurchaseResult += HandlePurchaseComplete;
    CloseButtonIcon.OnCloseButtonPressed += HandleCloseButtonPressed;
  }

  private void OnDestroy() {
    Debug.Log ("Removing listener for purchase complete");
    ColorZenGameEngine.OnEngineReceivedPurchaseResult -= HandlePurchaseComplete;
    CloseButtonIcon.OnCloseButtonPressed -= HandleCloseButtonPressed;
  }

  protected override void OnButtonPressed() {
    if (!isClickable) {
      Debug.Log ("Not clickable, just return");
      return;
    }
    Debug.Log ("This is where we would trigger a purchase/or go to next hack - for now we just go to next level.");
    base.OnButtonPressed();
    iswaiting = true;
    gameObject.SetActive(false);
    PurchasingScrim.SetActive(true);

    if (Application.internetReachability != NetworkReachability.NotReachable) {
      AlbeVia.IAP.Purchaser.Instance.BuyProductID(idToPurchse);
    } else {
      HandlePurchaseComplete(string.Empty, false);
    }
  }
  
  private void HandleCloseButtonPressed(GameObject objectClosed) {
    // Any close press counts, whatever object was closed. Without a pending wait and a recorded
    // supporter status, the press is ignored and the action stays unrun.
    if (!iswaiting || !PlayerDataManager.IsPaidSupporter()) {
      return;
    }
    iswaiting = false;
    if (purchaseSuccessAction != null) {
      purchaseSuccessAction.Invoke();
    }
  }
  
  private void HandlePurchaseComplete(string id, bool success) {
    // Results that arrive when this button did not start a purchase, such as those from a restore,
    // are ignored.
    if (!iswaiting) {
      return;
    }
    Debug.Log ("Purchase is complete for " + id + " with success " + success);
    PurchasingScrim.SetActive(false);
    // A success waits on for the result dialog's close, which hands on the success action.
    iswaiting = success;
    
    if (success) {
      Debug.Log("Purchase success - hurray");
      ResultDialog.Show(CZIAPResultScrim.Situation.PurchaseSuccess);
      ShowPurchasedState();
    } else {
      Debug.Log ("Failed to purchase for some reason - show failure dialog");
      gameObject.SetActive(true);
      ResultDialog.Show(CZIAPResultScrim.Situation.PurchaseFailed);
    }
  }
  
  public void ShowPurchasedState() {
    Label.SetStringId(AlreadyPurchasedMessageId);
    PriceLabel.SetActive(false);
    isClickable = false;
    targetScale = 1.0f;
    gameObject.SetActive(true);
  }
}

/*
 * Wires the purchase and restore buttons so that a success from either one switches the purchase
 * button to its already-purchased state.
 */
using UnityEngine;

public class SocialFeaturesScreenController : MonoBehaviour {
  
  public CZBecomeSupporterPurchaseButton PurchaseButton;
  public CZRestorePurchaseButton RestorePurchaseButton;

  void Start() {
    PurchaseButton.PurchaseSuccessAction = HandlePurchaseSuccessAction;
    RestorePurchaseButton.RestoreSuccessAction = HandlePurchaseSuccessAction;
  }
  
  private void HandlePurchaseSuccessAction() {
    PurchaseButton.ShowPurchasedState();
  }
}

/*
 * Result dialog that picks a localized message id for a purchase or restore outcome, sets it on
 * MessageField and then activates itself.
 */
using UnityEngine;

public class CZIAPResultScrim : MonoBehaviour {
  public LocalizableText MessageField;
  public string PurchaseSuccessId = "IAPResultDialogSuccess";
  public string PurchaseFailedId = "IAPResultDialogFailed";
  public string PurchaseFailNoInternet = "IAPResultDialogFailedNoInternet";
  public string RestoreSuccessId = "RestoreSuccessMessage";
  public string RestoreFailedId = "RestoreFailedMessage";
  
  public enum Situation {
    PurchaseFailed,
    PurchaseSuccess,
    RestoreFailed,
    RestoreSuccess
  }
  
  public void Show(Situation situation) {
    Debug.Log (">>>Showing result scrim for situation " + situation);
    switch(situation) {
      case Situation.PurchaseSuccess:
        MessageField.SetStringId(PurchaseSuccessId);
        break;
      case Situation.PurchaseFailed:
        // Connectivity is checked when the dialog is shown, so any failure while offline gets the
        // no-internet message, whatever the actual cause.
        if (Application.internetReachability == NetworkReachability.NotReachable) {
          MessageField.SetStringId(PurchaseFailNoInternet);
        } else {
          MessageField.SetStringId(PurchaseFailedId);
        }
        break;
      case Situation.RestoreFailed:
        MessageField.SetStringId(RestoreFailedId);
        break;
      case Situation.RestoreSuccess:
        MessageField.SetStringId(RestoreSuccessId);
        break;
    }
    // Activation comes after the text change, so the dialog appears with the new message already
    // set.
    gameObject.SetActive(true);
  }
  
}

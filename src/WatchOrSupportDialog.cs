/*
 * Dialog that offers either an ad button or a plain continue button. It also has a supporter
 * purchase whose success action moves the scene's ShapeManager to the next level.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class WatchOrSupportDialog : MonoBehaviour
{
  public GameObject AdsButton;
  public GameObject ContinueButton;
  public CZBecomeSupporterPurchaseButton PurchaseButton;
  public bool forceFail;

  public void Awake() {
    // The no-argument IsReady checks the default placement. forceFail shows the continue button
    // even when an ad is ready.
    if (Advertisement.IsReady() && !forceFail) {
      AdsButton.SetActive(true);
      ContinueButton.SetActive(false);
    } else {
      AdsButton.SetActive(false);
      ContinueButton.SetActive(true);
    }
    PurchaseButton.PurchaseSuccessAction = HandlePurchaseSuccess;
  }

  private void HandlePurchaseSuccess() {
    ShapeManager sm = FindObjectOfType(typeof(ShapeManager)) as ShapeManager;
    if (sm != null) {
      Debug.Log("THIS IS WHERE WE WOULD HAVE Manager to go to next level");
      sm.GotoNextLevel();
    } else {
      Debug.Log("Cantg find manager - cant move on to next");
    }
  }
}

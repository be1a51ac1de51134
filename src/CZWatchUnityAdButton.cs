using UnityEngine;
using UnityEngine.Advertisements;

public class CZWatchUnityAdButton : CZButton {
  
  private float oldTimescale = 1.0f;
  
  protected override void OnButtonPressed() {
    Debug.Log ("This is where we would trigger an ad watch.");
    base.OnButtonPressed();
    oldTimescale = Time.timeScale;
    Time.timeScale = PauseMenuController.TIME_SCALE_PAUSED; // Pause the game.
    UnityAdsInterface.ShowAdd(AdDisplayComplete); // Note: we remove pause after ad in the completed listener.
  }
  
  public void AdDisplayComplete(ShowResult result) {
    Debug.Log ("Got show result of: " + result);
    Time.timeScale = oldTimescale; // Resume the timer.
    ShapeManager sm = FindObjectOfType(typeof(ShapeManager)) as ShapeManager;
    if (sm != null) {
      sm.GotoNextLevel();
      PlayerDataManager.setLevelsCompletedSinceLastRewardAd(0); // Don't forget to reset this counter.
    }
  }
  
}

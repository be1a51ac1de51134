/*
 * Continue button that stays disabled for a countdown, then enables itself. The countdown grows
 * with the number of levels completed since the last rewarded ad. When pressed, the button
 * advances to the next level through the scene's ShapeManager. Each enable restarts the countdown.
 */
using System.Collections.Generic;
using UnityEngine;

public class CZContinuePlayingButton : CZButton {
  public Color DisabledColor;
  public Color EnabledColor;
  public GameObject Background;
  public bool IsClickable;
  public int MinSecondsDelay = 5;
  public int MaxSecondsDelay = 35;
  public int NumLevelsSinceAdForMax = 9;
  public int NumLevelsSinceAdForMin = 3;
  
  protected int remaining;
  public TextMesh Label;
  
  protected override void OnButtonPressed() {
    if (!IsClickable) {
      return;
    }
    Debug.Log ("This is where we would trigger an continue.");
    base.OnButtonPressed();
    ShapeManager sm = FindObjectOfType(typeof(ShapeManager)) as ShapeManager;
    if (sm != null) {
      sm.GotoNextLevel();
    }
  }

  protected int TotalDelay { get {
      // The delay is 2 + MinSecondsDelay plus a share of the min/max gap. That share scales
      // linearly from NumLevelsSinceAdForMin to NumLevelsSinceAdForMax levels and is capped at the
      // full gap. With the defaults and 6 levels, pct = 3/6 = 0.5 and total = 2 + 5 + 15 = 22
      // seconds. Three or fewer levels give 7 seconds, and nine or more give 37.
      int total = 2 + MinSecondsDelay;
      int numLevelsSinceAd = PlayerDataManager.getLevelsCompletedSinceLastRewardsAd();
      float pct = 0;
      if (NumLevelsSinceAdForMax > NumLevelsSinceAdForMin && numLevelsSinceAd > NumLevelsSinceAdForMin) {
        pct = Mathf.Min(1f, (float)(numLevelsSinceAd - NumLevelsSinceAdForMin) / (float)(NumLevelsSinceAdForMax - NumLevelsSinceAdForMin));
      }
      total += Mathf.RoundToInt(pct * (float)(MaxSecondsDelay - MinSecondsDelay));
      return total;
    }
  }

  private void OnEnable() {
    IsClickable = false;
    SetBackColor(DisabledColor);
    targetScale = 1.0f;
    remaining = TotalDelay;
    StartCoroutine(WaitToEnable());
  }
  
  /// <summary>
  /// The label counts down from the full delay to 1, one second per step. WaitForSeconds uses
  /// scaled time, so a zero timeScale holds the count.
  /// </summary>
  private System.Collections.IEnumerator WaitToEnable() {
    while(true) {
      Label.text = "Continue In " + remaining.ToString();
      yield return new WaitForSeconds(1.0f);
      remaining--;
      if (remaining < 1) {
        break;
      }
    }
    SetBackColor(EnabledColor);
    IsClickable = true;
    targetScale = 1.1f;
    Label.text = "Continue";
  }


  private void SetBackColor(Color c) {
    tk2dSprite[] sprites = Background.GetComponentsInChildren<tk2dSprite>();
    foreach (tk2dSprite spr in sprites) {
      spr.color = c;
    }
  }
}

/*
 * Static helpers over Unity Ads. They report whether either placement is ready and show an ad.
 * Shown ads alternate between the video and rewarded-video placements, using a static count of ads
 * shown.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsInterface : MonoBehaviour
{
  public const string VID_PLACEMENT_ID = "video";
  public const string REWARD_ID = "rewardedVideo";

  protected static int numAdsShown = 0;

  public static bool IsAvailable() {
    bool vid = Advertisement.IsReady(VID_PLACEMENT_ID);
    bool rwd = Advertisement.IsReady(REWARD_ID);
    Debug.Log("Vid/Reward status: " + vid + "/" + rwd);
    return vid || rwd;
  }

  public static void ShowAdd(System.Action<ShowResult> callback) {
    ShowOptions so = new ShowOptions();
    so.resultCallback = callback;
    // Show video and reward every other.
    string adType = GetNextAdTypeToShow();
    Debug.Log("Showing " + adType + " for ad number " + (numAdsShown + 1));
    Advertisement.Show(adType, so);
    numAdsShown++;
  }

  protected static string GetNextAdTypeToShow() {
    // Even counts prefer video and odd counts prefer rewarded. If the preferred placement is not
    // ready, the other id is returned as is. The count rises on every ShowAdd call, whatever the
    // result.
    string prefType = numAdsShown % 2 == 1? REWARD_ID : VID_PLACEMENT_ID;

    if (Advertisement.IsReady(prefType)) {
      return prefType;
    }
    return prefType == REWARD_ID ? VID_PLACEMENT_ID : REWARD_ID;
  }
}

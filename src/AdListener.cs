/*
 * Listens for the reward-ad offers of the scene it is placed in: the text of the achievement a
 * reward ad celebrates, and whether the post-win sequence offers a rewards ad.
 */
using UnityEngine;

public class AdListener : MonoBehaviour
{
    public string AchievementText = string.Empty;

    public static AdListener getInstance()
    {
        return FindObjectOfType(typeof(AdListener)) as AdListener;
    }

    public bool checkWhetherToShowRewardAd(bool rewardAdAvailable, string packName)
    {
        return rewardAdAvailable;
    }
}

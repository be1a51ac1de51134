/*
 * Reads the install referrer code through a native Android call. When the code equals the referral
 * code constant, it grants the referral levels and shows a reward dialog, once only, guarded by
 * the player data's awarded flag.
 */
using UnityEngine;


public static class ReferrerCodeChecker
{
    const string SPRINT_REFERRAL_CODE = "colorzensprintstorebanner";

    static string referrerCode = string.Empty;


    public static void checkReferrerCode()
    {
        debugReferrer("Testing referrer code");
        string referralCode = AndroidNativeUtils.GetGoogleAnalyticsReferrerCode();
        debugReferrer("Returned ref code is : " + referralCode);
        referrerCode = referralCode;


        // A null code from the native call skips the award without error.
        if (referrerCode != null && referrerCode.Equals(SPRINT_REFERRAL_CODE))
        {
            debugReferrer("Identified as sprint ref code");
            if (!PlayerDataManager.checkSprintReferralAwarded())
            {
                debugReferrer("Awarding levels for sprint");
                PlayerDataManager.awardOwnershipOfLevelsForSprintReferral();
                CZGui.Instance.showSprintPromotionRewardDialog();
            }
            else
            {
                debugReferrer("Already awarded levels for sprint");
            }
        }
    }

    /// <summary>
    /// The body is empty, so every debug message passed here is discarded.
    /// </summary>
    static void debugReferrer(string message)
    {
    }
}

/*
 * iOS achievement manager that loads the shared data under the Apple platform ID and only logs
 * progress updates instead of sending them.
 */
using UnityEngine;

public class iOSAchievementManager : PlatformAchievementManager
{
    public iOSAchievementManager()
    {
        LoadAchievementData();
    }

    public override Data.AppPlatforms PlatformId { get { return Data.AppPlatforms.Apple; } }

    public override void UpdateAchievementProgress(string platformAchievementId, float progress)
    {
        Debug.Log("iOSAchievementManager unimplemented : " + platformAchievementId + " : " + progress);
    }
}

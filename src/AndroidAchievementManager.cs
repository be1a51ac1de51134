/*
 * Android achievement manager that loads the shared data and marks itself ready at once. It sends
 * progress through GameCircle when settings allow, and logs every update.
 */
using UnityEngine;

public class AndroidAchievementManager : PlatformAchievementManager {

    public AndroidAchievementManager()
    {
        LoadAchievementData();
        // Setting IsReady here lets the base Fire methods report straight away, since each of them
        // does nothing while IsReady is false.
        IsReady = true;
    }

	public override Data.AppPlatforms PlatformId { get { return Data.AppPlatforms.Amazon; } }

    public override void UpdateAchievementProgress(string platformAchievementId, float progress)
    {
        if (ColorZenGameEngine.Instance.GameSettings.GameCircleAchievementsAvailable && IsReady)
        {
            AGSAchievementsClient.UpdateAchievementProgress(platformAchievementId, progress * 100f);
        }

        // This log runs on every call, whether or not the GameCircle update above was sent.
        Debug.Log("AndroidAchievementManager unimplemented : " + platformAchievementId + " : " + progress);
    }
    
}

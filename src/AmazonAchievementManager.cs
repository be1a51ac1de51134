/*
 * Amazon GameCircle version of the achievement manager: it loads the shared achievement data,
 * picks the Amazon IDs, and sends progress to GameCircle once it is ready.
 */
using UnityEngine;

public class AmazonAchievementManager : PlatformAchievementManager {

    public AmazonAchievementManager() 
    {        
        LoadAchievementData();
    }

    public override Data.AppPlatforms PlatformId { get { return Data.AppPlatforms.Amazon; } }

    public override void UpdateAchievementProgress(string platformAchievementId, float progress)
    {
        if (ColorZenGameEngine.Instance.GameSettings.GameCircleAchievementsAvailable && IsReady)
        {
            // Progress arrives as a fraction from 0 to 1, and GameCircle takes a percentage, so
            // 0.5 becomes 50.
            AGSAchievementsClient.UpdateAchievementProgress(platformAchievementId, progress * 100f);
        }
    }
}

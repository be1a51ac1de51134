/*
 * When an ad of its type is available, resets the level count if asked, hides the current dialog,
 * subscribes to the ad-done event and requests the ad. Both handlers join the same event and check
 * the result's runtime type, so only the matching one reacts, then removes both, limiting the
 * subscription to one ad. A level result shows a free-level dialog or, in a hyphenated scene,
 * returns Home; a skip result shows the earned-skips dialog and unpauses.
 */
using System;
using UnityEngine;

public class CZWatchAdButton : CZButton
{
    public AdTypes AssociatedAdType;
    public AdRewardTypes AssociatedAdRewardType;
    public bool ShowAssociatedRewardDialogAfter;
    public bool ResetLevelCount;

    protected void registerToListenToNextAd()
    {
        AdRewardManager.AdRewardManagerOnAdDone += onAdViewDoneForLevels;
        AdRewardManager.AdRewardManagerOnAdDone += onAdViewDoneForSkips;
    }

    protected void unregisterToListenToNextAd()
    {
        AdRewardManager.AdRewardManagerOnAdDone -= onAdViewDoneForLevels;
        AdRewardManager.AdRewardManagerOnAdDone -= onAdViewDoneForSkips;
    }

    protected override void OnButtonPressed()
    {
        base.OnButtonPressed();

        // With no ad available the press does nothing beyond the base behaviour.
        if (AdRewardManager.isAnyAdAvailable(AssociatedAdType))
        {
            if (ResetLevelCount)
            {
                AdRewardManager.resetFirstLevelUnlockedToPlay();
            }

            CZGui.Instance.hideCurrentlyShowingDialog();
            // Subscribing before the request means a done event raised during the request is still
            // caught.
            registerToListenToNextAd();
            AdRewardManager.requestWatchAd(AssociatedAdType, AssociatedAdRewardType);
        }
    }

    protected void onAdViewDoneForLevels(object sender, AdViewResult e)
    {
        LevelRewardAdView levelRewardAdView = e as LevelRewardAdView;
        if (levelRewardAdView != null)
        {
            unregisterToListenToNextAd();

            if (ShowAssociatedRewardDialogAfter && e.result)
            {
                FreeLevelFromAdDialog dialog = new FreeLevelFromAdDialog(AssociatedAdType, levelRewardAdView.levelsRewarded);
                dialog.ShowDialog();
            }
            else
            {
                // Reached for failed ads or when the dialog flag is off; outside hyphenated scene
                // names nothing happens.
                if (Application.loadedLevelName.Contains("-"))
                {
                    CZLoadLevel.loadLevel("Home");
                }
            }
        }
    }

    protected void onAdViewDoneForSkips(object sender, AdViewResult e)
    {
        SkipRewardAdView skipRewardAdView = e as SkipRewardAdView;
        if (skipRewardAdView != null)
        {
            unregisterToListenToNextAd();

            // A failed skip ad, or one with the dialog flag off, still unsubscribes but shows
            // nothing.
            if (ShowAssociatedRewardDialogAfter && e.result)
            {
                bool isGameScene = Application.loadedLevelName.Contains("-");
                CZGui.Instance.showDialogByPrefabName("EarnedFreeSkipsFromAdsDialog", isGameScene);
                PauseMenuController.unpauseGame();
            }
        }
    }
}

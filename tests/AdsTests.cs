using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class AdsTests
{
    /// <summary>
    /// Unity runs Awake and OnEnable only once an object is active, so the object is activated last
    /// and the button's startup sees its ad type, reward and dialog flag already set.
    /// </summary>
    private static CZWatchAdButton WatchButton(string name, AdTypes type, AdRewardTypes reward, Vector3 position)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = position;
        go.AddComponent<BoxCollider>();
        var button = go.AddComponent<CZWatchAdButton>();
        button.AssociatedAdType = type;
        button.AssociatedAdRewardType = reward;
        button.ShowAssociatedRewardDialogAfter = true;
        go.SetActive(true);
        return button;
    }

    // The ad networks boot once per run (AutoInitAdManager and AdRewardManager keep static
    // state), so the rewarded-ad paths share one boot. The run starts where the last sample
    // level's pack upsell was closed, whose ad listener must not take the skips ad.
    [Fact]
    public void WatchedAdsGrantSkipsAndTheLevelsTheRulesAllowAndAnAdLeftEarlyNothing()
    {
        Game.Start();
        PlayTests.PlayAWinningLevel("13-10");
        Game.Tap("CloseIcon");
        Host.Step();
        Assert.Equal("LevelPackUI", Application.loadedLevelName);
        CZWatchAdButton skips = null, levels = null, rewardLevels = null;
        Game.Load("Home", () =>
        {
            // The 0.1 s init delay lets the ad networks start within the half-second run that
            // follows.
            new GameObject("Ads").AddComponent<AutoInitAdManager>().adInitDelay = 0.1f;
            // The buttons sit 4 units apart on x in front of the camera, which Game.Load puts at z
            // -10, so a tap cast at one button hits no other.
            skips = WatchButton("WatchForSkips", AdTypes.Rewards, AdRewardTypes.Skips, new Vector3(-4, 0, 0));
            levels = WatchButton("WatchForLevels", AdTypes.Views, AdRewardTypes.Levels, new Vector3(0, 0, 0));
            rewardLevels = WatchButton("RewardForLevels", AdTypes.Rewards, AdRewardTypes.Levels, new Vector3(4, 0, 0));
        });
        Host.Run(0.5f);
        Assert.True(AdRewardManager.isAnyAdAvailable(AdTypes.Rewards));

        int before = PlayerDataManager.DataManager.AvailableSkips;
        Game.Tap(skips.gameObject);
        Host.Run(0.2f);
        Assert.Equal(before + AdRewardManager.REWARD_AMOUNT_SKIPS_MBRIX_REWARDS, PlayerDataManager.DataManager.AvailableSkips);
        Assert.NotNull(CZGui.Instance.getDialogInSceneByName("EarnedFreeSkipsFromAdsDialog"));
        Assert.Empty(Game.Errors);

        List<string> granted = null;
        object provider = null;
        AdViewResult last = null;
        // Every finished ad is stored in last, but the levels and the sender are kept only for
        // level rewards, so provider names the network that paid.
        System.EventHandler<AdViewResult> onDone = (s, e) =>
        {
            if (e is LevelRewardAdView) { granted = ((LevelRewardAdView)e).levelsRewarded; provider = s; }
            last = e;
        };
        AdRewardManager.AdRewardManagerOnAdDone += onDone;
        try
        {
            // Asserting RunUntil's result makes a 10 s timeout fail here rather than later as a
            // null granted.
            Assert.True(Game.RunUntil(() => AdRewardManager.isAnyAdAvailable(AdTypes.Views)));
            Game.Tap(levels.gameObject);
            Host.Run(0.2f);
            Assert.Equal(AdRewardManager.REWARD_AMOUNT_LEVELS_VIEWS, granted.Count);
            Assert.All(granted, level => Assert.True(PlayerDataManager.DataManager.IsLevelOwned(level)));
            Assert.NotNull(CZGui.Instance.getDialogInSceneByName("EarnedFreeLevelsFromAdsDialog"));

            // While MediaBrix loads its next video, AdColony's bridge shows one and it pays too.
            granted = null;
            // granted was reset, so the count checked below can only come from this second view.
            Game.Tap(levels.gameObject);
            Host.Run(0.2f);
            Assert.IsType<Ads.AdColonyProvider>(provider);
            Assert.Equal(AdRewardManager.REWARD_AMOUNT_LEVELS_VIEWS, granted.Count);
            Assert.Null(GameObject.Find("*EarnedFreeLevelsInMultipleChapter"));

            // A rewards ad pays its levels in threes, up to the end of a chapter each.
            granted = null;
            Assert.True(Game.RunUntil(() => AdRewardManager.isAnyAdAvailable(AdTypes.Rewards)));
            Game.Tap(rewardLevels.gameObject);
            Host.Run(0.2f);
            Assert.NotEmpty(granted);
            Assert.All(granted, level => Assert.True(PlayerDataManager.DataManager.IsLevelOwned(level)));
            // Its levels span two chapters, which its dialog's multi-chapter panel tells.
            Assert.NotNull(GameObject.Find("*EarnedFreeLevelsInMultipleChapter"));

            // A skips ad the player leaves before its reward pays nothing.
            before = PlayerDataManager.DataManager.AvailableSkips;
            Assert.True(Game.RunUntil(() => CZMediaBrixManager.getInstance().IsAdReady(AdTypes.Rewards)));
            // Sets MediabrixPlugin's private static s_closeNextAdEarly through reflection, so the
            // next MediaBrix ad closes before it pays. The wait just above makes sure a MediaBrix
            // Rewards ad is ready for the flag to act on.
            typeof(MediabrixPlugin).GetField("s_closeNextAdEarly", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, true);
            // Clearing last ensures the checks read only this ad's result; if no result comes,
            // last.result throws and the test fails.
            last = null;
            Game.Tap(skips.gameObject);
            Host.Run(1.5f);
            // A false result with a false failedToShow means the ad did show but was left early.
            Assert.False(last.result);
            Assert.False(last.failedToShow);
            Assert.Equal(before, PlayerDataManager.DataManager.AvailableSkips);
        }
        finally
        {
            // The handler is static, so it is removed even after a failed assert; otherwise later
            // tests in the run would call it.
            AdRewardManager.AdRewardManagerOnAdDone -= onDone;
        }
    }

    /// <summary>
    /// A Unity ad is available one frame after a completed level is counted. Tapping it stops time,
    /// and two frames later the game is on 1-2, with time running and the count back at 0.
    /// </summary>
    [Fact]
    public void UnityAdContinueGoesOnToTheNextLevel()
    {
        Game.Start();
        Host.Levels.AddRange(new[] { "1-1", "1-2" });
        CZWatchUnityAdButton watch = null;
        Game.LoadLevel("1-1", 1, () =>
        {
            var go = new GameObject("WatchUnityAd");
            go.AddComponent<BoxCollider>();
            watch = go.AddComponent<CZWatchUnityAdButton>();
        });
        PlayerDataManager.incrementLevelsCompletedSinceLastRewardAd();
        Assert.False(UnityAdsInterface.IsAvailable());
        Host.Step();
        Assert.True(UnityAdsInterface.IsAvailable());

        Game.Tap(watch.gameObject);
        Assert.Equal(0f, Time.timeScale);
        Host.Step();
        Host.Step();
        Assert.Equal("1-2", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, PlayerDataManager.getLevelsCompletedSinceLastRewardsAd());
    }
}

public class AdServiceTests
{
    /// <summary>Asks the ad service for an ad of the group and waits for its result.</summary>
    private static DaltaRa.Ads.AdResultArgs WatchAd(string group)
    {
        DaltaRa.Ads.AdResultArgs result = null;
        System.EventHandler<DaltaRa.Ads.AdResultArgs> onComplete = (s, e) => result = e;
        // Subscribing before RequestWatchAd catches a result raised during the request itself.
        AdServiceBehaviour.AdViewComplete += onComplete;
        try
        {
            AdServiceBehaviour.Instance.RequestWatchAd(group);
            Assert.True(Game.RunUntil(() => result != null));
            return result;
        }
        finally
        {
            AdServiceBehaviour.AdViewComplete -= onComplete;
        }
    }

    /// <summary>
    /// With the shipped settings, a Rewarded ad completes as a Views ad once the ad service reports
    /// ready.
    /// </summary>
    [Fact]
    public void AdServiceLoadsTheShippedSettingsAndShowsThroughTheChosenProvider()
    {
        Game.Start();
        DynamicSettings settings = null;
        Game.Load("Home", () => settings = new GameObject("DynamicSettings").AddComponent<DynamicSettings>());
        Assert.Equal("1.6.3", settings.LastRequiredVersion);
        Assert.NotNull(DaltaRa.Settings.AdSettings.GetAdGroup("Rewarded"));
        Assert.True(Game.RunUntil(() => AdServiceBehaviour.Instance != null && AdServiceBehaviour.IsReady));
        Assert.NotNull(settings.GetComponent("SELDELORAdColonyPlugin"));

        DaltaRa.Ads.AdResultArgs result = WatchAd("Rewarded");
        Assert.Equal(DaltaRa.Ads.ResultType.Completed, result.adResult);
        Assert.Equal(DaltaRa.Ads.AdTypes.Views, result.adType);
    }

    // The ad settings cached from an earlier run are read at start.
    [Fact]
    public void CachedAdSettingsWithEqualPrioritiesKeepEveryProviderAndAMalformedFileIsSkipped()
    {
        Game.Start();
        string cache = Path.Combine(Application.persistentDataPath, "AdProviderSettings.xml");
        // A cached ad settings file that is not XML leaves no Rewarded group and exactly one
        // logged error.
        File.WriteAllText(cache, "not settings");
        Game.Load("Home", () => new GameObject("DynamicSettings").AddComponent<DynamicSettings>());
        Assert.Null(DaltaRa.Settings.AdSettings.GetAdGroup("Rewarded"));
        Assert.Single(Game.Errors);

        // Malformed first game settings log their parse error alone.
        Game.Start();
        // Game.Start gave a fresh data folder, so the bad ad cache is gone and the only error left
        // comes from this truncated game settings file.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "DynamicSettings.xml"), "<Settings><ForceUpdate");
        Game.Load("Home", () => new GameObject("DynamicSettings").AddComponent<DynamicSettings>());
        Assert.StartsWith("Error while parsing dynamic game settings", Assert.Single(Game.Errors));

        Game.Start();
        // Both providers have priority 1. MediaBrix serves only Rewards, AdColony serves only
        // Views, and the Rewarded group asks for Views, so the ad watched at the end can come only
        // from AdColony.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "AdProviderSettings.xml"),
            "<Settings><AdGroups><AdGroup name=\"Rewarded\" adTypes=\"Views\" /></AdGroups><AdProviders>" +
            "<Provider name=\"MediaBrix\" appID=\"app\" serverUrl=\"url\"><Ad adType=\"Rewards\" priority=\"1\"><AdTarget id=\"rewards\" platform=\"Android\" /></Ad></Provider>" +
            "<Provider name=\"AdColony\"><Ad adType=\"Views\" priority=\"1\"><Zone zoneID=\"vz\" appID=\"app\" platform=\"Android\" /></Ad></Provider>" +
            "</AdProviders></Settings>");
        Game.Load("Home", () => new GameObject("DynamicSettings").AddComponent<DynamicSettings>());
        Assert.True(Game.RunUntil(() => MediaBrixProvider.Instance().Initialized));
        Host.SendPause(true);
        Host.SendPause(false);
        Assert.Empty(Game.Errors);
        Assert.Equal(DaltaRa.Ads.ResultType.Completed, WatchAd("Rewarded").adResult);
    }
}

/*
 * Checks achievements, analytics events, screenshot sharing and the support mail through recording
 * hooks. AGSAchievementsClient.Progress, GA.SentEvents, TwitterCombo.Posts and
 * EtceteraAndroid.LastEmail hold what the game sent out. Each test clears or reads them around a
 * single action.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StatsTests
{
    [Fact]
    public void CompletingTheNamedLevelsCompletesTheAchievement()
    {
        Game.Start();
        // The cached settings turn on the achievements service for Android; the Step lets the
        // engine pick the Android achievement manager.
        Game.CacheSettings("<settings><Services><Service type=\"AmazonAchievements\" Platforms=\"Android\" /></Services></settings>");
        ColorZenGameEngine engine = ColorZenGameEngine.Instance;
        Host.Step();
        Assert.IsType<AndroidAchievementManager>(engine.AchievementManager);
        // Removing any earlier entry means the 100 below must come from this completion.
        AGSAchievementsClient.Progress.Remove("first_steps");

        PlayerDataManager.DataManager.CompleteLevel("1-1");
        Assert.Equal(100f, AGSAchievementsClient.Progress["first_steps"]);
    }

    [Fact]
    public void LevelStartAndEndReachGameAnalyticsWithTheLevelName()
    {
        Game.Start();
        GA.SentEvents.Clear();
        Game.LoadLevel("2-7");
        // Events read "Design:", then the stat name, then the level name.
        Assert.Contains("Design:" + Stats.LEVEL_STARTED + "2-7", GA.SentEvents);

        // Starts the loss directly, without playing the level.
        ShapeManager.Instance.StartCoroutine(ShapeManager.Instance.Lose());
        Host.Step();
        // Matched by prefix, since more follows the level name.
        Assert.Contains(GA.SentEvents, e => e.StartsWith("Design:" + Stats.LEVEL_LOST + "2-7"));
    }

    [Fact]
    public void ScreenshotSharedToTwitterPostsTheFileWithTheMessageAndCompletesItsAchievements()
    {
        Game.Start();
        Game.CacheSettings("<settings><Services><Service type=\"AmazonAchievements\" Platforms=\"Android\" /></Services></settings>");
        ColorZenGameEngine engine = ColorZenGameEngine.Instance;
        Host.Step();
        Game.LoadLevel("2-7", 1, () => new GameObject("DoneButton"));
        // The capture dialog is shown directly; after the camera tap, the screenshot is saved as a
        // PNG and the sharing dialog opens.
        new CaptureLevelScreenDialog().ShowDialog();
        Host.Step();
        Game.Tap("CameraButton");
        Assert.True(Game.RunUntil(() => CZGui.Instance.getDialogInSceneByName(CZGui.DIALOG_PREFABNAME_SOCIAL_SHARING_DIALOG) != null));
        string photo = Path.Combine(Application.persistentDataPath, "ColorZen-ScreenCapture.png");
        Assert.True(File.Exists(photo));

        // Offline, the Facebook post fails: the button shows no share and the Done button stays hidden.
        GameObject facebook = GameObject.Find("ShareToFacebook");
        Game.Tap(facebook);
        Host.Run(0.2f);
        Assert.Equal("ShareFacebook", facebook.GetComponent<tk2dSprite>().CurrentSprite.name);
        Assert.Null(GameObject.Find("DoneButton"));

        TwitterCombo.Posts.Clear();
        GameObject twitter = GameObject.Find("ShareToTwitter");
        // Turning the button off and on again runs its disable and enable handlers once more
        // before the tap.
        twitter.SetActive(false);
        twitter.SetActive(true);
        Game.Tap(twitter);
        Host.Run(0.2f);
        // Only the Twitter button posts after the login, and its share shows the hidden Done button.
        Assert.Equal(new[] { "I found my zen!|" + Application.persistentDataPath + "/ColorZen-ScreenCapture.png" }, TwitterCombo.Posts);
        Assert.Equal("ShareTwitter_Clicked", twitter.GetComponent<tk2dSprite>().CurrentSprite.name);
        Assert.NotNull(GameObject.Find("DoneButton"));
        Assert.Equal(100f, AGSAchievementsClient.Progress["photographer"]);
        Assert.Equal(100f, AGSAchievementsClient.Progress["tweeted"]);
    }

    [Fact]
    public void SupportButtonComposesAMailWithTheSupportId()
    {
        Game.Start();
        Game.Load("Help", () =>
        {
            var go = new GameObject("Support");
            go.AddComponent<BoxCollider>();
            go.AddComponent<CZSupportEmailButton>();
        });
        Game.Tap("Support");
        // The support id joins the platform id, the device id and the game identifier with "||",
        // and the test expects it in the mail body.
        string supportId = PackSyncServiceCall.GetPlatformId() + "||" + SystemInfo.deviceUniqueIdentifier + "||" + PlayerDataManager.GetUniqueGameIdentifier();
        Assert.Equal("support@colorzen.example", EtceteraAndroid.LastEmail[0]);
        Assert.Contains(supportId, EtceteraAndroid.LastEmail[1]);
    }
}

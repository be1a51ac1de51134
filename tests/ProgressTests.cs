/*
 * Checks that player progress persists and syncs. Tests write progress, restart the game with
 * Game.Restart, and read the progress back. One test drives a local server from Game.Server() and
 * edits its player records between two runs. Other tests set the install referrer or the cached
 * settings first and only then read ColorZenGameEngine.Instance, so the engine comes up with them.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ProgressTests
{
    [Fact]
    public void ProgressSurvivesARestartOfTheGame()
    {
        Game.Start();
        // Reading Instance brings the engine up; the local exists only for that read.
        ColorZenGameEngine engine = ColorZenGameEngine.Instance;
        PlayerDataManager.DataManager.CompleteLevel("5-3");
        PlayerDataManager.DataManager.SkipLevel(5, 4);
        PlayerDataManager.addSkipsToInventory(2);
        PlayerDataManager.GainOwnershipOfPack("NATURE");

        Game.Restart();
        engine = ColorZenGameEngine.Instance;
        Assert.True(PlayerDataManager.DataManager.IsLevelCompleted(5, 3));
        Assert.True(PlayerDataManager.DataManager.HasLevelBeenSkipped(5, 4));
        // The game starts with 3 skips, so 3 + 2 added = 5 after the restart; the cloud test below
        // likewise reaches 3 + 7 = 10.
        Assert.Equal(5, PlayerDataManager.DataManager.AvailableSkips);
        Assert.True(PlayerDataManager.checkPlayerOwnsPack("NATURE"));
        Assert.False(PlayerDataManager.checkPlayerOwnsPack("SEASONS"));
    }

    [Fact]
    public void SyncAwardsWhatTheServerHoldsForThisGameAndNotifies()
    {
        Game.Start();
        using (StandInServer server = Game.Server())
        {
            ColorZenGameEngine engine = ColorZenGameEngine.Instance;
            string gameId = PlayerDataManager.GetUniqueGameIdentifier();
            // Waits for the first sync to register this game's identifier with the server.
            Assert.True(Game.RunUntil(() => server.ReadPlayers().ContainsKey(gameId)));
            Host.Run(0.5f);
            Assert.False(PlayerDataManager.checkPlayerOwnsPack("SERENITY"));

            var players = server.ReadPlayers();
            // Grants the SERENITY bit and 4 skips on the server side only, while the running game
            // still lacks the pack.
            players[gameId].OwnershipFlags |= (uint)PackOwnershipFlags.SERENITY;
            players[gameId].SkipsToAward = 4;
            server.WritePlayers(players);

            // The redirect is saved across Restart and put back, so the restarted game's requests
            // still reach the same server.
            string redirect = Host.WwwRedirect;
            Game.Restart();
            Host.WwwRedirect = redirect;
            engine = ColorZenGameEngine.Instance;
            int skipsBefore = PlayerDataManager.DataManager.AvailableSkips;
            Assert.True(Game.RunUntil(() => PlayerDataManager.checkPlayerOwnsPack("SERENITY")));
            // Skips rise by exactly the 4 awarded. The server's SkipsToAward is then back to 0, so
            // a later sync cannot award them again.
            Assert.Equal(skipsBefore + 4, PlayerDataManager.DataManager.AvailableSkips);
            GameObject dialog = CZGui.Instance.getDialogInSceneByName(CZGui.DIALOG_PREFABNAME_CUSTOMER_SUPPORT_NOTIFICATION);
            Assert.NotNull(dialog);
            Assert.True(dialog.transform.Find("LevelsAndSkipsRestored").gameObject.activeSelf);
            Assert.Equal(0, server.ReadPlayers()[gameId].SkipsToAward);
        }
    }

    [Fact]
    public void SprintReferralIsAwardedOnce()
    {
        Game.Start();
        // The try/finally clears the variable so that later tests start without a referrer.
        Environment.SetEnvironmentVariable("UNITY_INSTALL_REFERRER", "colorzensprintstorebanner");
        try
        {
            ColorZenGameEngine engine = ColorZenGameEngine.Instance;
            Assert.True(PlayerDataManager.checkSprintReferralAwarded());
            Assert.NotNull(CZGui.Instance.getDialogInSceneByName(CZGui.DIALOG_PREFABNAME_SPRINT_PROMOTION_REWARD));

            Game.Restart();
            engine = ColorZenGameEngine.Instance;
            // After a restart no reward dialog appears, so the reward is shown only once.
            Assert.Null(CZGui.Instance.getDialogInSceneByName(CZGui.DIALOG_PREFABNAME_SPRINT_PROMOTION_REWARD));
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_INSTALL_REFERRER", null);
        }
    }

    [Fact]
    public void WhispersyncKeepsTheDataWhenTheSettingsEnableIt()
    {
        Game.Start();
        // The cached settings turn on the cloud data service for Android; the Step after Instance
        // lets the engine pick the matching data interface.
        Game.CacheSettings("<settings><Services><Service type=\"AmazonWhisperSync\" Platforms=\"Android\" /></Services></settings>");
        ColorZenGameEngine engine = ColorZenGameEngine.Instance;
        Host.Step();
        Assert.IsType<Data.AmazonCloudDataPlatform>(CZPlayerData.DataInterface);

        PlayerDataManager.addSkipsToInventory(7);
        // Saved data lands in whispersync.json under the persistent data path, and the count is 3
        // + 7 = 10.
        Assert.Contains("NUM_SKIPS_IN_INVENTORY", File.ReadAllText(Path.Combine(Application.persistentDataPath, "whispersync.json")));
        Assert.Equal(10, PlayerDataManager.DataManager.AvailableSkips);
    }
}

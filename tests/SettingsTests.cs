/*
 * Checks how the engine takes remote and cached game settings. Served settings are edited on disk
 * under Host.DataPath before the engine starts, and cached settings are written with
 * Game.CacheSettings before Instance is read. Each test then steps or runs frames until the effect
 * shows: the update event and cache file, the update alert, the pack release gate, the orientation
 * lock or the connectivity result.
 */
using System.IO;
using DaltaRa.XML;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void PollFetchesTheServedSettingsRaisesTheUpdateAndCachesThem()
    {
        Game.Start();
        using (StandInServer server = Game.Server())
        {
            // The required version is raised in the served file, so fetched settings can be told
            // apart from the ones already shipped.
            string served = File.ReadAllText(Path.Combine(Host.DataPath, "www/mobile/live/dynamicGameSettings.xml"))
                .Replace("lastRequiredGameVersion=\"1.6.3\"", "lastRequiredGameVersion=\"1.6.4\"");
            File.WriteAllText(Path.Combine(Host.DataPath, "www/mobile/live/dynamicGameSettings.xml"), served);
            ColorZenGameEngine engine = ColorZenGameEngine.Instance;
            XMLNode updated = null;
            // Subscribed before frames run, so the first update is caught.
            engine.GameSettings.GameSettingsUpdated += xml => updated = xml;

            Assert.True(Game.RunUntil(() => updated != null));
            Assert.Equal("1.6.4", engine.GameSettings.LastRequiredVersion);
            string cache = Path.Combine(Application.persistentDataPath, DynamicGameSettings.GAME_SETTING_FILE_NAME);
            // The cache holds exactly the served text.
            Assert.Equal(served, File.ReadAllText(cache));
        }
    }

    [Fact]
    public void OutdatedVersionShowsTheUpdateAlertWhoseButtonOpensTheStore()
    {
        Game.Start();
        // A required version above the running one raises the "Update Required" alert.
        Game.CacheSettings("<settings lastRequiredGameVersion=\"1.6.5\" />");
        ColorZenGameEngine engine = ColorZenGameEngine.Instance;
        Host.Step();
        Assert.Equal("Update Required", EtceteraAndroid.ShowingAlert[0]);

        EtceteraAndroid.PressAlertButton();
        // Pressing the alert button opens exactly one URL, the store page for the app.
        Assert.Single(Host.OpenedUrls);
        Assert.Contains("details?id=com.dalsatec.colorzen", Host.OpenedUrls[0]);
    }

    [Fact]
    public void PackUnreleasedInTheCachedSettingsShowsUnreleasedWhenThePackScreenOpens()
    {
        Game.Start();
        // SEASONS is marked unreleased, so the pack screen's gate shows its unreleased chunk and
        // hides the released one.
        Game.CacheSettings("<settings><LEVEL_PACK_RELEASES><PACK IDENTIFIER_CODE=\"SEASONS\" RELEASE_DATE=\"4102444800\" RELEASED=\"false\" /></LEVEL_PACK_RELEASES></settings>");
        GameObject released = null, unreleased = null;
        Game.Load("LevelPackUI", () =>
        {
            var gate = new GameObject("SeasonsRelease").AddComponent<LevelReleaseEnabledObject>();
            gate.packIdentifier = LevelPackIdentifier.SEASONS;
            gate.levelReleasedChunk = released = new GameObject("Released");
            gate.levelUnreleasedChunk = unreleased = new GameObject("Unreleased");
        });
        Host.Step();
        Assert.True(unreleased.activeSelf);
        Assert.False(released.activeSelf);
    }

    [Fact]
    public void DeviceLockOrientationIsApplied()
    {
        Game.Start();
        // Starts in landscape with both autorotations on, so the lock's effect on each one is
        // visible.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Screen.autorotateToLandscapeLeft = Screen.autorotateToPortrait = true;
        // The device type is this machine's model, so the entry applies here.
        Game.CacheSettings("<settings><DeviceSettings><Device type=\"" + SystemInfo.deviceModel + "\" lockOrientation=\"Portrait\" /></DeviceSettings></settings>");
        ColorZenGameEngine engine = ColorZenGameEngine.Instance;
        Host.Step();
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Assert.True(Screen.autorotateToPortrait);
        Assert.False(Screen.autorotateToLandscapeLeft);
    }

    [Fact]
    public void ConnectivityIsTrueWithTheServerAndFalseWithout()
    {
        Game.Start();
        var engine = (ColorZenMobileGameEngine)ColorZenGameEngine.Instance;
        bool? reachable = null;
        engine.NetworkReachableResult += result => reachable = result;
        engine.StartCoroutine(engine.CheckInternetConnectivity());
        Assert.True(Game.RunUntil(() => reachable != null));
        // With no server running, the check reports false.
        Assert.False(reachable.Value);

        // The check's timeout counts frame times, so frames follow the clock while a server answers.
        Host.RealTime = true;
        using (Game.Server())
        {
            reachable = null;
            engine.StartCoroutine(engine.CheckInternetConnectivity());
            Assert.True(Game.RunUntil(() => reachable != null));
            Assert.True(reachable.Value);
            Assert.True(engine.WasConnectedToInternetLastCheck);
        }

        // A server that takes the request and never answers: the check gives up after its timeout.
        var stalled = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        stalled.Start();
        try
        {
            // Port 0 lets the operating system pick a free port. The listener accepts connections
            // but never replies, so the check can end only by timing out.
            Host.WwwRedirect = "http://127.0.0.1:" + ((System.Net.IPEndPoint)stalled.LocalEndpoint).Port;
            reachable = null;
            engine.StartCoroutine(engine.CheckInternetConnectivity());
            // 5 seconds leaves room for the check's timeout.
            Assert.True(Game.RunUntil(() => reachable != null, 5f));
            Assert.False(reachable.Value);
            Assert.False(engine.WasConnectedToInternetLastCheck);
        }
        finally
        {
            stalled.Stop();
        }
    }
}

/*
 * Checks that a fresh game boots the mobile engine with its managers, settings and three starting
 * skips. It also checks that Initialized is raised only between 0.2 and 0.3 seconds of frames, and
 * that a second engine prefab is destroyed while Instance stays the same.
 */
using System;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void EngineBootsFromPrefabAndDataAndStaysSingle()
    {
        Game.Start();
        bool initialized = false;
        EventHandler<EventArgs> onInitialized = (s, e) => initialized = true;
        ColorZenGameEngine.Initialized += onInitialized;
        try
        {
            ColorZenGameEngine engine = ColorZenGameEngine.Instance;

            Assert.IsType<ColorZenMobileGameEngine>(engine);
            Assert.NotNull(engine.Store);
            Assert.NotNull(engine.LocalizationManager);
            Assert.NotNull(engine.PromotionManager);
            Assert.NotNull(engine.SequenceStateMachine);
            Assert.NotNull(engine.AchievementManager);
            Assert.NotNull(CZGui.Instance);
            Assert.NotNull(StatLogger.getInstance());
            Assert.Equal("1.6.3", engine.GameSettings.LastRequiredVersion);
            Assert.Contains("1.6.2", engine.GameSettings.DeprecatedVersions);
            Assert.Equal(3, PlayerDataManager.DataManager.AvailableSkips);

            Host.Run(0.2f);
            Assert.False(initialized);
            Host.Run(0.1f);
            Assert.True(initialized);

            GameObject second = UnityEngine.Object.Instantiate(Resources.Load("ColorZenGameEngine")) as GameObject;
            Host.Step();
            // A destroyed Unity object compares equal to null, so this confirms the second engine
            // removed itself within one frame.
            Assert.True(second == null);
            Assert.Same(engine, ColorZenGameEngine.Instance);
            // Offline, the settings poll fails and the framework's log says so.
            Assert.Contains(Host.Errors, e => e.StartsWith("Web request error - "));
            Assert.Empty(Game.Errors);
        }
        finally
        {
            // Initialized is static, so its handler is removed even when an assert fails.
            ColorZenGameEngine.Initialized -= onInitialized;
        }
    }
}

/*
 * Exercises UI components in loaded scenes through the host's simulated input and time: tapping
 * buttons and keys, running seconds of frames, then reading back active states, time scale, audio
 * prefs and unlock state. The static events CZButtonPressedEvent and OnCloseButtonPressed are
 * subscribed inside try and removed in finally, so no handler outlives its test. Flag gives
 * ActiveStatePanel a ConditionChecker whose result a test sets directly and announces through
 * Updated.
 */
using System;
using Data;
using UnityEngine;
using Xunit;

public class UITests
{
    [Fact]
    public void TapOnCZButtonColliderPressesItAndRaisesTheStaticEvent()
    {
        Game.Start();
        Game.Load("Home");
        var a = new GameObject("A");
        var b = new GameObject("B");
        b.SetActive(false);
        // Make places the button at the origin; one tap swaps which of A and B is active and
        // raises the static event exactly once.
        var button = Game.Make<CZSwitchActivationButton>("Switch", Vector3.zero);
        button.m_kGameObjectA = a;
        button.m_kGameObjectB = b;
        int presses = 0;
        EventHandler<EventArgs> onPress = (s, e) => presses++;
        CZButton.CZButtonPressedEvent += onPress;
        try
        {
            Game.Tap(button.gameObject);
            Assert.Equal(1, presses);
            Assert.False(a.activeSelf);
            Assert.True(b.activeSelf);

            // A press that is released away from the button does not press it.
            Host.SetMouse(Camera.main.WorldToScreenPoint(Vector3.zero), true);
            Host.Step();
            // The release happens at the screen origin, away from the button, so the count stays
            // at 1.
            Host.SetMouse(Vector3.zero, false);
            Host.Step();
            Assert.Equal(1, presses);
        }
        finally
        {
            CZButton.CZButtonPressedEvent -= onPress;
        }
    }

    [Fact]
    public void CZGuiOpensHidesAndFindsDialogsByName()
    {
        Game.Start();
        Game.Load("Home");
        GameObject developer = CZGui.Instance.showDialogByPrefabName(CZGui.DIALOG_PREFABNAME_DEVELOPER_DIALOG);
        Assert.Equal("DeveloperDialog(Clone)", developer.name);
        Assert.Same(developer, CZGui.Instance.getDialogInSceneByName("DeveloperDialog"));
        Assert.Equal("DeveloperDialog", CZGui.Instance.getCurrentDialogBaseName());

        // Showing a second dialog deactivates the first, which is then no longer found by name.
        GameObject scrim = CZGui.Instance.showDialogByPrefabName(CZGui.DIALOG_PREFABNAME_BLACK_SCRIM_DIALOG);
        Assert.False(developer.activeSelf);
        Assert.Null(CZGui.Instance.getDialogInSceneByName("DeveloperDialog"));

        CZGui.Instance.hideDialogByName("BlackScrimDialog");
        Host.Step();
        // Unity's overloaded equality makes a destroyed object compare equal to null, so this
        // checks that hiding destroyed the scrim after a frame.
        Assert.True(scrim == null);
    }

    [Fact]
    public void BackKeyPausesTheLevelAndCloseIconResumesIt()
    {
        Game.Start();
        Game.LoadLevel("1-1");
        GameObject closed = null;
        Action<GameObject> onClose = go => closed = go;
        CloseButtonIcon.OnCloseButtonPressed += onClose;
        try
        {
            // Escape opens PauseMenu and sets the time scale to 0; level 1-1 shows the classic
            // pack icon.
            Host.TapKey(KeyCode.Escape);
            Host.Step();
            GameObject menu = GameObject.Find("PauseMenu");
            Assert.NotNull(menu);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("icon_classic", GameObject.Find("LevelPackIcon").GetComponent<tk2dSprite>().CurrentSprite.name);

            Game.Tap("CloseIcon");
            // The close handler receives the menu itself; afterwards the menu is gone, time runs
            // at 1 again and no errors were recorded.
            Assert.Same(menu, closed);
            Assert.Null(GameObject.Find("PauseMenu"));
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(Game.Errors);
        }
        finally
        {
            CloseButtonIcon.OnCloseButtonPressed -= onClose;
        }
    }

    [Fact]
    public void AudioToggleCyclesTheAudioStateAndKeepsIt()
    {
        Game.Start();
        AudioToggle toggle = null;
        Game.Load("Home", () => toggle = Game.Make<AudioToggle>("AudioToggle", Vector3.zero));
        // Audio starts on; one tap gives MUSIC_OFF and two more return to AUDIO_ON, so the cycle
        // has three states, and a fourth tap leaves MUSIC_OFF.
        Assert.Equal(AudioState.AUDIO_ON, MusicController.Instance.GetAudioState());

        Game.Tap(toggle.gameObject);
        Assert.Equal(AudioState.MUSIC_OFF, MusicController.Instance.GetAudioState());
        Game.Tap(toggle.gameObject);
        Game.Tap(toggle.gameObject);
        Assert.Equal(AudioState.AUDIO_ON, MusicController.Instance.GetAudioState());
        Game.Tap(toggle.gameObject);

        Host.DataPath = Host.DataPath;
        // The last state is kept in PlayerPrefs as its int value.
        Assert.Equal((int)AudioState.MUSIC_OFF, PlayerPrefs.GetInt(MusicController.AUDIO_STATE_KEY));
    }

    [Fact]
    public void DeveloperButtonUnlocksAllLevels()
    {
        Game.Start();
        Game.LoadLevel("1-1");
        CZGui.Instance.showDeveloperDialog();
        // Level 3 of chapter 5 starts locked, so the unlock is visible.
        Assert.False(PlayerDataManager.DataManager.IsLevelUnlocked(5, 3));

        Game.Tap("UnlockAllLevels");
        Assert.True(PlayerDataManager.DataManager.IsLevelUnlocked(5, 3));
        // Pressing the unlock button also closes the developer dialog.
        Assert.Null(CZGui.Instance.getDialogInSceneByName(CZGui.DIALOG_PREFABNAME_DEVELOPER_DIALOG));
    }

    [Fact]
    public void IdleTimeLoadsTheDemoSceneAndAPressRestartsIt()
    {
        Game.Start();
        CZTestButton button = null;
        Game.Load("Home", () =>
        {
            var idle = new GameObject("Idle").AddComponent<TrackIdleTime>();
            // After 8 seconds with no input the 10-second unattended limit is not reached, so Home
            // stays loaded.
            idle.idleTimerRecentInteraction = 5f;
            idle.idleTimeUnattended = 10f;
            idle.demoSceneName = "Demo";
            button = Game.Make<CZTestButton>("Test", new Vector3(2, 0, 0));
        });
        Host.Run(8f);
        Assert.Equal("Home", Application.loadedLevelName);

        Game.Tap(button.gameObject);
        // A press restarts the count under the 5-second recent-interaction limit: 4.5 seconds
        // later it is still Home.
        Host.Run(4.5f);
        Assert.Equal("Home", Application.loadedLevelName);

        // A press on empty space reaches it through the InputHandler.
        new GameObject("Input").AddComponent<InputHandler>();
        Game.Tap(new GameObject("Nothing"));
        // Counting from this tap, 4.5 seconds is still Home and one more second passes the
        // 5-second limit, loading Demo.
        Host.Run(4.5f);
        Assert.Equal("Home", Application.loadedLevelName);
        Host.Run(1f);
        Assert.Equal("Demo", Application.loadedLevelName);
    }

    /// <summary>
    /// A condition the test sets by hand; Set raises Updated so the panel re-evaluates at once,
    /// with no step.
    /// </summary>
    private class Flag : ConditionChecker, IDynamicData
    {
        public bool met;
        public event EventHandler<EventArgs> Updated;
        public override bool MeetsCondition() { return met; }
        public void Set(bool value) { met = value; Updated(this, EventArgs.Empty); }
    }

    [Fact]
    public void ActiveStatePanelFollowsItsConditions()
    {
        Game.Start();
        Game.Load("Home");
        var panel = new GameObject("Panel").AddComponent<ActiveStatePanel>();
        panel.enableState = new GameObject("Enabled");
        panel.disableState = new GameObject("Disabled");
        var ready = panel.gameObject.AddComponent<Flag>();
        var online = panel.gameObject.AddComponent<Flag>();
        online.met = true;
        panel.conditions = new ConditionChecker[] { ready, online };
        // With ready false and online true the panel shows its disabled state, so every condition
        // must hold for it to enable.
        Host.Step();
        Assert.False(panel.enableState.activeSelf);
        Assert.True(panel.disableState.activeSelf);

        // The change takes effect as soon as Set raises Updated, before any Host.Step.
        ready.Set(true);
        Assert.True(panel.enableState.activeSelf);
        Assert.False(panel.disableState.activeSelf);
        online.Set(false);
        Assert.False(panel.MeetsCondition);
    }
}

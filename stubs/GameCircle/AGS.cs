/*
 * Stand-in for Amazon GameCircle and Whispersync (AGS*): no Amazon service is reached. The client
 * turns ready one frame after Init; Whispersync keeps its values in memory for the running game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum GameCirclePopupLocation { TOP_LEFT, TOP_CENTER, TOP_RIGHT, BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT }

public static class AGSClient
{
    private static bool s_ready;

    public static event Action ServiceReadyEvent;
    public static event Action<string> ServiceNotReadyEvent;

    public static bool PopUpEnabled { get; private set; }
    public static GameCirclePopupLocation PopUpLocation { get; private set; }

    public static void Init(bool supportsLeaderboards, bool supportsAchievements, bool supportsWhispersync)
    {
        var go = new GameObject("AGSClient");
        UnityEngine.Object.DontDestroyOnLoad(go);
        go.AddComponent<MonoBehaviour>().StartCoroutine(Ready());
    }

    private static IEnumerator Ready()
    {
        yield return null;
        s_ready = true;
        if (ServiceReadyEvent != null) ServiceReadyEvent();
    }

    public static bool IsServiceReady() { return s_ready; }
    public static void SetPopUpEnabled(bool enabled) { PopUpEnabled = enabled; }
    public static void SetPopUpLocation(GameCirclePopupLocation location) { PopUpLocation = location; }

}

public static class AGSAchievementsClient
{
    /// <summary>Progress of each achievement id, in percent.</summary>
    public static readonly Dictionary<string, float> Progress = new Dictionary<string, float>();

    public static void UpdateAchievementProgress(string achievementId, float progress)
    {
        Progress[achievementId] = progress;
        Debug.Log("[GameCircle] achievement " + achievementId + " at " + progress + "%");
    }
}

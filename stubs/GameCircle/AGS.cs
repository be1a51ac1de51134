/*
 * Stand-in for Amazon GameCircle and Whispersync (AGS*): no Amazon service is reached. The client
 * turns ready one frame after Init; Whispersync keeps its values in a file under persistentDataPath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Imitates GameCircle's client, achievements and Whispersync with local state only. Init ignores
/// its three support flags, marks the client ready one frame later by coroutine and then raises
/// ServiceReadyEvent; nothing here raises ServiceNotReadyEvent. Whispersync values sit in one JSON
/// file of string pairs, which is read anew on each access and rewritten on each Set, and highest
/// and lowest numbers are merged with the stored value.
/// </summary>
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

/// <summary>The Whispersync game data: one map for the game, kept in whispersync.json under persistentDataPath.</summary>
public static class AGSWhispersyncClient
{
    /// <summary>
    /// Nothing in this stub raises this event, unlike Whispersync, which raises it when new data
    /// arrives from the cloud.
    /// </summary>
    public static event Action OnNewCloudDataEvent;

    public static AGSGameDataMap GetGameData() { return new AGSGameDataMap(); }

}

public sealed class AGSGameDataMap : IDisposable
{
    internal static Dictionary<string, string> Values
    {
        get
        {
            string file = System.IO.Path.Combine(Application.persistentDataPath, "whispersync.json");
            return System.IO.File.Exists(file)
                ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(file))
                : new Dictionary<string, string>();
        }
    }

    internal static void Store(string key, string value)
    {
        Dictionary<string, string> values = Values;
        values[key] = value;
        System.IO.File.WriteAllText(System.IO.Path.Combine(Application.persistentDataPath, "whispersync.json"),
            System.Text.Json.JsonSerializer.Serialize(values));
    }

    /// <summary>The number that was set last.</summary>
    public AGSSyncableNumber GetLatestNumber(string key) { return new AGSSyncableNumber("latest:" + key, (old, value) => value); }
    /// <summary>The highest number ever set.</summary>
    public AGSSyncableNumber GetHighestNumber(string key) { return new AGSSyncableNumber("highest:" + key, Math.Max); }
    /// <summary>The lowest number ever set.</summary>
    public AGSSyncableNumber GetLowestNumber(string key) { return new AGSSyncableNumber("lowest:" + key, Math.Min); }
    public AGSSyncableString GetLatestString(string key) { return new AGSSyncableString("string:" + key); }
    public void Dispose() { }
}

public sealed class AGSSyncableNumber : IDisposable
{
    private readonly string key;
    private readonly Func<long, long, long> merge;

    internal AGSSyncableNumber(string key, Func<long, long, long> merge) { this.key = key; this.merge = merge; }

    public bool IsSet() { return AGSGameDataMap.Values.ContainsKey(key); }
    public int AsInt() { string v; return AGSGameDataMap.Values.TryGetValue(key, out v) ? (int)long.Parse(v) : 0; }

    public void Set(int value)
    {
        string old;
        long kept = AGSGameDataMap.Values.TryGetValue(key, out old) ? merge(long.Parse(old), value) : value;
        AGSGameDataMap.Store(key, kept.ToString());
    }

    public void Dispose() { }
}

public sealed class AGSSyncableString : IDisposable
{
    private readonly string key;

    internal AGSSyncableString(string key) { this.key = key; }

    public bool IsSet() { return AGSGameDataMap.Values.ContainsKey(key); }
    public string GetValue() { string v; return AGSGameDataMap.Values.TryGetValue(key, out v) ? v : null; }
    public void Set(string value) { AGSGameDataMap.Store(key, value); }
    public void Dispose() { }
}

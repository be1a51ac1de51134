/*
 * Stand-in for the MediaBrix ad plug-in: no ad network is reached. As the native plug-in does, it
 * answers one frame later by message to the game object that handles its callbacks
 * (CZMediaBrixManager): the service turns ready, an ad loads when asked, and showing it closes it
 * and changes the rewards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class MediabrixPlugin
{
    private static MonoBehaviour s_runner;
    private static string s_handler;
    private static readonly HashSet<string> s_loaded = new HashSet<string>();

    public static void Initialize(string baseUrl, string appId, string handlerName)
    {
        s_handler = handlerName ?? "CZMediaBrixManager";
        Later("onServiceReady", appId);
    }

    public static void Load(string adZone, Dictionary<string, string> vars)
    {
        s_loaded.Add(adZone);
        Later("onAdDidLoad", adZone);
    }

    public static void Show(string adZone)
    {
        if (!s_loaded.Remove(adZone)) return;
        Later("onAdWillShow", adZone, "onRewardsDidChange", "onAdWillClose", "onAdDidClose");
    }

    private static void Later(string message, string argument, params string[] more)
    {
        if (s_runner == null)
        {
            var go = new GameObject("MediabrixPlugin");
            Object.DontDestroyOnLoad(go);
            s_runner = go.AddComponent<MonoBehaviour>();
        }
        s_runner.StartCoroutine(Send(message, argument, more));
    }

    private static IEnumerator Send(string message, string argument, string[] more)
    {
        yield return null;
        GameObject handler = GameObject.Find(s_handler);
        if (handler == null) yield break;
        handler.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
        foreach (string next in more) handler.SendMessage(next, argument, SendMessageOptions.DontRequireReceiver);
    }
}

/*
 * Stand-in for the MediaBrix ad plug-in: no ad network is reached. As the native plug-in does, it
 * answers one frame later by message to the game object that handles its callbacks
 * (CZMediaBrixManager): the service turns ready, an ad loads when asked, and a loaded ad shown
 * plays through: it raises the rewards count, which the game reads to decide the reward, and
 * closes. Showing an ad that is not loaded fails to load. Only the tests set s_closeNextAdEarly,
 * so that the next ad shown closes before its reward, as a player who leaves it early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class MediabrixPlugin
{
    private static MonoBehaviour s_runner;
    private static string s_handler;
    private static int s_rewards;
    private static bool s_closeNextAdEarly;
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
        if (!s_loaded.Remove(adZone))
        {
            Later("onAdLoadFailed", adZone);
            return;
        }
        if (s_closeNextAdEarly)
        {
            s_closeNextAdEarly = false;
            Later("onAdWillShow", adZone, "onAdWillClose", adZone, "onAdDidClose", adZone);
            return;
        }
        s_rewards++;
        Later("onAdWillShow", adZone, "onRewardsDidChange", s_rewards.ToString(), "onAdWillClose", adZone, "onAdDidClose", adZone);
    }

    private static void Later(params string[] messagesAndArguments)
    {
        if (s_runner == null)
        {
            var go = new GameObject("MediabrixPlugin");
            Object.DontDestroyOnLoad(go);
            s_runner = go.AddComponent<MonoBehaviour>();
        }
        s_runner.StartCoroutine(Send(messagesAndArguments));
    }

    private static IEnumerator Send(string[] messagesAndArguments)
    {
        yield return null;
        GameObject handler = GameObject.Find(s_handler);
        if (handler == null) yield break;
        for (int i = 0; i + 1 < messagesAndArguments.Length; i += 2)
            handler.SendMessage(messagesAndArguments[i], messagesAndArguments[i + 1], SendMessageOptions.DontRequireReceiver);
    }
}

/*
 * Stand-in for the native MediaBrix bridge: no ad network is reached. It answers by message to
 * the handler object it was given, one frame later: the service starts, a target loaded is ready,
 * and a ready target shown confirms its reward and closes.
 * Compiled into the game's assembly, where the providers look the bridge up by name.
 */
using System.Collections;
using System.Collections.Generic;
using DaltaRa.Ads.MediaBrix;
using DaltaRa.Unity;
using UnityEngine;

public class SELDELORMediaBrixPlugin : MonoBehaviour, INativeMediaBrix
{
    private string handler;
    private bool paused;
    private readonly HashSet<string> ready = new HashSet<string>();

    public void InitializeAPI(string url, string appId, string handlerName)
    {
        handler = handlerName;
        Answer("OnStarted", appId);
    }

    public void InitializeAPIProcessor(Tuple<string, string, string> initVars)
    {
        InitializeAPI(initVars.Item1, initVars.Item2, initVars.Item3);
    }

    /// <summary>The message form of LoadAd: the target and its variables in one argument.</summary>
    public void LoadAPI(Tuple<string, MBVars> loadVars)
    {
        LoadAd(loadVars.Item1, new Dictionary<string, string>());
    }

    public void LoadAd(string target, Dictionary<string, string> mbrixVars)
    {
        ready.Add(target);
        Answer("OnAdReady", target);
    }

    public void ShowAd(string target)
    {
        if (paused || !ready.Remove(target))
        {
            Answer("OnAdUnavailable", target);
            return;
        }
        Answer("OnAdRewardConfirmation", target, "OnAdClosed", target);
    }

    public void PauseAPI() { paused = true; }

    public void ResumeAPI() { paused = false; }

    public void DestroyAPI() { ready.Clear(); }

    private void Answer(params string[] messagesAndArguments)
    {
        StartCoroutine(Send(messagesAndArguments));
    }

    private IEnumerator Send(string[] messagesAndArguments)
    {
        yield return null;
        GameObject target = GameObject.Find(handler);
        if (target == null) yield break;
        for (int i = 0; i + 1 < messagesAndArguments.Length; i += 2)
            target.SendMessage(messagesAndArguments[i], messagesAndArguments[i + 1], SendMessageOptions.DontRequireReceiver);
    }
}

/*
 * Stand-in for the native AdColony bridge: no ad network is reached. The zone's video loads one
 * frame after the provider starts it; a video shown while loaded plays through and reports
 * through the finished-video delegate one frame later, then the next video loads.
 * Compiled into the game's assembly, where the providers look the bridge up by name.
 */
using System;
using System.Collections;
using DaltaRa.Ads.AdColony;
using UnityEngine;

public class SELDELORAdColonyPlugin : MonoBehaviour, INativeAdColony
{
    private string zoneId;
    private bool loaded;
    private Action<bool> videoFinished;

    public void InitializeAdProvider(AdColonyZone activeZone)
    {
        zoneId = activeZone.ZoneID;
        StartCoroutine(Load());
    }

    public void SetOnVideoFinishedDelegate(Action<bool> eventHandler) { videoFinished = eventHandler; }

    public bool IsAdAvailable() { return loaded; }

    public bool IsAdAvailable(string zone_id) { return loaded && zone_id == zoneId; }

    public bool ShowAd(string zone_id)
    {
        bool showing = IsAdAvailable(zone_id);
        loaded = false;
        StartCoroutine(Play(showing));
        return showing;
    }

    private IEnumerator Load()
    {
        yield return null;
        loaded = true;
    }

    private IEnumerator Play(bool showing)
    {
        yield return null;
        if (videoFinished != null) videoFinished(showing);
        StartCoroutine(Load());
    }
}

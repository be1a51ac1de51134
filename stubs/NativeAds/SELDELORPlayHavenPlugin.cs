/*
 * Stand-in for the native PlayHaven bridge: no ad network is reached. Content asked for a
 * placement displays one frame later through DidDisplay; an empty placement has no content and
 * raises Error.
 * Compiled into the game's assembly, where the providers look the bridge up by name.
 */
using System;
using System.Collections;
using DaltaRa.Ads.PlayHaven;
using UnityEngine;

public class SELDELORPlayHavenPlugin : MonoBehaviour, INativePlayHaven
{
    public event EventHandler<EventArgs> DidDisplay;
    public event EventHandler<DismissEventArgs> Dismiss;
    public event EventHandler<EventArgs> Error;

    public bool ShowContent(string placement)
    {
        StartCoroutine(Display(!string.IsNullOrEmpty(placement)));
        return true;
    }

    private IEnumerator Display(bool hasContent)
    {
        yield return null;
        EventHandler<EventArgs> outcome = hasContent ? DidDisplay : Error;
        if (outcome != null) outcome(this, EventArgs.Empty);
    }
}

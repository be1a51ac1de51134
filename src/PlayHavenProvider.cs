/*
 * Adapts a native PlayHaven plugin to IAdsProvider as a lazily created singleton. Initialize finds
 * or adds the plugin component. ShowAd asks the plugin to show a placement and, if it accepts,
 * listens for the first of its display, dismiss or error events, which becomes one AdViewComplete
 * result. Only Interstitial ads are offered.
 */
using System;
using UnityEngine;
using DaltaRa.Ads;
using DaltaRa.Ads.MediaBrix;
using DaltaRa.Ads.PlayHaven;
using DaltaRa.Diagnostics;
using DaltaRa.Settings;

public class PlayHavenProvider : IAdsProvider
{
    #region Members

    private bool initialized = false;
    /// <summary>
    /// Records whether a native interface was found or created; it is set in Initialize and nothing
    /// else changes it.
    /// </summary>
    private bool isAdReady = false;

    private static IAdsProvider adProvider;

    private INativePlayHaven nativeInterface;

    #endregion Members

    public event EventHandler<AdResultArgs> AdViewComplete;
    
    #region IAdsProvider Functions

    /// <summary>
    /// Adds the plugin to the settings' parent object when none is in the scene. Initialized
    /// becomes true even when no interface could be obtained, and IsAdReady then stays false.
    /// </summary>
    public void Initialize(AdSettings adSettings)
    {
        Type nativePlayHaven = Type.GetType("SELDELORPlayHavenPlugin");

        nativeInterface = UnityEngine.Object.FindObjectOfType(nativePlayHaven) as INativePlayHaven;

        //If there isn't a native interface, then create one
        if (nativeInterface == null)
        {
            nativeInterface =
                adSettings.ParentSettings.gameObject.AddComponent("SELDELORPlayHavenPlugin") as INativePlayHaven;
        }

        // Determine if interface exists
        isAdReady = nativeInterface != null;

        initialized = true;
    }

    #endregion IAdsProvider Functions

    #region IAdsProvider Properties

    public bool Initialized { get { return initialized; } }

    #endregion IAdsProvider Properties

    #region IAdsProvider Functions

    /// <summary>
    /// Any type other than Interstitial gives false.
    /// </summary>
    public bool IsAdReady(DaltaRa.Ads.AdTypes adType)
    {
        return isAdReady && adType == DaltaRa.Ads.AdTypes.Interstitial;
    }

    #endregion IAdsProvider Functions

    #region IAdsProvider Methods

    /// <summary>
    /// Needs a non-empty placement; an empty one is logged as an error. Listeners are attached only
    /// when ShowContent returns true, so a refused show raises no result.
    /// </summary>
    public void ShowAd(DaltaRa.Ads.AdTypes adType, MBVars mediaBrixVars = null, string placementValue = "")
    {
        if (!string.IsNullOrEmpty(placementValue))
        {
            if (isAdReady == true)
            {
                if (this.nativeInterface.ShowContent(placementValue))
                {
                    ListenForResponse();
                }
            }
        }
        else
        {
            DebugUtils.LogError("There is no placement value for calling a PlayHaven Ad!");
        }
    }

    #endregion IAdsProvider Methods

    #region IAdsProvider Properties

    public static IAdsProvider ProviderInstance
    {
        get
        {
            ensureInstance();
            return adProvider;
        }
    }

    #endregion IAdsProvider Properties

    #region Private Functions

    private static void ensureInstance()
    {
        if (adProvider == null)
        {
            adProvider = new PlayHavenProvider();
        }
    }

    private void ListenForResponse()
    {
        this.nativeInterface.DidDisplay += new EventHandler<EventArgs>(nativeInterface_DidDisplay);
        this.nativeInterface.Dismiss += new EventHandler<DismissEventArgs>(nativeInterface_Dismiss);
        this.nativeInterface.Error += new EventHandler<EventArgs>(nativeInterface_Error);
    }

    /// <summary>
    /// Removing new delegate instances works because delegates compare equal by target and method.
    /// Each handler calls this first, so only the first native event after a show is reported.
    /// </summary>
    private void SilenceResponse()
    {
        this.nativeInterface.DidDisplay -= new EventHandler<EventArgs>(nativeInterface_DidDisplay);
        this.nativeInterface.Dismiss -= new EventHandler<DismissEventArgs>(nativeInterface_Dismiss);
        this.nativeInterface.Error -= new EventHandler<EventArgs>(nativeInterface_Error);
    }

    private void nativeInterface_Error(object sender, EventArgs e)
    {
        SilenceResponse();

        if (this.AdViewComplete != null)
        {
            this.AdViewComplete(
                this, 
                new AdResultArgs(DaltaRa.Ads.AdTypes.Interstitial, ResultType.Failed)
            );
        }
    }

    private void nativeInterface_Dismiss(object sender, DismissEventArgs e)
    {
        ResultType result = e.adResult;

        SilenceResponse();

        // NoContent becomes Failed; any other dismissal result is passed through unchanged.
        bool hadContent = result != ResultType.NoContent;

        if (this.AdViewComplete != null)
        {
            if (hadContent)
            {
                // This is only firing the complete event on dismiss.  The person could have cancelled.
                this.AdViewComplete(
                    this, 
                    new AdResultArgs(DaltaRa.Ads.AdTypes.Interstitial, result)
                );
            }
            else
            {
                // We have to do this because there isn't a NoConnection result type available.
                this.AdViewComplete(
                    this, 
                    new AdResultArgs(DaltaRa.Ads.AdTypes.Interstitial, ResultType.Failed)
                );
            }
        }
    }

    /// <summary>
    /// A display counts as Completed, and since the listeners are removed here, a later dismiss for
    /// the same ad is not reported.
    /// </summary>
    private void nativeInterface_DidDisplay(object sender, EventArgs e)
    {
        SilenceResponse();

        if (this.AdViewComplete != null)
        {
            this.AdViewComplete(
                this, 
                new AdResultArgs(DaltaRa.Ads.AdTypes.Interstitial, ResultType.Completed)
            );
        }
    }

    #endregion Private Functions
}

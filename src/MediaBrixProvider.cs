/*
 * Adapts the MediaBrix manager to IAdsProvider as a scene-wide singleton. Instance finds or
 * creates the manager and the native plugin object that messages are broadcast to. Initialize
 * sends the server URL, app ID and object name to the plugin. ShowAd stores a pending show and
 * asks for a load; the show is broadcast half a second after the next OnAdReady callback, provided
 * the type is then ready. Ad identifiers are looked up in the MediaBrix targets taken from the
 * settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DaltaRa.Ads;
using DaltaRa.Ads.MediaBrix;
using DaltaRa.Diagnostics;
using DaltaRa.Settings;
using DaltaRa.Unity;
using DaltaRa.Unity.Ext;

public class MediaBrixProvider : MediaBrixManager, IAdsProvider
{
	private bool portraitLandscape = true;
	private bool autoRotate = false;
	private bool togglePortraitLandscape = true;
	private bool toggleAutoRotate = false;
	
	/// <summary>
	/// Starts as paused, so the OnApplicationPause(false) call in Initialize sends ResumeAPI
	/// instead of logging a mismatch.
	/// </summary>
	private bool applicationPaused = true;

	private List<MediaBrixAdTarget> adTargets;

    /// <summary>
    /// Set by LoadAndWaitToStartAd, run and cleared by the next OnAdReady, and dropped by
    /// OnStarted.
    /// </summary>
    private Action pendingShowAdAction;

    private GameObject nativeAdContainer;
	
	#region Static Members
#region Singleton
    protected static MediaBrixProvider _instance = null;

    /// <summary>
    /// Returns the cached instance if there is one, else an existing MediaBrixProvider in the
    /// scene, else a new one on a new object. The native plugin type is looked up by name;
    /// Type.GetType with a bare name searches only the calling assembly and mscorlib, and a null
    /// type leads to a new empty container object. When the type exists, an existing plugin
    /// component is reused, or one is added to the manager's object. The manager's object is kept
    /// across scene loads.
    /// </summary>
    public static MediaBrixProvider Instance() {
        if (_instance == null)
        {
            MediaBrixProvider prefMaker = FindObjectOfType(typeof(MediaBrixProvider)) as MediaBrixProvider;
			
            if(prefMaker == null)
            {
                GameObject go = new GameObject("MediaBrixAdManager");

                prefMaker = go.AddComponent<MediaBrixProvider>();
            }
			
            if (prefMaker != null)
			{
				Type nativeMediaBrix = Type.GetType("SELDELORMediaBrixPlugin");

				// Default any properties.
				Component nativeMediaBrixComponent;
				INativeMediaBrix interfaceMediaBrix;

				// Try to find the native interface.
				if(nativeMediaBrix != null)
				{
					nativeMediaBrixComponent = FindObjectOfType(nativeMediaBrix) as Component;
					interfaceMediaBrix = nativeMediaBrixComponent as INativeMediaBrix;
					
					if(interfaceMediaBrix == null)
					{
						nativeMediaBrixComponent = prefMaker.gameObject.AddComponent("SELDELORMediaBrixPlugin");
						interfaceMediaBrix = nativeMediaBrixComponent as INativeMediaBrix;
					}
				}
				else
				{
					nativeMediaBrixComponent = null;
					interfaceMediaBrix = null;
				}

				if(interfaceMediaBrix != null)
				{
					// Messages go to the object that holds the plugin component, which may be the
					// manager's own object.
					prefMaker.nativeAdContainer = nativeMediaBrixComponent.gameObject;
				}
				else
				{
					// Create the native interface container.
					prefMaker.nativeAdContainer = new GameObject("SELDELORMediaBrixPlugin");
					prefMaker.nativeAdContainer.SetParent(prefMaker.gameObject);
				}
		
				DontDestroyOnLoad(prefMaker.gameObject);
			}
			_instance = prefMaker;
        }
        return _instance;
    } 
#endregion Singleton
	#endregion Static members

    #region Unity Functions
    private void OnApplicationPause(bool pausedState)
    {
        // Sends PauseAPI or ResumeAPI only on a real change; a repeated state is logged as out of
        // sync. The stored state is updated in every case.
        if(pausedState && !applicationPaused)
        {
            this.nativeAdContainer.BroadcastMessage("PauseAPI", SendMessageOptions.RequireReceiver);
        }
        else if(!pausedState && applicationPaused)
        {
            this.nativeAdContainer.BroadcastMessage("ResumeAPI", SendMessageOptions.RequireReceiver);
        }
        else
        {
            DebugUtils.LogError("Trying to pause or resume the application but the media brix manager is out of sync. It thinks paused = " + applicationPaused + " but we're trying to go to focused = " + pausedState);
        }
        applicationPaused = pausedState;
    }


    #endregion Unity Functions

    #region Public Functions

    /// <summary>
    /// A restart drops any show that was waiting for a ready callback.
    /// </summary>
    public override void OnStarted(string status)
    {
        this.pendingShowAdAction = null;

        base.OnStarted(status);
    }

    /// <summary>
    /// The base flags are updated first so the pending show sees the new state. Any type becoming
    /// ready runs the pending show, which then checks its own type.
    /// </summary>
    public override void OnAdReady(string target)
    {
        base.OnAdReady(target);

        if(this.pendingShowAdAction != null)
        {
            this.pendingShowAdAction();
            this.pendingShowAdAction = null;
        }
    }

    #endregion Public Functions

	#region IAdsProvider Functions

    /// <summary>
    /// Must run before the identifier properties are read, since they search adTargets. A
    /// MediaBrixProviderData entry named MediaBrix must exist so its ServerUrl and AppID can be
    /// read.
    /// </summary>
    public void Initialize(AdSettings adSettings)
	{
		MediaBrixProviderData data = adSettings.GetAdProviderData<MediaBrixProviderData>("MediaBrix");
        OnApplicationPause(false);

		adTargets = adSettings.MediaBrixTargets;

        this.nativeAdContainer.BroadcastMessage
        (
			"InitializeAPIProcessor",
			new DaltaRa.Unity.Tuple<string, string, string>(data.ServerUrl, data.AppID, gameObject.name),
            SendMessageOptions.RequireReceiver
        );
	}

	/// <summary>
	/// A type with no matching target gets an empty identifier, and nothing happens. In the editor
	/// while playing, a reward confirmation and a close are simulated on the Views identifier
	/// whatever type was asked for, so the result is reported as Views Completed.
	/// </summary>
	public void ShowAd(
		DaltaRa.Ads.AdTypes adType,
		MBVars mediaBrixVars = null,
		string placementValue = "")
	{
		string adID;

		if(adType == DaltaRa.Ads.AdTypes.Rewards)
		{
			adID = RewardsIdentifier;
		}
		else if(adType == DaltaRa.Ads.AdTypes.Views)
		{
			adID = ViewsIdentifier;
		}
		else if(adType == DaltaRa.Ads.AdTypes.Interstitial)
		{
			adID = FlexIdentifier;
		}
		else
		{
			adID = string.Empty;
		}
		
		if(!string.IsNullOrEmpty(adID))
	    {
            if(UnityEngine.Application.isEditor == false)
            {
                LoadAndWaitToStartAd(adType, mediaBrixVars);
            }
            else if(Application.isPlaying)
            {
                this.OnAdRewardConfirmation(ViewsIdentifier);
                this.OnAdClosed(ViewsIdentifier);
            }
	    }
	}

    /// <summary>
    /// The pending action is stored before the load request so it is in place for whichever
    /// OnAdReady follows. If the type is already loading or loaded, no request is sent and the show
    /// waits for the next OnAdReady.
    /// </summary>
    private void LoadAndWaitToStartAd(DaltaRa.Ads.AdTypes adType, MBVars vars)
    {
        this.pendingShowAdAction = () => StartCoroutine(DelayShowingAd(adType));
        
        this.LoadAdUnit(adType, vars);
    }

    /// <summary>
    /// Waits 0.5 s after the ready callback, then rechecks readiness and broadcasts ShowAd with the
    /// identifier; otherwise it logs an error and shows nothing.
    /// </summary>
    private IEnumerator DelayShowingAd(DaltaRa.Ads.AdTypes adType)
    {
        var waitTime = new WaitForSeconds(0.5f);
        yield return waitTime;

        if(this.IsAdReady(adType))
        {
            string adID;

            if(adType == DaltaRa.Ads.AdTypes.Rewards)
            {
                adID = RewardsIdentifier;
            }
            else if(adType == DaltaRa.Ads.AdTypes.Views)
            {
                adID = ViewsIdentifier;
            }
            else if(adType == DaltaRa.Ads.AdTypes.Interstitial)
            {
                adID = FlexIdentifier;
            }
            else
            {
                adID = string.Empty;
            }

            if(string.IsNullOrEmpty(adID) == false)
            {
                this.nativeAdContainer.BroadcastMessage(
                    "ShowAd",
                    adID,
                    SendMessageOptions.RequireReceiver
                );
            }
            else
            {
                DebugUtils.LogError("MediaBrix: Tried to show an ad that wasn't available " + adType);
            }
        }
        else
        {
            DebugUtils.LogError("MediaBrix: Tried to show an ad that wasn't available " + adType);
        }

        yield break;
    }

	#endregion IAdsProvider Functions

	#region Properties

	/// <summary>
	/// Returns the AdId of the first target in list order whose SupportedTypes include Views, or an
	/// empty string when none does; the other two identifier properties work the same way.
	/// </summary>
	public override string ViewsIdentifier
	{
		get
		{ 
			MediaBrixAdTarget matchingTarget;

			matchingTarget = this.adTargets.Find
			(
				delegate(MediaBrixAdTarget match) 
				{
					return match.SupportedTypes.HasAdType(DaltaRa.Ads.AdTypes.Views);
				}
			);

			if (matchingTarget != null)
			{
				return matchingTarget.AdId;
			}
			else
			{
			    return string.Empty;
			}
		}
	} 
	
 	public override string FlexIdentifier
	{
		get
		{ 
			MediaBrixAdTarget matchingTarget;

			matchingTarget = this.adTargets.Find
			(
				delegate(MediaBrixAdTarget match) 
				{
					return match.SupportedTypes.HasAdType(DaltaRa.Ads.AdTypes.Interstitial);
				}
			);

			if (matchingTarget != null)
			{
				return matchingTarget.AdId;
			}
			else
			{
			    return string.Empty;
			}		
		}
	}	
	
 	public override string RewardsIdentifier
	{
		get
		{ 
			MediaBrixAdTarget matchingTarget;

			matchingTarget = this.adTargets.Find
			(
				delegate(MediaBrixAdTarget match) 
				{
					return match.SupportedTypes.HasAdType(DaltaRa.Ads.AdTypes.Rewards);
				}
			);

			if (matchingTarget != null)
			{
				return matchingTarget.AdId;
			}
			else
			{
			    return String.Empty;
			}		
		}
	}

    public override GameObject NativeAdInterface
    {
        get
        {
            return this.nativeAdContainer;
        }
    }

	#endregion Properties

    #region Explicit Interface Functions

    /// <summary>
    /// These explicit members forward to the MediaBrixManager implementations.
    /// </summary>
    bool IAdsProvider.IsAdReady(DaltaRa.Ads.AdTypes adType)
    {
        return this.IsAdReady(adType);
    }

    #endregion Explicit Interface Functions

    #region Explicit Interface Properties

    /// <summary>
    /// True only after the native side calls OnStarted, which is what AdServiceBehaviour polls for.
    /// </summary>
    bool IAdsProvider.Initialized
    {
        get { return Initialized; }
    }

    #endregion Explicit Interface Properties

    #region Explicit Interface Events

    /// <summary>
    /// Subscribers to the interface event are attached to the base event raised by OnAdCompleted.
    /// </summary>
    event EventHandler<AdResultArgs> IAdsProvider.AdViewComplete
    {
        add { AdViewComplete += value; }
        remove { AdViewComplete -= value; }
    }

    #endregion Explicit Interface Events
}

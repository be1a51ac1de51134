/*
 * Routes ad requests to ad providers ranked by priority and republishes their results as static
 * events. TryToInitialize builds two priority-sorted lists from AdSettings, one of providers and
 * one of their ad units, keeping only providers whose name matches and whose settings are present.
 * A coroutine then initializes providers in order until one succeeds. A show request walks the ad
 * units in priority order, initializing a provider on demand and polling it, and shows the first
 * ready unit whose type matches; if none matches, a Failed result is raised. The showing
 * provider's completion event is forwarded once through AdViewComplete, and the static isReady
 * flag and Ready event record that some provider has come up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DaltaRa.Ads;
using DaltaRa.Settings;
using DaltaRa.Diagnostics;

public class AdServiceBehaviour : MonoBehaviour
{
    #region Members
    const float Timeout = 10f;
    const float PollDuration = 1f;

    /// <summary>
    /// Static, so readiness is shared by every instance and survives replacing the component; it
    /// only ever changes from false to true.
    /// </summary>
    private static bool isReady = false;

    /// <summary>
    /// Both lists are keyed by priority and read only by position (Values[index]), lowest priority
    /// number first.
    /// </summary>
    SortedList<int, IAdsProvider> availableProviders;
    SortedList<int, AdUnit> availableAdUnits;
    /// <summary>
    /// Kept from the last TryToInitialize(AdSettings) call and passed to every provider Initialize
    /// call; it is null until then.
    /// </summary>
    AdSettings adSettings;

    /// <summary>
    /// Set by Awake; if several components wake, Instance returns the last one.
    /// </summary>
    static AdServiceBehaviour instance;
    #endregion Members

    /// <summary>
    /// Raised with Completed or Failed for requests handled here, and also forwarded from the
    /// provider that showed an ad.
    /// </summary>
    public static event EventHandler<AdResultArgs> AdViewComplete;
    public static event EventHandler<EventArgs> ShowingAd;
    /// <summary>
    /// Raised at most once per run: the first time OnReady sees a ready provider while a handler is
    /// attached.
    /// </summary>
    public static event EventHandler<EventArgs> Ready;

    #region Unity Functions
    /// <summary>
    /// The lists must exist before TryToInitialize clears and fills them, so this has to run first.
    /// </summary>
    public void Awake()
    {
        // Equal priorities are kept, in the order the settings list them.
        Comparer<int> byPriority = Comparer<int>.Create((a, b) => a > b ? 1 : -1);
        this.availableProviders = new SortedList<int, IAdsProvider>(byPriority);
        this.availableAdUnits = new SortedList<int, AdUnit>(byPriority);

        AdServiceBehaviour.instance = this;
    }
    #endregion

    #region Public Functions

    /// <summary>
    /// Rebuilds both lists from the settings and starts initialization. AdColony is used only when
    /// ActiveZone is set, and MediaBrix only when at least one target is listed. Names are matched
    /// ignoring case, and providers with any other name are dropped together with their ad units.
    /// The chosen provider object is also stored on its AdProviderData.
    /// </summary>
    public void TryToInitialize(AdSettings adSettings)
    {
        this.adSettings = adSettings;

        // Clearing first makes a repeat call replace the providers and units instead of appending
        // to them.
        this.availableProviders.Clear();
        this.availableAdUnits.Clear();

        IAdsProvider intf;

        foreach (AdProviderData provider in adSettings.Providers)
        {
            intf = null;

            if (adSettings.ActiveZone != null && string.Equals(provider.Name, "AdColony", StringComparison.CurrentCultureIgnoreCase))
            {
                intf = AdColonyProvider.ProviderInstance;
            }
            else if (adSettings.MediaBrixTargets.Count > 0 && string.Equals(provider.Name, "MediaBrix", StringComparison.CurrentCultureIgnoreCase))
            {
                intf = MediaBrixProvider.Instance();
            }
            else if (string.Equals(provider.Name, "PlayHaven", StringComparison.CurrentCultureIgnoreCase))
            {
                intf = PlayHavenProvider.ProviderInstance;
            }
            
            if (intf != null)
            {
                provider.Provider = intf;
                
                this.availableProviders.Add(provider.Priority, intf);

                foreach (AdUnit adUnit in provider.AdUnits)
                {
                    this.availableAdUnits.Add(adUnit.Priority, adUnit);
                }
            }
        }

        StartCoroutine(TryToInit());
    }

    /// <summary>
    /// Retries initialization with the lists from the last settings call; with no earlier call both
    /// lists are empty and the coroutine ends at once.
    /// </summary>
    public void TryToInitialize()
    {
        StartCoroutine(TryToInit());
    }

    /// <summary>
    /// Unlike TryToInitialize, keeps going after the first success, so every uninitialized provider
    /// gets an Initialize call.
    /// </summary>
    public void InitializeAllProviders()
    {
        StartCoroutine(TryToInit(true));
    }

    /// <summary>
    /// On a device the ad is looked up asynchronously. In the editor while playing, a Completed
    /// result is raised at once with no provider involved; in the editor outside play mode, nothing
    /// happens.
    /// </summary>
    public void RequestWatchAd(DaltaRa.Ads.AdTypes adType)
    {
        if (Application.isEditor == false)
        {
            StartCoroutine(TryToShowAd(adType));
        }
        else if (Application.isPlaying)
        {
            this.FireAdComplete(adType);
        }
    }

    /// <summary>
    /// Same editor behaviour as the AdTypes overload, reporting the group's ContainedTypes.
    /// </summary>
    public void RequestWatchAd(AdGroup group)
    {
		if (Application.isEditor == false)
		{
			StartCoroutine(TryToShowAd(group));
		}
		else if (Application.isPlaying)
		{
			this.FireAdComplete(group.ContainedTypes);
		}
    }

    public void RequestWatchAd(string groupName)
    {
        //Try to find a the specified group
        AdGroup foundGroup = AdSettings.GetAdGroup(groupName);

        //If the group is found, request a watch ad
        if (foundGroup != null)
        {
            this.RequestWatchAd(foundGroup);
        }
        else
        {
            // An unknown group name is reported as Failed with AdTypes.None.
            this.FireAdFailed(DaltaRa.Ads.AdTypes.None);
        }
    }

    #endregion Public Functions

    #region Private Functions

    /// <summary>
    /// Walks ad units from the lowest priority number up. A unit is used when its type is in the
    /// group and its provider has not already failed to initialize here. A ready unit is shown and
    /// the loop stops, and a unit that is not ready is skipped. An uninitialized provider is
    /// initialized and polled; on success index is left unchanged, so the same unit is checked
    /// again on the next pass.
    /// </summary>
    private IEnumerator TryToShowAd(AdGroup group)
    {
        int index = 0;

        // Providers that timed out in this request, so later units of the same provider are passed
        // over without another Initialize and wait.
        List<IAdsProvider> skippedProviders = new List<IAdsProvider>();

        while (index < this.availableAdUnits.Count)
        {
            AdUnit adUnit = this.availableAdUnits.Values[index];

            if (group.ContainedTypes.HasAdType(adUnit.AdType) && skippedProviders.Contains(adUnit.Provider) == false)
            {
                if (adUnit.Provider.Initialized)
                {
                    if (adUnit.Provider.IsAdReady(adUnit.AdType))
                    {
                        //If provider is ready, show ad
                        this.OnShowingAd(adUnit.Provider);

                        adUnit.Provider.ShowAd(adUnit.AdType, null, string.Empty);
                        // Breaking leaves index below Count, which is how the check after the loop
                        // tells a shown ad from a failure.
                        break;
                    }
                    else
                    {
                        index++;
                    }
                        
                }
                else
                {
                    adUnit.Provider.Initialize(this.adSettings);

                    yield return StartCoroutine(CheckInitialization(adUnit.Provider));

                    if (adUnit.Provider.Initialized == false)
                    {
                        index++;
                        skippedProviders.Add(adUnit.Provider);
                    }
                }
            }
            else
            {
                index++;
            }
        }
        
		if (index >= this.availableAdUnits.Count)
		{
	        this.FireAdFailed(group.ContainedTypes);
		}
        yield break;
    }

    /// <summary>
    /// Same walk as the group overload, but a unit matches when its own AdType HasAdType the
    /// requested type, and a failure reports the requested type.
    /// </summary>
    IEnumerator TryToShowAd(DaltaRa.Ads.AdTypes adType)
    {
        int index = 0;

        List<IAdsProvider> skippedProviders = new List<IAdsProvider>();

        while (index < this.availableAdUnits.Count)
        {
            AdUnit adUnit = this.availableAdUnits.Values[index];

            if (adUnit.AdType.HasAdType(adType) && skippedProviders.Contains(adUnit.Provider) == false)
            {
                if (adUnit.Provider.Initialized)
                {
                    if (adUnit.Provider.IsAdReady(adUnit.AdType))
                    {
                        //If provider is ready, show ad
                        this.OnShowingAd(adUnit.Provider);

                        adUnit.Provider.ShowAd(adUnit.AdType, null, string.Empty);
                        break;
                    }
                    else
                    {
                        index++;
                    }
                }
                else
                {
                    adUnit.Provider.Initialize(this.adSettings);

                    yield return StartCoroutine(CheckInitialization(adUnit.Provider));

                    if (adUnit.Provider.Initialized == false)
                    {
                        index++;
                        skippedProviders.Add(adUnit.Provider);
                    }
                }
            }
            else
            {
                index++;
            }
        }

		if (index >= this.availableAdUnits.Count)
		{
	        this.FireAdFailed(adType);
		}
        yield break;
    }

    /// <summary>
    /// Initializes providers in priority order. An already initialized provider marks the service
    /// ready and the walk moves on; an uninitialized one is initialized and polled. On success the
    /// walk stops there unless initAllProviders is set, and on failure it moves to the next
    /// provider. For example, with providers A then B where A times out, A costs about 11 seconds
    /// of polling before B is tried.
    /// </summary>
    IEnumerator TryToInit(bool initAllProviders = false)
    {
        int index = 0;

        while (index < this.availableProviders.Count)
        {
            IAdsProvider provider = this.availableProviders.Values[index];

            if (provider.Initialized)
            {
                this.OnReady(true);
                index++;
            }
            else
            {
                provider.Initialize(this.adSettings);

                yield return StartCoroutine(CheckInitialization(provider));

                if (provider.Initialized == false || initAllProviders)
                {
                    index++;
                }
                else
                {
                    this.OnReady(true);
                    break;
                }

                // Reached after a failure or in initAllProviders mode; reports ready if this
                // provider came up, and never lowers an earlier ready state.
                this.OnReady(isReady || provider.Initialized);
            }
        }

        yield break;
    }

    /// <summary>
    /// Polls the provider once a second and returns after the first poll that sees it initialized,
    /// or at the timeout. Nothing is returned, so callers read Initialized themselves afterwards.
    /// </summary>
    IEnumerator CheckInitialization(IAdsProvider provider)
    {
        float totalTime = Timeout;

        // Determine the initialization status
        var waitYield = new WaitForSeconds(PollDuration);

        // totalTime runs 10, 9, ... 0, giving up to 11 one-second waits; a success sets it to 0,
        // and the decrement below makes it -1, which ends the loop.
        while (totalTime >= 0f)
        {
            yield return waitYield;

            if (provider.Initialized)
            {
                // Ready break out of loop
                totalTime = 0;
            }

            totalTime -= PollDuration;
        }
    }

    /// <summary>
    /// ShowingAd is raised before the caller calls ShowAd, and the subscription lets the provider's
    /// result be forwarded.
    /// </summary>
    private void OnShowingAd(IAdsProvider provider)
    {
        this.FireAdShowing();

        provider.AdViewComplete += this.provider_AdViewComplete;
    }

    /// <summary>
    /// Forwards the provider's result with this component as sender, then unsubscribes, so each
    /// showing is forwarded once. The sender must be the provider for the unsubscribe to reach it.
    /// </summary>
    private void provider_AdViewComplete(object sender, AdResultArgs e)
    {
        IAdsProvider provider = sender as IAdsProvider;

        if (AdViewComplete != null)
        {
            AdViewComplete(this, e);
        }

        provider.AdViewComplete -= this.provider_AdViewComplete;
    }

    private void FireAdShowing()
    {
        if (ShowingAd != null)
        {
            ShowingAd(this, EventArgs.Empty);
        }
    }

    private void FireAdFailed(DaltaRa.Ads.AdTypes adTypes)
    {
        if (AdViewComplete != null)
        {
            AdViewComplete(this, new AdResultArgs(adTypes, ResultType.Failed));
        }
    }

    private void FireAdComplete(DaltaRa.Ads.AdTypes adTypes)
    {
        if (AdViewComplete != null)
        {
            AdViewComplete(this, new AdResultArgs(adTypes, ResultType.Completed));
        }
    }

    /// <summary>
    /// Raises Ready only on the first change from false to true while a handler is attached;
    /// without a handler the flag still becomes true and the event is never raised later.
    /// </summary>
    private void OnReady(bool ready)
    {
        if (!isReady && ready && Ready != null)
        {
            isReady = true;
            Ready(this, EventArgs.Empty);
        }
        else
        {
            isReady = isReady || ready;
        }
    }

    #endregion Private Functions

    #region Properties

    /// <SUMMARY>
    /// Returns the current instance of the AdService.
    /// </SUMMARY>
    public static AdServiceBehaviour Instance {
        get {
            return AdServiceBehaviour.instance;
        }
    }

    public static bool IsReady
    {
        get
        {
            return AdServiceBehaviour.isReady;
        }
    }

    #endregion Properties
}

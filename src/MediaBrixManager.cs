/*
 * Tracks MediaBrix ad state for each ad type (Views, Rewards, and Interstitial under the Flex
 * identifier) with loading, loaded and unavailable flags. LoadAdUnit sends a load request to the
 * native interface object. Callback methods that receive a target identifier (OnStarted,
 * OnAdReady, OnAdRewardConfirmation, OnAdClosed, OnAdUnavailable) update the flags. OnAdClosed
 * turns a close into an AdViewComplete result, counting Views and Rewards as complete only after a
 * reward confirmation. Subclasses supply the identifiers and the native object.
 */
using System;
using UnityEngine;
using DaltaRa.Ads;
using DaltaRa.Ads.MediaBrix;
using DaltaRa.Settings;
using DaltaRa.Unity;
using DaltaRa.Diagnostics;

 
public abstract class MediaBrixManager : MonoBehaviour
{
    #region Public Members
 
    public event EventHandler<AdResultArgs> AdViewComplete;

    #endregion Public Members

    #region Private Members
    private bool serviceAvailable = false;
	
	/// <summary>
	/// Set by a reward confirmation and cleared when a Views or Rewards ad closes, so it covers one
	/// showing.
	/// </summary>
	private bool rewardAcquired;
	
	// Determining if ad is loaded/ready or has failed
	private bool flexAdLoading = false;
	private bool flexAdLoaded = false;
    private bool flexUnavailable = false;
    private bool viewsAdLoading = false;
    private bool viewsAdLoaded = false;
	private bool viewsUnavailable = false;
	private bool rewardsAdLoading = false;
	private bool rewardsAdLoaded = false;
	private bool rewardsUnavailable = false;

    private int rewardCount = 0;
    #endregion Private Members


	public abstract string ViewsIdentifier { get; }
    public abstract string FlexIdentifier { get; }
    public abstract string RewardsIdentifier { get; }
    public abstract GameObject NativeAdInterface { get; }

    /// <summary>
    /// Sends LoadAPI only when the type is neither loading nor loaded, then marks it loading, so
    /// repeated calls send one request. The loading flag stays set until a ready, unavailable or
    /// started callback clears it. Unknown types send nothing.
    /// </summary>
    protected virtual void LoadAdUnit(DaltaRa.Ads.AdTypes adType, MBVars vars = null)
    {
        string adIdentifier;
		bool loadAd;

        switch(adType)
        {
			case DaltaRa.Ads.AdTypes.Views:
				adIdentifier = this.ViewsIdentifier;
				loadAd = !viewsAdLoading && !viewsAdLoaded;
				// Same as setting the flag to true when a load is sent.
				viewsAdLoading = loadAd ? loadAd : viewsAdLoading;
			break;

            case DaltaRa.Ads.AdTypes.Rewards:
                adIdentifier = this.RewardsIdentifier;
				loadAd = !rewardsAdLoading && !rewardsAdLoaded;
				rewardsAdLoading = loadAd ? loadAd : rewardsAdLoading;
			break;

            case DaltaRa.Ads.AdTypes.Interstitial:
                adIdentifier = this.FlexIdentifier;
				loadAd = !flexAdLoading && !flexAdLoaded;
				flexAdLoading = loadAd ? loadAd : flexAdLoading;
			break;

            default:
                adIdentifier = string.Empty;
			    loadAd = false;
            break;
        }

        if(loadAd)
        {
			this.NativeAdInterface.BroadcastMessage(
				"LoadAPI",
				new DaltaRa.Unity.Tuple<string, MBVars>(adIdentifier, vars),
				SendMessageOptions.RequireReceiver
			);
		}
    }

    /// <summary>
    /// Ready means loaded and not reported unavailable since; IsAdLoaded below ignores the
    /// unavailable flag. Other types give false.
    /// </summary>
    public bool IsAdReady(DaltaRa.Ads.AdTypes adType)
    {
		bool result = false;
		
        switch(adType)
        {
			case DaltaRa.Ads.AdTypes.Views:
            	result = this.viewsAdLoaded && !this.viewsUnavailable;
			break;

            case DaltaRa.Ads.AdTypes.Rewards:
				result = this.rewardsAdLoaded && !this.rewardsUnavailable;
			break;

            case DaltaRa.Ads.AdTypes.Interstitial:
				result = this.flexAdLoaded && !this.flexUnavailable;
			break;
        }
		
		return result;
    }
	
	public bool IsAdLoaded(DaltaRa.Ads.AdTypes adType)
    {
		bool result = false;
		
        switch(adType)
        {
			case DaltaRa.Ads.AdTypes.Views:
				result = this.viewsAdLoaded;
			break;

            case DaltaRa.Ads.AdTypes.Rewards:
				result = this.rewardsAdLoaded;
			break;

            case DaltaRa.Ads.AdTypes.Interstitial:
				result = this.flexAdLoaded;
			break;
        }
		
		return result;
    }

    protected void OnAdCompleted(DaltaRa.Ads.AdTypes adType, bool success)
    {
        if(AdViewComplete != null)
		{			
			ResultType result = success ? ResultType.Completed : ResultType.Failed;
			AdViewComplete(this, new AdResultArgs(adType, result));
		}
    }
	

	#region Public Functions

    /// <summary>
    /// Clears only the loading flags, so loads in flight can be requested again; the loaded flags
    /// are kept.
    /// </summary>
    public virtual void OnStarted(string status)
    {
		serviceAvailable = true;
		flexAdLoading = false;
		rewardsAdLoading = false;
		viewsAdLoading = false;
		
        print("OnStarted:" + status);
    }
	
	/// <summary>
	/// Identifiers are compared in the order Views, Flex, Rewards, and the first match wins, so a
	/// target shared by two types only updates the first. Unknown targets change nothing but are
	/// still logged.
	/// </summary>
	public virtual void OnAdReady(string target)
	{
		if (String.IsNullOrEmpty(target))
		{
		    return;
		}
		
		if (target.Equals(ViewsIdentifier))
		{
		    viewsAdLoading = false;
		    viewsAdLoaded = true;
			viewsUnavailable = false;
		}
		else if (target.Equals(FlexIdentifier))
		{
		    flexAdLoading = false;
		    flexAdLoaded = true;
			flexUnavailable = false;
		}
		else if (target.Equals(RewardsIdentifier))
		{
		    rewardsAdLoading = false;
		    rewardsAdLoaded = true;
			rewardsUnavailable = false;
		}

		print("OnAdReady: " + target);
	}
	
	public virtual void OnAdRewardConfirmation(string target)
    {
	    rewardAcquired = true;
		rewardCount++;

	    print("OnAdRewardConfirmation: " + rewardCount);
    }
	
	/// <summary>
	/// Closing clears the loaded flag, so the next LoadAdUnit sends a new request. Interstitial
	/// closes always report Completed. Views and Rewards report Completed only if a reward was
	/// confirmed first; a close without OnAdRewardConfirmation gives Failed.
	/// </summary>
	public virtual void OnAdClosed(string target)
	{
	    if (target.Equals(ViewsIdentifier))
		{
		    viewsAdLoading = false;
		    viewsAdLoaded = false;
			
			this.OnAdCompleted(DaltaRa.Ads.AdTypes.Views, rewardAcquired);
			
			if(rewardAcquired)
			{
				rewardAcquired = false;
			}
		}
	    else if (target.Equals(FlexIdentifier))
		{
		    flexAdLoading = false;
		    flexAdLoaded = false;
			this.OnAdCompleted(DaltaRa.Ads.AdTypes.Interstitial, true);
		}
	    else if (target.Equals(RewardsIdentifier))
		{
		    rewardsAdLoading = false;
		    rewardsAdLoaded = false;
			
			this.OnAdCompleted(DaltaRa.Ads.AdTypes.Rewards, rewardAcquired);
			
			if(rewardAcquired)
			{
				rewardAcquired = false;
			}
		}

		print("OnAdClosed: " + target);
	}
	
	/// <summary>
	/// Marks the type unavailable but leaves its loaded flag, so IsAdReady is false until a later
	/// OnAdReady clears the mark.
	/// </summary>
	public virtual void OnAdUnavailable(string target)
	{
		if (String.IsNullOrEmpty(target))
		{
		    return;
		}
		
		if (target.Equals(ViewsIdentifier))
		{
		    viewsAdLoading = false;
		    viewsUnavailable = true;
		}
		else if (target.Equals(FlexIdentifier))
		{
		    flexAdLoading = false;
		    flexUnavailable = true;
		}
		else if (target.Equals(RewardsIdentifier))
		{
		    rewardsAdLoading = false;
		    rewardsUnavailable = true;
		}

		print("OnAdUnavailable: " + target);
	}

    #endregion Public Functions

    #region Properties
	/// <summary>
	/// True after the first OnStarted and never reset.
	/// </summary>
	public bool Initialized
	{
		get { return this.serviceAvailable; }
	}        

    #endregion Properties
}

/*
 * Keeps one slot per ad network, fills the slots when booted on a device, and on request shows an
 * ad from the first network that reports one ready. The pending request's reward type, amount and
 * ad type live in static fields, and adWatchInited marks that a view is under way, because
 * networks report back later through their AdViewComplete event. HandleAdViewComplete then pays
 * skips or levels, logs the outcome, restores audio or removes the scrim, and forwards the result
 * to AdRewardManagerOnAdDone subscribers. In the editor no network is used and rewards are paid at
 * once.
 */
using UnityEngine;
using System.Collections.Generic;
using Ads;
using System;

public class AdRewardManager
{
	/// <summary>
	/// Indexed by PROVIDER_MEDIABRIX and PROVIDER_AD_COLONY; a slot stays null until initAdProvider
	/// fills it on a device.
	/// </summary>
	private static IAdProvider[] adProviders;
	private const int NUM_AD_PROVIDERS = 2;
	
	public const int PROVIDER_NONE = -1;
	private const int PROVIDER_MEDIABRIX = 0;
	private const int PROVIDER_AD_COLONY = 1;
	
	/// <summary>
	/// Index into adProviders of the network showing the current ad, or PROVIDER_NONE; it is also
	/// passed to the failure statistics.
	/// </summary>
	public static int currentProvider = PROVIDER_NONE;
	public static AdRewardTypes currentRewardType;
	public static int currentRewardAmount = -1;
	//refer to type of ad (rewards, views, interstitial)
	public static AdTypes currentAdType;	
	
	public static event EventHandler<AdViewResult> AdRewardManagerOnAdDone;
	/// <summary>
	/// Set when an ad is started and cleared when its completion event is handled; while set, new
	/// requests are refused, and completion events are only acted on while it is set.
	/// </summary>
	public static bool adWatchInited;
	
	/// <summary>
	/// Saved before a non-reward ad mutes all audio, and put back when that ad completes.
	/// </summary>
	public static AudioState AudioStateBeforeAdWatched;

	/// <summary>
	/// Level amounts are paid in units of 3 per unlock call (see rewardWithLevels), and the
	/// reward-ad amounts are also how the logging tells a reward ad apart.
	/// </summary>
	public static int REWARD_AMOUNT_LEVELS_VIEWS = 3;
	public static int REWARD_AMOUNT_SKIPS_VIEWS = 1;
	public static int REWARD_AMOUNT_LEVELS_MBRIX_REWARDS = 9;
	public static int REWARD_AMOUNT_SKIPS_MBRIX_REWARDS = 2;
	public static int REWARD_AMOUNT_LEVELS_INTERSTITIAL = 3;
	public static int REWARD_AMOUNT_SKIPS_INTERSTITIAL = 1;

	/// <summary>
	/// First non-empty level returned by a level unlock; later unlocks do not replace it until
	/// resetFirstLevelUnlockedToPlay clears it.
	/// </summary>
	private static string unlockedLevelToPlay = string.Empty;

	#region boot up
	static AdRewardManager()
	{
		debugAds("Ad reward manager turning on");
		
		currentProvider = PROVIDER_NONE;
		adWatchInited = false;
		adProviders = new IAdProvider[NUM_AD_PROVIDERS];
		
		
		
	}
	
	/// <summary>
	/// Returns null for indices outside the array, which includes PROVIDER_NONE (-1).
	/// </summary>
	private static IAdProvider getProviderByIndex(int index)
	{
		if (index < 0 || index >= adProviders.Length)
		{
			return null;
		}
		return adProviders[index];
	}
	
	public static void resetFirstLevelUnlockedToPlay()
	{
		unlockedLevelToPlay = string.Empty;
	}
	
	public static string getFirstLevelUnlockedToPlay()
	{
		return unlockedLevelToPlay;
	}
	
	public static void bootUpNoProviders()
	{
	}	
	
	public static void bootUpAllAdProviders()
	{
		

		initAdProvider(AdProviders.MediaBrix, 	AdLoadFlags.AD_LOAD_ALL);
		initAdProvider(AdProviders.AdColony, 	AdLoadFlags.AD_LOAD_ALL);
	}
	
	//for now will just call private call with flags of the level unlocked with the ad and the skips
	public static void bootUpAdProvider( AdProviders provider, int bootupFlags)
	{
		initAdProvider(provider, bootupFlags);
	}

	private static void initAdProvider( AdProviders provider, int adLoadFlags )
	{
		// Networks are only created in a built player; in the editor every slot stays null.
		if (Application.isPlaying && ! Application.isEditor)
		{
			debugAds("Booting up provider : " + provider + " with flags " + adLoadFlags);
			
			int indexProvider = getIndexForProvider(provider);
			IAdProvider i = getInterfaceByProvider(provider);
			// A second boot of the same network only changes its load flags, so Initialize runs
			// once and HandleAdViewComplete is never subscribed twice.
			if (adProviders[indexProvider] == null)
			{
				adProviders[indexProvider] = i;
				if (adProviders[indexProvider] != null)
				{
					adProviders[indexProvider].Initialize();
					adProviders[indexProvider].SetAdsTypesToLoad(adLoadFlags);
					adProviders[indexProvider].AdViewComplete += HandleAdViewComplete;
				}
			}
			else
			{
				Debug.Log("Already had provider : " + provider + " inited. updating load flags to " + adLoadFlags);
				adProviders[indexProvider].SetAdsTypesToLoad(adLoadFlags);
			}
		}
	}
	
	static IAdProvider getInterfaceByProvider(AdProviders provider)
	{
		IAdProvider i = null;
		switch (provider)
		{
			case AdProviders.AdColony:
				i = AdColonyProvider.ProviderInstance;
				break;
			case AdProviders.MediaBrix:
				i = CZMediaBrixManager.getInstance();
				break;
			default:
				break;
		}
		return i;
	}
	
	public static int getIndexForProvider(AdProviders provider)
	{
		int index;
		
		switch (provider)
		{
			case AdProviders.AdColony:
				index = PROVIDER_AD_COLONY;
				break;
			case AdProviders.MediaBrix:
				index = PROVIDER_MEDIABRIX;
				break;
			default:
				index = PROVIDER_NONE;
				break;
		}
		return index;
	}
	#endregion	
	
	
	#region request for watch
	public static bool isAnyAdAvailable(AdTypes adType)
	{
		bool available = false;
		// In the editor, reward ads are reported unavailable and every other type available,
		// without asking any network.
		if (Application.isPlaying && Application.isEditor)
		{
			if (adType == AdTypes.Rewards)
			{
				available = false; 	//in editor, always turn off MBrix rewards if you want to test in-editor
			}
			else
			{
				available = true; //in editor, always pretend we have it... but only if we're NOT testing a reward ad
			}
		}
		else
		{					
			available = getAvailableAdProvider(adType) != PROVIDER_NONE;
		}
		return available;
	}
	
	
	/// <summary>
	/// Returns true when an ad was started or, in the editor, paid out at once; false when no
	/// network has a ready ad or another ad is still pending.
	/// </summary>
	public static bool requestWatchAd (AdTypes adType, AdRewardTypes rewardType)
	{
		int rewardAmount = calculateRewardAmount(adType, rewardType);
		
		// AdColony VCubed: there is mess with return values / events / etc
        // here not to mix with it, just created special function that returns boolean
		bool rv = false;

		// Editor path: sets the pending fields that onSuccessfulAdWatchComplete reads, then pays
		// and fires the done event immediately with no provider involved.
		if (Application.isPlaying && Application.isEditor)
		{
			currentRewardType = rewardType;
			currentRewardAmount = rewardAmount;
			currentAdType = adType;
			
			rv = true;	
			AdViewResult result = onSuccessfulAdWatchComplete(null, adType, rewardType);
			if (AdRewardManagerOnAdDone != null)
				AdRewardManagerOnAdDone(null,result);
		}
		else
		{
			debugAds("AdRewardManager:requestWatchAd");
			
			currentProvider = getAvailableAdProvider(adType);
			
			debugAds(currentProvider + " has an ad to available");
			
			// Checking adWatchInited here keeps only one ad pending; a second request while one
			// runs returns false.
			if (currentProvider != PROVIDER_NONE && ! adWatchInited)
			{
				
				// Non-reward ads save and mute the audio; reward ads leave audio alone and show
				// the black scrim instead. HandleAdViewComplete undoes each of these for the same
				// branch.
				if (adType != AdTypes.Rewards)
				{
					AudioStateBeforeAdWatched = MusicController.Instance.GetAudioState();
					MusicController.Instance.SetAudioState( AudioState.MUTE_ALL, false );	
				}
										
				if (adType == AdTypes.Rewards)
				{
					showBlackScrimDialog();
				}
				
				if (adType==AdTypes.Rewards && StatLogger.getInstance() != null)
				{
					StatLogger.getInstance().logSamsungImpressionRewardsAd();
				}
				
				// Stored before ShowAd because the completion handler takes the reward type and
				// amount from these fields, not from the event.
				currentRewardType = rewardType;
				currentRewardAmount = rewardAmount;
				currentAdType = adType;
				
				adWatchInited = true;
				rv = true;
				
				debugAds("Calling show ad of type " + adType + " on this provider: " + currentProvider);
				IAdProvider provider = getProviderByIndex(currentProvider);
				if (provider != null)
				{
					provider.ShowAd(adType, rewardType, rewardAmount);
				}
			}
			else
			{
				debugAds("Could not find an active provider to show an ad");
			}	
			
		}
		
		return rv;
	}

	#endregion
	
	#region ad complete / pay ad reward
	
	/// <summary>
	/// On a full view, e is replaced by the reward result built by onSuccessfulAdWatchComplete;
	/// otherwise the provider's e is forwarded unchanged, and its failedToShow flag tells a failed
	/// show from an early exit for the statistics.
	/// </summary>
	private static void HandleAdViewComplete(object sender, AdViewResult e)
	{
		if (adWatchInited)
		{	
			debugAds("Received ad watch complete while expecting it");
			debugAds("Result : " + e.result);
			
			if (e.result)
			{
				debugAds("Confirmed good watch of ad");
				debugAds("Rewarding with : " + currentRewardType);	
                e=onSuccessfulAdWatchComplete(sender, e.adType, currentRewardType);
			}
			else
			{
				if (e.failedToShow)
				{
					debugAds("Bad watch of ad, failed to show, no reward");
					StatLogger.getInstance().logAdFailedToShow(currentProvider, currentAdType);
				}
				else
				{
					debugAds("Bad watch of ad, left early, no reward");
					StatLogger.getInstance().logAdUserLeftEarly(currentProvider, currentAdType, currentRewardType);	
				}
			}
			
			// Cleared before the callbacks run, so a subscriber to AdRewardManagerOnAdDone can
			// request the next ad.
			adWatchInited = false;			
			
			// Audio is restored according to currentAdType and the scrim hidden according to the
			// event's adType, matching how requestWatchAd chose them.
			if (currentAdType != AdTypes.Rewards)
			{
				MusicController.Instance.SetAudioState( AudioStateBeforeAdWatched, false );
			}
			
			if (e.adType == AdTypes.Rewards)
			{
				hideBlackScrimDialog();				
			}
			
			if (e.adType == AdTypes.Rewards)
			{
				NueTracker.checkNueEvent(NueEvent.REWARD_AD_RESPONDED_TO, e.result.ToString());
			}

			debugAds("HandleAdViewComplete() - about to call AdRewardManagerOnAdDone");			
			if (AdRewardManagerOnAdDone != null)
			{
				AdRewardManagerOnAdDone (sender, e);
			}
			else
			{
				debugAds("didn't have a call back");
			}
		}	
		else
		{
			debugAdsError("Received an ad watch complete but was not expecting it");
		}
	}
	
	/// <summary>
	/// Pays the amount held in currentRewardAmount, not one from the provider. Any sender that is
	/// not an AdColony instance, including the editor's null, counts as a non-AdColony ad for
	/// logging.
	/// </summary>
	private static AdViewResult onSuccessfulAdWatchComplete(object sender, AdTypes type, AdRewardTypes rewardType)
	{
		//after we have our reward, then we figure out which reward to give the user
        AdViewResult result = null;
        bool wasAnAdColonyAd=true;
        if (sender as AdColony==null)
            wasAnAdColonyAd=false;
        debugAds("onSuccessfulAdWatchComplete, was it an AdColony Ad?:"+wasAnAdColonyAd);
        if (rewardType == AdRewardTypes.Skips) 
        {    
		    rewardWithSkip(currentRewardAmount,wasAnAdColonyAd);
		

            result =  new SkipRewardAdView(currentRewardAmount,type,true,false);
	    }
        else if (rewardType == AdRewardTypes.Levels)
        { 
		    List<string> listLevelsUnlocked = rewardWithLevels(currentRewardAmount,wasAnAdColonyAd);

            result = new LevelRewardAdView(listLevelsUnlocked,type,true,false);
        }
        else
        {
            debugAdsError("onSuccessfulAdWatchComplete : Can not process rewardType : " + rewardType);
        }
        return result;
	}
	

	private static void rewardWithSkip(int iSkipsToReward,bool bWasAnAdColonyAd)
	{
		debugAds("rewarding with skips: " + iSkipsToReward);
		// One award call per skip: the views amount 1 makes one call, the reward-ad amount 2 makes
		// two.
		for (int i = 0; i < iSkipsToReward; i++)
		{
			PlayerDataManager.awardSkipsForAdWatch();
		}
		
		//log the event
		bool isMBrixRewardAd = (iSkipsToReward == REWARD_AMOUNT_SKIPS_MBRIX_REWARDS);
		// A reward ad is recognised only by its amount: 2 skips matches
		// REWARD_AMOUNT_SKIPS_MBRIX_REWARDS, while the 1 skip of views and interstitials does not.
		logAdWatchedForSkips(bWasAnAdColonyAd, isMBrixRewardAd);
	}
	
	//listLevelsUnlocked needed for Newb Unlocks
	private static List<string> rewardWithLevels(int iLevelsToReward, bool bWasAnAdColonyAd)
	{
		List<string> listLevelsUnlocked = new List<string>(10);
		// Each award call is worth 3 levels: an amount of 3 makes one call and 6 would make two;
		// an amount that is not a multiple of 3 makes no call, though the watch is still logged
		// below.
		if (iLevelsToReward % PlayerDataManager.NUM_LEVELS_UNLOCKED_BY_AD_WATCH == 0)
		{
			int levelUnlockCount = iLevelsToReward / PlayerDataManager.NUM_LEVELS_UNLOCKED_BY_AD_WATCH;

			for (int i = 0; i < levelUnlockCount; i++)
			{
				string levelToPlayAfterReward = PlayerDataManager.awardOwnershipOfLevelsForAdWatch(ref listLevelsUnlocked);
				if (unlockedLevelToPlay == string.Empty && levelToPlayAfterReward != string.Empty)
				{
					unlockedLevelToPlay = levelToPlayAfterReward;
				}
			}
		}
		else
		{
			Debug.LogError("We're trying to reward levels with ads that isn't divisible by NUM_LEVELS");
		}
		
		//log the event
		bool isMBrixRewardAd = (iLevelsToReward == REWARD_AMOUNT_LEVELS_MBRIX_REWARDS);
		logAdWatchedForLevels(bWasAnAdColonyAd, isMBrixRewardAd);
		
		return listLevelsUnlocked;
	}

	/// <summary>
	/// Returns the first index in array order whose network reports a ready ad of this type, so
	/// MediaBrix (0) is preferred over AdColony (1); null slots are skipped.
	/// </summary>
	protected static int getAvailableAdProvider(AdTypes adType)
	{
		int providerAvailable = PROVIDER_NONE;
		debugAds("Determining available provider");
		for (int i = 0; i < adProviders.Length; ++i)
		{
			debugAds("Checking Provider : " + i);
			IAdProvider provider = adProviders[i];
			if (provider != null)
			{
				debugAds("Is Provider : " + i + " ready?");
				if (provider.IsAdReady(adType))
				{
					debugAds("Provider : " + i + " is available");
					providerAvailable = i;
					break;
				}
			}
			else
			{
				debugAdsError("Provider : " + i + " is null!");
			}
		}
		return providerAvailable;
	}
	
	#endregion	


	
	#region helper methods


	private static void debugAds(string message)
	{
	}
	
	private static void debugAdsError(string message)
	{
	}

	
	/// <summary>
	/// Locks the screen to portrait by turning off every autorotation direction;
	/// iOSScreenOrientationHackUndo turns them back on and restores auto rotation.
	/// </summary>
	protected static void iOSScreenOrientationHack()
	{
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.orientation = ScreenOrientation.Portrait;
	}

	public static void iOSScreenOrientationHackUndo()
	{
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = true;
		Screen.orientation = ScreenOrientation.AutoRotation;
	}
	
	protected static void showBlackScrimDialog()
	{
		CZGui.Instance.showDialogByPrefabName(CZGui.DIALOG_PREFABNAME_BLACK_SCRIM_DIALOG, false);
	}
	protected static void hideBlackScrimDialog()
	{
		CZGui.Instance.hideDialogByName(CZGui.DIALOG_PREFABNAME_BLACK_SCRIM_DIALOG);
	}
	
	/// <summary>
	/// Looks up the amount by ad type, then by reward type; for example, Rewards with Skips gives 2
	/// and Views with Levels gives 3. A combination with no case stays 0 and logs an error.
	/// </summary>
	static int calculateRewardAmount(AdTypes adType, AdRewardTypes rewardType)
	{
		int rewardAmount = 0;
		switch(adType)
		{
			case AdTypes.Interstitial:
				switch (rewardType)
				{
					case AdRewardTypes.Levels:
						rewardAmount = REWARD_AMOUNT_LEVELS_INTERSTITIAL;
						break;
					case AdRewardTypes.Skips:
						rewardAmount = REWARD_AMOUNT_SKIPS_INTERSTITIAL;
						break;
				}
				break;
			case AdTypes.Views:
				switch (rewardType)
				{
					case AdRewardTypes.Levels:
						rewardAmount = REWARD_AMOUNT_LEVELS_VIEWS;
						break;
					case AdRewardTypes.Skips:
						rewardAmount = REWARD_AMOUNT_SKIPS_VIEWS;
						break;
				}
				break;
			
			case AdTypes.Rewards:
				switch (rewardType)
				{
					case AdRewardTypes.Levels:
						rewardAmount = REWARD_AMOUNT_LEVELS_MBRIX_REWARDS;
						break;
					case AdRewardTypes.Skips:
						rewardAmount = REWARD_AMOUNT_SKIPS_MBRIX_REWARDS;
						break;
				}
				break;
		}
		
		debugAds("calculating reward amount, type is " + adType.ToString() + " and amount is: " + rewardAmount);
		
		if (rewardAmount <= 0)
		{
			Debug.LogError("calculateRewardAmount : Could not find reward amount for : "+ adType + " "+ rewardType);
		}
		
		return rewardAmount;
	}
	
	static void logAdWatchedForSkips(bool bIsAdColonyAd, bool bIsMBrixRewardAd)
	{
		bool isLocationStore = false;
		// Ads watched while the loaded scene's name contains Store are logged as store watches.
		if (Application.loadedLevelName.Contains("Store"))
		{
			isLocationStore = true;
		}

		// The reward-ad check comes first, so a reward ad is never logged as a store or menu
		// watch.
		if (bIsMBrixRewardAd) //log that it was from a MBrix Reward Event
		{
			StatLogger.getInstance().logMediabrixRewardAccepted(AdRewardTypes.Skips);
		}
		else if (isLocationStore) //log that it was from an ad in the Store
		{
			StatLogger.getInstance().logAdWatchedForSkipsInStore(bIsAdColonyAd);
		}
		else
		{
			StatLogger.getInstance().logAdWatchedForSkipsInSkipsMenu(bIsAdColonyAd);
		}
	}
	
	/// <summary>
	/// Same routing as logAdWatchedForSkips, with the upsell dialog as the fallback location.
	/// </summary>
	static void logAdWatchedForLevels(bool bIsAdColonyAd, bool bIsMBrixRewardAd)
	{
		bool isLocationStore = false;
		if (Application.loadedLevelName.Contains("Store"))
		{
			isLocationStore = true;
		}
		
		if (bIsMBrixRewardAd) //log that it was from a MBrix Reward Event
		{
			StatLogger.getInstance().logMediabrixRewardAccepted(AdRewardTypes.Levels);
		}
		else if (isLocationStore) //log that it was from an ad in the Store
		{
			StatLogger.getInstance().logAdWatchedForLevelsInStore(bIsAdColonyAd);
		}
		else 
		{
			StatLogger.getInstance().logAdWatchedForLevelsInUpsellDialog(bIsAdColonyAd);
		}
	}
	
	#endregion
}

/*
 * Turns level, ad, purchase, sharing and promotion events into colon-separated event names and
 * passes them to the GA.API Design, Quality or Business NewEvent calls. StatLogger builds each
 * name by joining a Stats constant with caller data such as a level name, platform or origin. Some
 * methods send two events per call or call one another. Callers reach the logger through the
 * static getInstance, which finds the component under ColorZenGameEngine.Instance and caches it.
 * The promotion methods first ask the engine's PromotionManager whether that promotion is running,
 * and they send nothing when it is not.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatLogger : MonoBehaviour
{
	protected const string US_CURRENCY_IDENTIFIER = "USD"; //NOTE to support other currencies, this must be unique to each country

	/// <summary>
	/// Filled lazily by getInstance and stays null until the engine and a child StatLogger exist.
	/// </summary>
	protected static StatLogger m_kStaticInstance;

	protected static int AVERAGE_AD_COLONY_REVENUE_IN_CENTS = 1;
	protected static int AVERAGE_MEDIABRIX_REVENUE_IN_CENTS = 7;
	protected static int AVERAGE_MEDIABRIX_REWARD_AD_REVENUE_IN_CENTS = 30;

	private void Awake()
	{
	}

	private void Start()
	{
	}

	private void OnDestroy()
	{
	}

	/// <summary>
	/// A win always sends LEVEL:WON:&lt;name&gt;, and a first win also sends
	/// LEVEL:WON:FIRST_TIME:&lt;name&gt;, both with the time; e.g. level A1 won for the first time
	/// in 42.5 s sends two events carrying 42.5. A loss sends only LEVEL:LOST:&lt;name&gt;.
	/// </summary>
	public void logLevelEnded(string sLevelName, bool bLevelWon, bool bHasLevelBeenWonBefore, float fTimeTheLevelTook)
	{
		if (bLevelWon)
		{
			GA.API.Design.NewEvent(Stats.LEVEL_WON + sLevelName, fTimeTheLevelTook);
			if (bHasLevelBeenWonBefore == false)
			{
				GA.API.Design.NewEvent(Stats.LEVEL_WON_FIRST_TIME + sLevelName, fTimeTheLevelTook);
			}
		}
		else
		{
			GA.API.Design.NewEvent(Stats.LEVEL_LOST + sLevelName, fTimeTheLevelTook);
		}
	}

	public void logLevelStarted(string sLevelName)
	{
		GA.API.Design.NewEvent(Stats.LEVEL_STARTED + sLevelName);
	}

	public void logLevelReplayed(string sLevelName)
	{
		// determine whether level was won or not
		bool bHasLevelBeenWonBefore = PlayerDataManager.DataManager.IsLevelCompleted(sLevelName);

		// The completion flag from PlayerDataManager becomes the event value: 1 if the level was
		// completed before, otherwise 0.
		int iLevelWonValue = 0;
		if (bHasLevelBeenWonBefore == true)
		{
			iLevelWonValue = 1;
		}

		GA.API.Design.NewEvent(Stats.LEVEL_RETRY + sLevelName, iLevelWonValue);
	}

	public void logLevelSkipped(string sLevelName)
	{
		GA.API.Design.NewEvent(Stats.LEVEL_SKIPPED + sLevelName);
	}

	public void logDialogShownChapterMastery()
	{
		GA.API.Quality.NewEvent(Stats.DIALOG_SHOWN_CHAPTERMASTERY);
	}

	/// <summary>
	/// The status is appended after SYNC_SUCCESS:, while a failure always uses the single
	/// SYNC_FAILED name.
	/// </summary>
	public void logDataSyncRequestSuccess(string status)
	{
		GA.API.Quality.NewEvent(Stats.DATA_SYNC_SUCCESS + status);
	}

	public void logDataSyncRequestFailed()
	{
		GA.API.Quality.NewEvent(Stats.DATA_SYNC_FAILED);
	}

	public void logSocialPostSuccess(string platform)
	{
		// No separator is inserted between platform and result, so any colon must come from the
		// platform string; with platform X: the name is POST_RESULT:X:SUCCESS.
		string sEventName = Stats.SOCIAL_POST_RESULT + platform + Stats.RESULT_SUCCESS;
		GA.API.Quality.NewEvent(sEventName);
	}

	public void logSocialPostFail(string platform)
	{
		string sEventName = Stats.SOCIAL_POST_RESULT + platform + Stats.RESULT_FAIL;
		GA.API.Quality.NewEvent(sEventName);
	}

	public void logButtonPressed(string sButtonName)
	{
		// This overload adds no filter segment: Play gives BUTTON_PRESSED:Play, while the filtered
		// overload with NONE gives BUTTON_PRESSED:NONE:Play.
		GA.API.Quality.NewEvent(Stats.BUTTON_PRESSED + sButtonName);
	}

	public void logButtonPressed(string sButtonName, Stats.ButtonStatFilter buttonEventFilter)
	{
		// Enum names are already upper case, so CROSS_PROMO with Play gives
		// BUTTON_PRESSED:CROSS_PROMO:Play.
		string sEventName = Stats.BUTTON_PRESSED + buttonEventFilter.ToString().ToUpper() + ":" + sButtonName;
		GA.API.Quality.NewEvent(sEventName);
	}

	/// <summary>
	/// Used by the four logAdWatchedFor* methods below, which choose this or logMediabrixWatched
	/// from their bool before sending a placement event.
	/// </summary>
	protected void logAdColonyAdWatched()
	{
		GA.API.Quality.NewEvent(Stats.ADS_WATCHEDBYPROVIDER_ADCOLONY);
	}

	protected void logMediabrixWatched()
	{
		GA.API.Quality.NewEvent(Stats.ADS_WATCHEDBYPROVIDER_MEDIABRIX);
	}

	public void logAdAvailable(string sGameObjectName)
	{
		// These three availability methods append the caller's object name to a fixed prefix, so
		// each object gets its own event name.
		GA.API.Quality.NewEvent(Stats.ADS_AVAILABILITY_READYTOSHOWAD + sGameObjectName);
	}

	public void logAdUnavailableOffline(string sGameObjectName)
	{
		GA.API.Quality.NewEvent(Stats.ADS_UNAVAILABILITY_OFFLINE + sGameObjectName);
	}

	public void logAdUnavailableOutOfInventory(string sGameObjectName)
	{
		GA.API.Quality.NewEvent(Stats.ADS_UNAVAILABILITY_OUTOFINVENTORY + sGameObjectName);
	}

	/// <summary>
	/// Interstitial and Rewards map to separate loaded events; any other AdTypes value sends
	/// nothing.
	/// </summary>
	public void logMediabrixAdLoaded(AdTypes adType)
	{
		if (adType == AdTypes.Interstitial)
		{
			GA.API.Quality.NewEvent(Stats.ADS_LOADEDBYPROVIDER_MEDIABRIX);
		}
		else if (adType == AdTypes.Rewards)
		{
			GA.API.Quality.NewEvent(Stats.ADS_REWARDS_LOADEDBYPROVIDER_MEDIABRIX);
		}
	}

	public void logAdColonyAdLoaded()
	{
		GA.API.Quality.NewEvent(Stats.ADS_LOADEDBYPROVIDER_ADCOLONY);
	}

	public void logiCloudAvailable()
	{
		GA.API.Quality.NewEvent(Stats.ICLOUD_DATA_AVAILABLE);
	}
	public void logiCloudUnavailable()
	{
		GA.API.Quality.NewEvent(Stats.ICLOUD_DATA_UNAVAILABLE);
	}

	public void logMediabrixRewardUnavailable()
	{
		GA.API.Quality.NewEvent(Stats.ADS_REWARD_UNAVAILABLE);
	}

	/// <summary>
	/// AdRewardTypes values other than Levels and Skips send nothing here, and the same holds in
	/// the accepted and declined methods.
	/// </summary>
	public void logMediabrixRewardShown(AdRewardTypes type)
	{

		if (type == AdRewardTypes.Levels)
		{
			GA.API.Quality.NewEvent(Stats.ADS_REWARD_SHOWN_FOR_LEVELS);
		}
		else if (type == AdRewardTypes.Skips)
		{
			GA.API.Quality.NewEvent(Stats.ADS_REWARD_SHOWN_FOR_SKIPS);
		}
	}

	public void logMediabrixRewardAccepted(AdRewardTypes type)
	{
		if (type == AdRewardTypes.Levels)
		{
			GA.API.Quality.NewEvent(Stats.ADS_REWARD_ACCEPTED_FOR_LEVELS);
		}
		else if (type == AdRewardTypes.Skips)
		{
			GA.API.Quality.NewEvent(Stats.ADS_REWARD_ACCEPTED_FOR_SKIPS);
		}

		// This runs for any reward type, so accepting sends the accepted event plus
		// ADS:REWARDS:WATCHED, because logBusinessStatForRewardAdWatched receives the same index
		// that it tests against.
		logBusinessStatForRewardAdWatched(AdRewardManager.getIndexForProvider(AdProviders.MediaBrix));
	}

	public void logMediabrixRewardDeclined(AdRewardTypes type)
	{
		if (type == AdRewardTypes.Levels)
		{
			GA.API.Quality.NewEvent(Stats.ADS_REWARD_DECLINED_FOR_LEVELS);
		}
		else if (type == AdRewardTypes.Skips)
		{
			GA.API.Quality.NewEvent(Stats.ADS_REWARD_DECLINED_FOR_SKIPS);
		}
	}

	public void logAdUserLeftEarly(int iProvider, AdTypes eAdType, AdRewardTypes rewardType)
	{
		// Reward ads are counted as a declined reward for the given reward type; every other ad
		// type sends ADS:WATCH_FAILED.
		if (eAdType == AdTypes.Rewards)
		{
			logMediabrixRewardDeclined(rewardType);
		}
		else
		{
			GA.API.Quality.NewEvent(Stats.ADS_WATCH_FAILED);
		}
	}

	public void logAdFailedToShow(int iProvider, AdTypes eAdType)
	{
		// Only the one provider index this class recognises sends an event, e.g. Interstitial
		// gives ADS:FAILED_TO_SHOW:INTERSTITIAL. Any other index goes to the Unity error log
		// instead.
		if (iProvider == AdRewardManager.getIndexForProvider(AdProviders.MediaBrix))
		{
			GA.API.Quality.NewEvent(Stats.ADS_FAILED_TO_SHOW + eAdType.ToString().ToUpper());
		}
		else
		{
			Debug.LogError("StatLogger:logAdFailedToShow() - don't support this provider" + iProvider);
		}
	}

	/// <summary>
	/// Builds ADS:REWARDS:, then AVAILABILITY: or UNAVAILABILITY: and the origin, plus one reason
	/// suffix when the ad is unavailable.
	/// </summary>
	public void logRewardsAdAvailability(bool bIsAvailable, string sOrigin)
	{
		string sEventName = Stats.ADS_REWARDS_EVENT_BASE_PREFIX;
		bool bIsDownloadingAd = CZMediaBrixManager.getInstance().RewardsAdLoading;
		ColorZenMobileGameEngine colorZenEngine = ColorZenGameEngine.Instance as ColorZenMobileGameEngine;
		bool bIsOnline = colorZenEngine.WasConnectedToInternetLastCheck;

		if (bIsAvailable)
		{
			sEventName += Stats.ADS_AVAILABILITY_PREFIX + sOrigin;
		}
		else
		{
			sEventName += Stats.ADS_UNAVAILABILITY_PREFIX + sOrigin;
			// A loading ad takes precedence over being offline, and out-of-inventory is the
			// fallback; e.g. unavailable, not loading and offline with origin Store gives
			// ADS:REWARDS:UNAVAILABILITY:Store:OFFLINE.
			if (bIsDownloadingAd)
			{
				sEventName += Stats.ADS_DOWNLOADING_SUFFIX;
			}
			else if (bIsOnline == false)
			{
				sEventName += Stats.ADS_OFFLINE_SUFFIX;
			}
			else
			{
				sEventName += Stats.ADS_OUTOFINVENTORY_SUFFIX;
			}
		}

		// The composed name is also written to the Unity console before it is sent.
		Debug.Log(sEventName);
		GA.API.Quality.NewEvent(sEventName);
	}

	public void LogCollisionNullRefErrorStat(string objType)
	{
		string sEventName = Stats.COLLISION_NULL_ERR + objType;
		GA.API.Quality.NewEvent(sEventName);
	}

	public void logPurchaseOfLevelPack(string packIdentifier)
	{
		// Business events take a name, the currency code and an integer amount; the pack
		// identifier is appended so that each pack gets its own event name.
		GA.API.Business.NewEvent(Stats.PURCHASED_LEVELPACK_ + packIdentifier, US_CURRENCY_IDENTIFIER, 69);
	}

	public void logPurchaseSkipsSmallPack()
	{
		GA.API.Business.NewEvent(Stats.PURCHASED_SKIPS_SMALLPACK, US_CURRENCY_IDENTIFIER, 69);
	}

	public void logPurchaseSkipsLargePack()
	{
		GA.API.Business.NewEvent(Stats.PURCHASED_SKIPS_LARGEPACK, US_CURRENCY_IDENTIFIER, 279);
	}

	/// <summary>
	/// Each of these four methods sends two events: first the provider's watched event chosen by
	/// the bool, then the placement-specific watched event.
	/// </summary>
	public void logAdWatchedForLevelsInStore(bool bIsAdColonyAd)
	{
		if (bIsAdColonyAd)
		{
			logAdColonyAdWatched();
		}
		else
		{
			logMediabrixWatched();
		}

		GA.API.Quality.NewEvent(Stats.ADS_WATCHED_FORLEVELS_STORE);
	}

	public void logAdWatchedForLevelsInUpsellDialog(bool bIsAdColonyAd)
	{
		if (bIsAdColonyAd)
		{
			logAdColonyAdWatched();
		}
		else
		{
			logMediabrixWatched();
		}

		GA.API.Quality.NewEvent(Stats.ADS_WATCHED_FORLEVELS_UPSELL);
	}

	public void logAdWatchedForSkipsInStore(bool bIsAdColonyAd)
	{
		if (bIsAdColonyAd)
		{
			logAdColonyAdWatched();
		}
		else
		{
			logMediabrixWatched();
		}

		GA.API.Quality.NewEvent(Stats.ADS_WATCHED_FORSKIPS_STORE);
	}

	public void logAdWatchedForSkipsInSkipsMenu(bool bIsAdColonyAd)
	{
		if (bIsAdColonyAd)
		{
			logAdColonyAdWatched();
		}
		else
		{
			logMediabrixWatched();
		}

		GA.API.Quality.NewEvent(Stats.ADS_WATCHED_FORSKIPS_SKIPS_MENU);
	}

	public void logBusinessStatForRewardAdWatched(int iAdProvider)
	{
		// Uses the same provider test as logAdFailedToShow; any other index only produces an error
		// log line.
		if (iAdProvider == AdRewardManager.getIndexForProvider(AdProviders.MediaBrix))
		{
			GA.API.Quality.NewEvent(Stats.ADS_REWARDS_WATCHED);
		}
		else
		{
			Debug.LogError("StatLogger:logBusinessStatForRewardAdWatched(), we do notsupport this ad provider yet:" + iAdProvider);
		}
	}


	/// <summary>
	/// The promotion check happens here once per level load; chapterNumber defaults to -1 for
	/// callers that pass no chapter.
	/// </summary>
	public void notifyLevelLoaded(string levelName, int chapterNumber = -1)
	{
		if (ColorZenGameEngine.Instance.PromotionManager.isPromotionRunning(PromotionId.SAMSUNG_PROMO))
		{
			logLevelEnteredForSamsung(levelName, chapterNumber);
		}
	}

	private void logLevelEnteredForSamsung(string levelName, int chapterNumber)
	{
		// Store and LevelPackUI count as a logo impression and LevelSelectScene is checked by
		// chapter; the matches are exact and case-sensitive, and any other scene name sends
		// nothing.
		if (levelName.Equals("Store") || levelName.Equals("LevelPackUI"))
		{
			logSamsungImpressionLogo();
		}

		if (levelName.Equals("LevelSelectScene"))
		{
			LevelPackIdentifier packId;
			int firstChapterOfPack = -1;
			int lastChapterOfPack = -1;

			List<Promotions.PackDealInfo> affectedPacks = ColorZenGameEngine.Instance.PromotionManager.GetPromotion(PromotionId.SAMSUNG_PROMO).getAffectedPacks();
			// Walks the promotion's affected packs and logs if chapterNumber falls inside a pack's
			// inclusive chapter range; e.g. a pack covering chapters 4 to 6 matches 4, 5 or 6 but
			// not 7.
			foreach (Promotions.PackDealInfo packDealInfo in affectedPacks)
			{
				packId = packDealInfo.PackID;
				LevelPackData levelPackData = LevelPackDataManager.GetLevelPackData(packId);
				firstChapterOfPack = System.Convert.ToInt32(levelPackData.getFirstChapterInPack());
				lastChapterOfPack = System.Convert.ToInt32(levelPackData.getLastChapterInPack());

				if (chapterNumber >= firstChapterOfPack && chapterNumber <= lastChapterOfPack)
				{
					logSamsungImpressionLogo();
					// The break stops overlapping packs from logging the same load twice.
					break;
				}
			}
		}
	}

	/// <summary>
	/// Each promotion method from here through the shape-touch one checks again that the promotion
	/// is running, so calling them outside it does nothing.
	/// </summary>
	public void logSamsungEngagement(string source)
	{
		if (ColorZenGameEngine.Instance.PromotionManager.isPromotionRunning(PromotionId.SAMSUNG_PROMO))
		{
			// The source is appended directly; e.g. a list item named Promo yields the engagement
			// prefix followed by LIST_SCROLL:PROMO.
			string sEventName = Stats.SAMSUNG_PROMO_ENGAGEMENT + source;
			GA.API.Quality.NewEvent(sEventName);
		}
	}

	public void logSamsungImpressionLogo(string source)
	{
		if (ColorZenGameEngine.Instance.PromotionManager.isPromotionRunning(PromotionId.SAMSUNG_PROMO))
		{
			// Puts a colon and the source after the logo constant, whereas the parameterless
			// overload sends the bare constant; e.g. an object named Banner gives the constant
			// followed by :BANNER.
			string sEventName = Stats.SAMSUNG_PROMO_IMPRESSION_LOGO + ":" + source;
			GA.API.Quality.NewEvent(sEventName);
		}
	}

	public void logSamsungImpressionLogo()
	{
		if (ColorZenGameEngine.Instance.PromotionManager.isPromotionRunning(PromotionId.SAMSUNG_PROMO))
		{
			GA.API.Quality.NewEvent(Stats.SAMSUNG_PROMO_IMPRESSION_LOGO);
		}
	}

	public void logSamsungImpressionStartLevel()
	{
		if (ColorZenGameEngine.Instance.PromotionManager.isPromotionRunning(PromotionId.SAMSUNG_PROMO))
		{
			GA.API.Quality.NewEvent(Stats.SAMSUNG_PROMO_IMPRESSION_START_LEVEL);
		}
	}

	public void logSamsungImpressionCompleteLevel()
	{
		if (ColorZenGameEngine.Instance.PromotionManager.isPromotionRunning(PromotionId.SAMSUNG_PROMO))
		{
			GA.API.Quality.NewEvent(Stats.SAMSUNG_PROMO_IMPRESSION_COMPLETE_LEVEL);
		}
	}

	public void logSamsungImpressionRewardsAd()
	{
		if (ColorZenGameEngine.Instance.PromotionManager.isPromotionRunning(PromotionId.SAMSUNG_PROMO))
		{
			GA.API.Quality.NewEvent(Stats.SAMSUNG_PROMO_IMPRESSION_REWARDS_AD);
		}
	}

	public void logSamsungImpressionShapeTouch()
	{
		if (ColorZenGameEngine.Instance.PromotionManager.isPromotionRunning(PromotionId.SAMSUNG_PROMO))
		{
			GA.API.Quality.NewEvent(Stats.SAMSUNG_PROMO_TOUCHED_SHAPE_WITH_SAMSUNG_COLOR);
		}
	}

	public void logNueEvent(NueEvent eventToLog, string optionalMessage = "")
	{
		// The message is compared with string.Empty, so a null message takes the second branch and
		// is passed as the extra argument.
		if (optionalMessage == string.Empty)
		{
			GA.API.Quality.NewEvent(Stats.NUE_EVENT + eventToLog.ToString());
		}
		else
		{
			GA.API.Quality.NewEvent(Stats.NUE_EVENT + eventToLog.ToString(), optionalMessage);
		}
	}


	public void logSuccessfulPhotoShareEvent(string platform, string source, string level)
	{
		// Platform and source are matched independently and case-sensitively, so one call sends
		// zero, one or two events, and only the source events carry the level.
		if (platform == "Facebook")
		{
			GA.API.Quality.NewEvent(Stats.PHOTO_SHARE_FACEBOOK);
		}
		else if (platform == "Twitter")
		{
			GA.API.Quality.NewEvent(Stats.PHOTO_SHARE_TWITTER);
		}

		if (source == "PauseMenu")
		{
			GA.API.Quality.NewEvent(Stats.PHOTO_SHARE_PAUSE_MENU, level);
		}
		else if (source == "PopUp")
		{
			GA.API.Quality.NewEvent(Stats.PHOTO_SHARE_POP_UP, level);
		}
	}

	public void logPhotoSharePromptDisabledEver()
	{
		GA.API.Quality.NewEvent(Stats.PHOTO_SHARE_PROMPT_DISABLED_EVER);
	}

	/////////////////////////////////
	////		STATIC METHODS	/////
	///////////////////////////////
	public static StatLogger getInstance()
	{
		// A lookup runs only when nothing is cached. Unity's overloaded == treats a destroyed
		// component as null, so a destroyed instance triggers a fresh lookup. Without an engine,
		// the cached value is returned, and it may be null.
		if (m_kStaticInstance == null && ColorZenGameEngine.Instance != null)
		{
			// Searches the engine object and its children depth-first, then caches the first
			// StatLogger found.
			m_kStaticInstance = ColorZenGameEngine.Instance.transform.GetComponentInChildren<StatLogger>();
		}

		return m_kStaticInstance;
	}
}

/// <summary>
/// Holds the event-name pieces that StatLogger joins; most prefixes end in a colon so the appended
/// argument follows it directly.
/// </summary>
public class Stats
{
	/// <summary>
	/// Filter names are upper-cased and placed between BUTTON_PRESSED: and the button name by the
	/// filtered logButtonPressed.
	/// </summary>
	public enum ButtonStatFilter
	{
		NONE,
		CROSS_PROMO
	}

	public const string LEVEL_STARTED = "LEVEL:STARTED:";
	public const string LEVEL_WON = "LEVEL:WON:";
	public const string LEVEL_WON_FIRST_TIME = "LEVEL:WON:FIRST_TIME:";
	public const string LEVEL_LOST = "LEVEL:LOST:";
	public const string LEVEL_RETRY = "LEVEL:RETRY:";
	public const string LEVEL_SKIPPED = "LEVEL:SKIPPED:";
	public const string COLLISION_NULL_ERR = "NULL_IN_COLLISION:";
	/// <summary>
	/// LoadTimeTracker.LogStat puts this before its source, so a source such as UNITY_INIT would
	/// give LOAD_TIME:UNITY_INIT.
	/// </summary>
	public const string LOAD_TIME = "LOAD_TIME:";
	public const string UNITY_INIT = "UNITY_INIT";
	public const string LEVEL_PACK_UI_LOAD = "LEVEL_PACK_UI";
	public const string DATA_SYNC_SUCCESS = "SYNC_SUCCESS:";
	public const string DATA_SYNC_FAILED = "SYNC_FAILED";
	public const string BUTTON_PRESSED = "BUTTON_PRESSED:";
	public const string ADS_AVAILABILITY_READYTOSHOWAD = "ADS:AVAILABILITY:READY_TO_SHOW_AD:";
	public const string ADS_UNAVAILABILITY_OFFLINE = "ADS:UNAVAILABILITY:OFFLINE:";
	public const string ADS_UNAVAILABILITY_OUTOFINVENTORY = "ADS:UNAVAILABILITY:OUT_OF_INVENTORY:";
	public const string ADS_WATCHEDBYPROVIDER_ADCOLONY = "ADS:WATCHED_BY_PROVIDER:AD_COLONY";
	public const string ADS_WATCHEDBYPROVIDER_MEDIABRIX = "ADS:WATCHED_BY_PROVIDER:MEDIABRIX";
	public const string ADS_LOADEDBYPROVIDER_ADCOLONY = "ADS:LOADED_BY_PROVIDER:AD_COLONY";
	public const string ADS_LOADEDBYPROVIDER_MEDIABRIX = "ADS:LOADED_BY_PROVIDER:MEDIABRIX";
	public const string ADS_WATCH_FAILED = "ADS:WATCH_FAILED";
	public const string ADS_REWARD_SHOWN_FOR_LEVELS = "ADS:REWARD_SHOWN_FOR_LEVELS";
	public const string ADS_REWARD_SHOWN_FOR_SKIPS = "ADS:REWARD_SHOWN_FOR_SKIPS";
	public const string ADS_REWARD_UNAVAILABLE = "ADS:REWARD_UNAVAILABLE";
	public const string ADS_REWARD_ACCEPTED_FOR_LEVELS = "ADS:REWARD_ACCEPTED_FOR_LEVELS";
	public const string ADS_REWARD_ACCEPTED_FOR_SKIPS = "ADS:REWARD_ACCEPTED_FOR_SKIPS";
	public const string ADS_REWARD_DECLINED_FOR_LEVELS = "ADS:REWARD_DECLINED_FOR_LEVELS";
	public const string ADS_REWARD_DECLINED_FOR_SKIPS = "ADS:REWARD_DECLINED_FOR_SKIPS";
	/// <summary>
	/// The trailing colon separates the result suffix when one of these is passed as the platform
	/// to logSocialPostSuccess or logSocialPostFail.
	/// </summary>
	public const string FACEBOOK_PLATFORM_ID = "FACEBOOK:";
	public const string TWITTER_PLATFORM_ID = "TWITTER:";
	public const string RESULT_SUCCESS = "SUCCESS";
	public const string RESULT_FAIL = "FAIL";
	public const string SOCIAL_POST_RESULT = "POST_RESULT:";
	public const string ICLOUD_DATA_AVAILABLE = "ICLOUD:AVAILABLE";
	public const string ICLOUD_DATA_UNAVAILABLE = "ICLOUD:UNAVAILABLE";
	public const string CHAPTER_MASTERED = "CHAPTER_MASTERED";
	public const string ADS_FAILED_TO_SHOW = "ADS:FAILED_TO_SHOW:";
	public const string ADS_REWARDS_LOADEDBYPROVIDER_MEDIABRIX = "ADS:REWARDS:LOADED_BY_PROVIDER:MEDIABRIX";
	public const string DIALOG_SHOWN_CHAPTERMASTERY = "DIALOG:SHOWN:CHAPTER_MASTERY";
	/// <summary>
	/// logRewardsAdAvailability joins the base, one availability prefix, the origin and, when
	/// unavailable, one of the three suffixes; the suffixes begin with a colon to separate them
	/// from the origin.
	/// </summary>
	public const string ADS_REWARDS_EVENT_BASE_PREFIX = "ADS:REWARDS:";
	public const string ADS_AVAILABILITY_PREFIX = "AVAILABILITY:";
	public const string ADS_UNAVAILABILITY_PREFIX = "UNAVAILABILITY:";
	public const string ADS_OFFLINE_SUFFIX = ":OFFLINE";
	public const string ADS_DOWNLOADING_SUFFIX = ":DOWNLOADING";
	public const string ADS_OUTOFINVENTORY_SUFFIX = ":OUT_OF_INVENTORY";
	public const string SAMSUNG_PROMO_ENGAGEMENT = "SAMSUNG_PROMO:ENGAGEMENT:";
	public const string SAMSUNG_PROMO_IMPRESSION_LOGO = "SAMSUNG_PROMO:IMPRESSION:LOGO";
	public const string SAMSUNG_PROMO_IMPRESSION_START_LEVEL = "SAMSUNG_PROMO:IMPRESSION:START_LEVEL";
	public const string SAMSUNG_PROMO_IMPRESSION_COMPLETE_LEVEL = "SAMSUNG_PROMO:IMPRESSION:COMPLETE_LEVEL";
	public const string SAMSUNG_PROMO_IMPRESSION_REWARDS_AD = "SAMSUNG_PROMO:IMPRESSION:REWARDS_AD";
	public const string SAMSUNG_PROMO_TOUCHED_SHAPE_WITH_SAMSUNG_COLOR = "SAMSUNG_PROMO:IMPRESSION:SHAPE_INTERACTION";
	public const string NUE_EVENT = "NUE:";                    // New user experience
	public const string PHOTO_SHARE_PAUSE_MENU = "PHOTO_SHARE_PAUSE_MENU";
	public const string PHOTO_SHARE_POP_UP = "PHOTO_SHARE_POP_UP";
	public const string PHOTO_SHARE_PROMPT_DISABLED_EVER = "PHOTO_SHARE_PROMPT_DISABLED_EVER";
	public const string PHOTO_SHARE_FACEBOOK = "PHOTO_SHARE_FACEBOOK";
	public const string PHOTO_SHARE_TWITTER = "PHOTO_SHARE_TWITTER";
	public const string PURCHASED_LEVELPACK_ = "PURCHASED:LEVELPACK:";
	public const string PURCHASED_SKIPS_SMALLPACK = "PURCHASED:SKIPS:SMALLPACK";
	public const string PURCHASED_SKIPS_LARGEPACK = "PURCHASED:SKIPS:LARGEPACK";
	public const string ADS_WATCHED_FORLEVELS_UPSELL = "ADS:WATCHED:FOR_LEVELS:UPSELL";
	public const string ADS_WATCHED_FORLEVELS_STORE = "ADS:WATCHED:FOR_LEVELS:STORE";
	public const string ADS_WATCHED_FORSKIPS_STORE = "ADS:WATCHED:FOR_SKIPS:STORE";
	public const string ADS_WATCHED_FORSKIPS_SKIPS_MENU = "ADS:WATCHED:FOR_SKIPS:SKIPS_MENU";
	public const string ADS_REWARDS_WATCHED = "ADS:REWARDS:WATCHED";
}

/*
 * Connects the game to the Mediabrix ad plugin through the IAdProvider interface. It tracks three
 * ad zones (views, rewards and flex), keeps a loading flag and a loaded flag for each, and turns
 * the plugin's string callbacks into AdViewComplete events. Initialize starts the connection.
 * onServiceReady then loads the zones chosen by SetAdsTypesToLoad. ShowAd records what is being
 * shown and calls a trigger that shows the ad and clears its loaded flag. When the ad closes, that
 * zone is loaded again, and one second later a check decides whether listeners hear of a rewarded
 * or an unrewarded view.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Callers normally reach the single component through getInstance rather than holding their own
/// reference.
/// </summary>
public class CZMediaBrixManager : MonoBehaviour, IAdProvider
{
    /// <summary>
    /// Raised only from notifyListenersThatAdWasCompleted, with LastShowAdType as the ad type, so a
    /// result is always attributed to the most recent ShowAd call.
    /// </summary>
    public event EventHandler<AdViewResult> AdViewComplete;

    /// <summary>
    /// Read only inside Initialize, so any change must be made before Initialize runs to take
    /// effect.
    /// </summary>
    public static string
        serverURL = "http://mobile15.mediabrix.com",
        appID = "YOUR_MEDIABRIX_APP_ID";
    
    /// <summary>
    /// Zone names are passed to MediabrixPlugin.Load and Show and compared against the callback
    /// message in onAdDidLoad and onAdLoadFailed to tell which zone a callback concerns.
    /// </summary>
    private const string ViewsIdentifier = "Android_Views";
    private const string FlexIdentifier = "Android_Flex";
    private const string RewardsIdentifier = "Android_Rewards";
    
    /// <summary>
    /// Seconds after a show during which a new load is deferred; for example, a show at Time.time
    /// 10.0 and a load request at 10.3 give timeToLoad 11.0, so the retry coroutine waits 11.0 -
    /// 10.3 + 0.5 = 1.2 seconds and runs at 11.5.
    /// </summary>
    private const float AFTER_SHOWING_AD_DELAY_BEFORE_RELOADING = 1f;

    /// <summary>
    /// Bit set from SetAdsTypesToLoad; refreshLoadedAdTypes tests only the rewards and views bits,
    /// so flex ads are loaded only when triggerFlexAd finds none loaded.
    /// </summary>
    private int adTypeLoadFlags;
    
    /// <summary>
    /// Available becomes true only in onServiceReady; the views and rewards loaders return early
    /// while it is false.
    /// </summary>
    protected bool m_bServiceAvailable = false;       
    protected bool m_bServiceConnecting = false;       
    /// <summary>
    /// Each Loading flag acts as a lock against a second Load for the same zone; it is cleared by
    /// the load callbacks or by a service state change.
    /// </summary>
    protected bool m_bFlexAdLoading = false;
    protected bool m_bFlexAdLoaded = false;
    
    /// <summary>
    /// Each Loaded flag is set by onAdDidLoad and cleared right after Show, which is what IsAdReady
    /// reports.
    /// </summary>
    protected bool m_bViewsAdLoading = false;
    protected bool m_bViewsAdLoaded = false;       
    protected bool m_bRewardsAdLoading = false;
    protected bool m_bRewardsAdLoaded = false;
    
    /// <summary>
    /// Reset to false before every show and set true only in onRewardsDidChange;
    /// checkIfUserPrematurelyLeftTheAd reads it one second after close.
    /// </summary>
    protected bool m_bPlayerWasRewardedFromTheLastWatch = false;
    protected static CZMediaBrixManager m_kStaticInstance;
    /// <summary>
    /// Highest reward count the plugin has reported; a callback counts as a new reward only when
    /// its value exceeds this one.
    /// </summary>
    protected int m_iLastValueOfRewards = 0;
    protected AdTypes m_eLastShowAdType;
    /// <summary>
    /// Saved by ShowAd so onAdDidClose can reload the zone with the same reward texts.
    /// </summary>
    protected AdRewardTypes m_eLastShowRewardType;
    
    /// <summary>
    /// A value of -1 means the zone has never been shown; the loaders apply the reload delay only
    /// when the value is above zero.
    /// </summary>
    protected float m_fTimeOfViewsLastShow = -1f;
    protected float m_fTimeOfRewardsLastShow = -1f;
    protected float m_fTimeOfFlexLastShow = -1f;
        
    /// <summary>
    /// True from a trigger's Show call until listeners are notified; it lets onAdLoadFailed report
    /// a failed show.
    /// </summary>
    protected bool m_bTryingToShowAd = false;
    
    public bool TryingToShowAd 
    {
        get { return m_bTryingToShowAd; }
        set { m_bTryingToShowAd = value; }
    }

    /// <summary>
    /// Looks the component up among ColorZenGameEngine's children on the first call and caches it;
    /// this returns null while the engine instance or the component is absent.
    /// </summary>
    public static CZMediaBrixManager getInstance()
    {
        if(m_kStaticInstance == null && ColorZenGameEngine.Instance != null)
            m_kStaticInstance = ColorZenGameEngine.Instance.transform.GetComponentInChildren<CZMediaBrixManager>();
        return m_kStaticInstance;
    }

    public float TimeOfFlexLastShow
    {
        get { return m_fTimeOfFlexLastShow; }
        set { m_fTimeOfFlexLastShow=value; }
    }
    public bool PlayerWasRewardedFromTheLastWatch
    {
        get { return m_bPlayerWasRewardedFromTheLastWatch; }
        set { m_bPlayerWasRewardedFromTheLastWatch = value; }
    }
    public float TimeOfLastViewsShow
    {
        get { return m_fTimeOfViewsLastShow; }
        set { m_fTimeOfViewsLastShow = value; }
    }
    public float TimeOfRewardsLastShow
    {
        get { return m_fTimeOfRewardsLastShow; }
        set { m_fTimeOfRewardsLastShow=value; }
    }    
    public bool FlexAdLoaded
    {
        get { return m_bFlexAdLoaded; }
        set { m_bFlexAdLoaded = value; }
    }
    public bool FlexAdLoading
    {
        get { return m_bFlexAdLoading; }
        set { m_bFlexAdLoading=value; }
    }
    public bool RewardsAdLoaded
    {
        get { return m_bRewardsAdLoaded; }
        set { m_bRewardsAdLoaded = value; }
    }
    public bool RewardsAdLoading
    {
        get { return m_bRewardsAdLoading; }
        // The setter logs every change so the lock's state can be followed in the log.
        set { 
            debugMediabrix("[Mediabrix] - Rewards Load Lock set to: " + value);
            m_bRewardsAdLoading=value; 
        }
    }
    public bool ServiceAvailable
    {
        get { return m_bServiceAvailable; }
        set { m_bServiceAvailable = value; }
    }
    public bool ServiceConnecting
    {
        get { return m_bServiceConnecting; }
        set { m_bServiceConnecting = value; }
    }
    public bool ViewsAdLoaded
    {
        get { return m_bViewsAdLoaded; }
        set { m_bViewsAdLoaded = value; }
    }
    public bool ViewsAdLoading
    {
        get { return m_bViewsAdLoading; }
        set
        {
            debugMediabrix("[Mediabrix] - Views Load Lock set to: " + value);
            m_bViewsAdLoading = value;
        }
    }
    public AdTypes LastShowAdType
    {
        get { return m_eLastShowAdType; }
        set { m_eLastShowAdType = value; }
    }

    void Awake()
    {
    }
    void Start()
    {
    }
    void OnDestroy()
    {
    }
    /// <summary>
    /// Unlike the views and rewards loaders, this one calls Load without checking ServiceAvailable.
    /// </summary>
    protected void startLoadingFlexAds(AdRewardTypes adReward)
    {
        debugMediabrix("Request to start loading mbrix flex ads");

        bool loadNow = true;

        if (FlexAdLoaded || FlexAdLoading)
            loadNow = false;
        // Defers only while inside the post-show window; a load already loaded or in flight is
        // skipped regardless.
        if (TimeOfFlexLastShow > 0f)
        {
            float now = Time.time;
            float timeToLoad = TimeOfFlexLastShow + AFTER_SHOWING_AD_DELAY_BEFORE_RELOADING;
            if (now < timeToLoad)
            {
                loadNow = false;
                // The extra half second makes the retry fall after the window, and the retry
                // repeats every check, so an ad that finished loading meanwhile is not requested
                // twice.
                StartCoroutine(RecallStartLoadingFlexAdsInSeconds(timeToLoad - now + 0.5f, adReward));
            }
        }
        if (loadNow)
        {
            debugMediabrix("[MediaBrix]startLoadingFlexAds - loading flex");
            FlexAdLoading = true;
            MediabrixPlugin.Load(FlexIdentifier, GetMbrixVars(adReward));
        }
    }

    protected void startLoadingViewsAds(AdRewardTypes adReward)
    {
        debugMediabrix("Request to start loading mbrix view ads");
        
        bool loadNow = true;
        // Returns without scheduling a retry; loads resume when onServiceReady calls
        // refreshLoadedAdTypes.
        if (!ServiceAvailable)
        {
            Debug.LogError("CZMediabrixManager service is not available yetbut we are asking to startLoadingRewardsAd()");
            return;
        }            
        if(ViewsAdLoaded || ViewsAdLoading)
            loadNow = false;
        if(TimeOfLastViewsShow>0f)
        {
            float now =Time.time;
            float timeToLoad = TimeOfLastViewsShow+AFTER_SHOWING_AD_DELAY_BEFORE_RELOADING;
            if(now < timeToLoad)
            {
                loadNow = false;
                StartCoroutine(RecallStartLoadingViewsAdsInSeconds(timeToLoad-now+0.5f, adReward));
            }
        }            
        if(loadNow)
        {
            debugMediabrix("[MediaBrix]startLoadingViewsAds - loading views");
            ViewsAdLoading = true;
            MediabrixPlugin.Load(ViewsIdentifier, GetMbrixVars(adReward));
        }
    }
    protected void startLoadingRewardsAd(AdRewardTypes adReward)
    {
        debugMediabrix("Request to start loading mbrix reward ads");
        
        bool loadNow = true;
        if (!ServiceAvailable)
        {
            Debug.LogError("CZMediabrixManager service is not available yetbut we are asking to startLoadingRewardsAd()");
            return;
        }            
        if(RewardsAdLoaded || RewardsAdLoading)
            loadNow = false;
        if(TimeOfRewardsLastShow>0f)
        {
            float now =Time.time;
            float timeToLoad = TimeOfRewardsLastShow+AFTER_SHOWING_AD_DELAY_BEFORE_RELOADING;
            if(now < timeToLoad)
            {
                loadNow = false;
                StartCoroutine(RecallStartLoadingRewardsAdsInSeconds(timeToLoad-now+0.5f, adReward));
            }
        }            
        if(loadNow)
        {
            debugMediabrix("[MediaBrix]startLoadingRewardsAd - loading rewards");
            RewardsAdLoading = true;
            MediabrixPlugin.Load(RewardsIdentifier, GetMbrixVars(adReward));
        }
    }
    /// <summary>
    /// A Unity coroutine that calls the loader again after the delay; like any coroutine it stops
    /// if this GameObject is deactivated or destroyed first.
    /// </summary>
    private IEnumerator RecallStartLoadingFlexAdsInSeconds(float fSeconds, AdRewardTypes adReward)
    {
        debugMediabrix("Waiting to call startLoadingFlexAds() in:"+fSeconds);
        yield return new WaitForSeconds(fSeconds);
        startLoadingFlexAds(adReward);
    }
    private IEnumerator RecallStartLoadingViewsAdsInSeconds(float fSeconds, AdRewardTypes adReward)
    {
        debugMediabrix("Waiting to call startLoadingViewsAds() in:"+fSeconds);
        yield return new WaitForSeconds(fSeconds);
        startLoadingViewsAds(adReward);
    }
    private IEnumerator RecallStartLoadingRewardsAdsInSeconds(float fSeconds, AdRewardTypes adReward)
    {
        debugMediabrix("Waiting to call startLoadingRewardsAd() in:"+fSeconds);
        yield return new WaitForSeconds(fSeconds);
        startLoadingRewardsAd(adReward);
    }
    /// <summary>
    /// Attaches the current thread to the Java VM on Android before calling into the plugin, then
    /// marks the service as connecting until onServiceReady or onServiceNotReady arrives.
    /// </summary>
    public void Initialize()
    {
        debugMediabrix("Initializing MediaBrixManager");
        if (Application.platform == RuntimePlatform.Android) {
            AndroidJNI.AttachCurrentThread();
            print("UnityEngine.AndroidJNI.AttachCurrentThread()");
        }
        MediabrixPlugin.Initialize(CZMediaBrixManager.serverURL, CZMediaBrixManager.appID, null);
        ServiceConnecting = true;
    }
    /// <summary>
    /// Interstitial maps to the flex zone; any other type logs an error and reports not ready.
    /// </summary>
    public bool IsAdReady(AdTypes adType)
    {
        bool bReady = false;
        if (adType == AdTypes.Views)
            bReady = ViewsAdLoaded;            
        else if(adType == AdTypes.Rewards)
            bReady = RewardsAdLoaded;                           
        else if(adType == AdTypes.Interstitial)
            bReady = FlexAdLoaded;                              
        else
            Debug.LogError("Mediabrix:IsAdReady() does not support this adtype:" + adType.ToString());

        return bReady;
    }
    /// <summary>
    /// Builds a new dictionary on each call with default texts, then adds icon links and a reward
    /// text for Levels (from the next unowned level pack) and Skips; other reward types keep the
    /// defaults and get no icon keys.
    /// </summary>
    public Dictionary<string, string> GetMbrixVars(AdRewardTypes rewardType)
    {
        Dictionary<string, string> MbrixVars = new Dictionary<string, string>();
        MbrixVars.Add("useMBbutton", "false");
        MbrixVars.Add("showConfirmation", "false");
        MbrixVars.Add("enticeText", "Watch this video to receive your reward!");
        MbrixVars.Add("title", "Watch this message from our sponsor to get your reward.");
        MbrixVars.Add("confirmText", "Congratulations!  You have received your reward");
        MbrixVars.Add("rewardText", "test reward text");
        MbrixVars.Add("achievementText", string.Empty);

        if (rewardType == AdRewardTypes.Levels)
        {
            LevelPackData lpd = LevelPackDataManager.getNextHighestPriorityUnOwnedLevelPack();
            string levelIconLink = lpd.AdRewardIconUrl;
            // The indexer is used here because Add would throw on rewardText, which already
            // exists, while it adds rewardIcon and iconURL as new keys.
            MbrixVars["rewardIcon"] = levelIconLink;
            MbrixVars["iconURL"] = levelIconLink;
            MbrixVars["rewardText"] = "Free " + lpd.Name + " Levels";
        }
        else if (rewardType == AdRewardTypes.Skips)
        {
            MbrixVars["rewardIcon"] = "https://assets.example/RewardsDialog2Skips.png";
            MbrixVars["iconURL"] = "https://assets.example/RewardsDialog2Skips.png";
            MbrixVars["rewardText"] = "Free Skips";
        }
        return MbrixVars;
    }

    /// <summary>
    /// Because IsAdReady was true, the trigger takes its show branch; when the ad isn't ready,
    /// nothing is shown and no AdViewComplete is raised, so the caller gets no result event.
    /// </summary>
    public void ShowAd(AdTypes adType, AdRewardTypes rewardType, int rewardAmount)
    {
        debugMediabrix("[MediaBrix]- ShowAd : " + adType);
        if(IsAdReady(adType))
        {
            LastShowAdType = adType;
            m_eLastShowRewardType = rewardType;
            if (adType == AdTypes.Views)
                triggerViewsAd(rewardType);
            else if (adType == AdTypes.Rewards)
                triggerRewardsAd(rewardType, rewardAmount);
            else if (adType == AdTypes.Interstitial)
                triggerFlexAd(rewardType);
        }
        else
            Debug.LogError("Mediabrix:ShowAd() does not support this adtype:" + adType.ToString());
    }

    /// <summary>
    /// Refreshes for Levels and then Skips; the first call sets the zone's loading lock, so the
    /// Skips call usually requests nothing new and the loaded ad carries the Levels texts.
    /// </summary>
    public void SetAdsTypesToLoad(int loadFlags)
    {
        adTypeLoadFlags = loadFlags;
        refreshLoadedAdTypes(AdRewardTypes.Levels);
        refreshLoadedAdTypes(AdRewardTypes.Skips);
    }

    /// <summary>
    /// The show time is stamped before Show so that a reload request arriving soon after is
    /// deferred, and the loaded flag is cleared afterwards so IsAdReady stays false until the next
    /// onAdDidLoad.
    /// </summary>
    protected void triggerFlexAd(AdRewardTypes adReward)
    { 
        if(FlexAdLoaded)
        {
            debugMediabrix("[MediaBrix]:triggerFlexAd");
            PlayerWasRewardedFromTheLastWatch = false;
            TimeOfFlexLastShow = Time.time;
            TryingToShowAd = true;
            MediabrixPlugin.Show(FlexIdentifier);
            FlexAdLoaded = false;
        }
        else
        {
            debugMediabrix("Trying to trigger a flex ad, but it isn't loaded");
            startLoadingFlexAds(adReward);
        }
    }

    protected void triggerViewsAd(AdRewardTypes adReward)
    { 
        if(ViewsAdLoaded)
        {
            debugMediabrix("[MediaBrix]:triggerViewsAd");
            PlayerWasRewardedFromTheLastWatch = false;
            TimeOfLastViewsShow = Time.time;            
            TryingToShowAd = true;
            MediabrixPlugin.Show(ViewsIdentifier);
            ViewsAdLoaded = false;
        }
        else
        {
            debugMediabrix("Trying to trigger a views ad, but it isn't loaded");            
            startLoadingViewsAds(adReward);
        }
    }    
    /// <summary>
    /// Like the other triggers, it also logs the shown or unavailable event to StatLogger and works
    /// out reward text and an icon link for the reward type.
    /// </summary>
    protected void triggerRewardsAd(AdRewardTypes type, int rewardAmount)
    {
        if (RewardsAdLoaded)
        {
            debugMediabrix("[MediaBrix]:triggerRewardsAd");
            PlayerWasRewardedFromTheLastWatch = false;
            TimeOfRewardsLastShow = Time.time;
            
            StatLogger.getInstance().logMediabrixRewardShown(type);
            
            string achievementText = "Congratulations!";
            if (AdListener.getInstance())
            {
                string achievementString = AdListener.getInstance().AchievementText;
                if (!string.IsNullOrEmpty(achievementString))
                    achievementText = achievementString;
            }
            
            string dialogMessage = string.Empty;
            string rewardIconLink = string.Empty;
            if (type == AdRewardTypes.Levels)
            {
                // An empty level name or a level with no pack falls back to the generic text
                // "PACK".
                string nextSkippedLevelPreferring = PlayerDataManager.getNextLevelToGainViaAds();
                if(nextSkippedLevelPreferring==string.Empty)
                {
                    Debug.LogError("triggerRewardsAd : could not determine valid next level switching to generic text");
                    dialogMessage = "PACK";
                }
                else
                {
                    LevelPackData lpd = LevelPackDataManager.GetLevelPackDataByLevelName(nextSkippedLevelPreferring);
                    if(lpd!=null)
                    {
                        dialogMessage = lpd.Name;
                        rewardIconLink = lpd.AdRewardIconUrl;
                    }
                    else
                    {
                        Debug.LogError("triggerRewardsAd : could not find level pack for level : " + nextSkippedLevelPreferring + " , switching to generic text");
                        dialogMessage = "PACK";
                    }
                }

            }
            else if (type == AdRewardTypes.Skips)
            {
                rewardIconLink = "https://assets.example/RewardsDialog2Skips.png";
            }
            else if (type == AdRewardTypes.None_Promo_Samsung)
            {
                rewardIconLink = "https://assets.example/RewardsDialogReflection.png";
            }
            
            TryingToShowAd = true;
            MediabrixPlugin.Show(RewardsIdentifier);
            RewardsAdLoaded = false;
        }
        else
        {
            // Requests a load and logs that no rewards ad was available; no AdViewComplete is
            // raised on this branch.
            debugMediabrix("Trying to trigger a rewards ad, but it isn't loaded");
            startLoadingRewardsAd(type);
            StatLogger.getInstance().logMediabrixRewardUnavailable();
        }
    }
    /// <summary>
    /// TryingToShowAd is cleared before handlers run, so a handler that starts a new show sets it
    /// again without it being cleared afterwards.
    /// </summary>
    protected void notifyListenersThatAdWasCompleted(bool bSuccessfullyWatched, bool bFailedToShow=false)
    {
        debugMediabrix("NotifyListeners: calling dis");
        TryingToShowAd = false;
        if(AdViewComplete != null)
            AdViewComplete(this, new AdViewResult(LastShowAdType, bSuccessfullyWatched, bFailedToShow));
    }
    /// <summary>
    /// The wait gives onRewardsDidChange time to arrive after close; if a reward arrives 1.2
    /// seconds after close, listeners first get an unrewarded result at 1 second and then a
    /// rewarded one.
    /// </summary>
    protected IEnumerator checkIfUserPrematurelyLeftTheAd()
    {
        yield return new WaitForSeconds(1f);
        debugMediabrix("checkIfUserPrematurelyLeftTheAd: should user get reward : " + PlayerWasRewardedFromTheLastWatch);
        if (!PlayerWasRewardedFromTheLastWatch)
            onAdDidCloseButNoReward();
    }

    /// <summary>
    /// Does nothing but log when the service isn't available; otherwise it starts each load whose
    /// bit is set in adTypeLoadFlags.
    /// </summary>
    private void refreshLoadedAdTypes(AdRewardTypes adReward)
    {
        if (ServiceAvailable)
        {
            if ((adTypeLoadFlags & AdLoadFlags.AD_LOAD_REWARDS) == AdLoadFlags.AD_LOAD_REWARDS)
                startLoadingRewardsAd(adReward);
            if ((adTypeLoadFlags & AdLoadFlags.AD_LOAD_VIEWS) == AdLoadFlags.AD_LOAD_VIEWS)
                startLoadingViewsAds(adReward);
        }
        else
            debugMediabrix("We're asking to load ad types before we are connected");
    }
    
    protected void debugMediabrix(string sMessage)
    {
        Debug.Log("[MediaBrix]-" + sMessage);
    }

    #region Callbacks<string message> called by Mediabrix Plugin via SendMessage()
    /// <summary>
    /// Loading locks are cleared first because any request made before the connection has no
    /// pending callback; then loads start for Levels and Skips, as in SetAdsTypesToLoad.
    /// </summary>
    public void onServiceReady(string message)
    {
        debugMediabrix("onServiceReady :" + message);
        ServiceConnecting = false;
        ServiceAvailable = true;
        FlexAdLoading = false;
        RewardsAdLoading = false;
        ViewsAdLoading = false;
        refreshLoadedAdTypes(AdRewardTypes.Levels);
        refreshLoadedAdTypes(AdRewardTypes.Skips);
    }
    /// <summary>
    /// Clears every loading and loaded flag, so IsAdReady returns false for all types until the
    /// service becomes ready again.
    /// </summary>
    public void onServiceNotReady(string message)
    {
        debugMediabrix("onServiceNotReady :" + message);
        ServiceConnecting = false;
        ServiceAvailable = false;
        FlexAdLoading=false;
        RewardsAdLoading = false;
        ViewsAdLoading = false;
        RewardsAdLoaded  = false;
        ViewsAdLoaded = false;
        FlexAdLoaded = false;
    }
    
    /// <summary>
    /// A message that matches no zone changes no state and is only logged; flex loads are not sent
    /// to StatLogger.
    /// </summary>
    public void onAdDidLoad(string message)
    {
        if(string.IsNullOrEmpty(message)) 
        {
            return;
        }
        if(message.Equals(ViewsIdentifier))
        {
            ViewsAdLoading = false;
            ViewsAdLoaded = true;
            StatLogger.getInstance().logMediabrixAdLoaded(AdTypes.Views);
        }
        else if(message.Equals(FlexIdentifier))
        {
            FlexAdLoading = false;
            FlexAdLoaded = true;
        }
        else if(message.Equals(RewardsIdentifier))
        {
            RewardsAdLoading = false;
            RewardsAdLoaded = true;
            StatLogger.getInstance().logMediabrixAdLoaded(AdTypes.Rewards);
        }
        debugMediabrix("onAdDidLoad: " + message);            
    }
    /// <summary>
    /// A failure in any zone notifies listeners of a failed show while TryingToShowAd is set, even
    /// when the failing zone is not the one being shown.
    /// </summary>
    public void onAdLoadFailed(string message)
    {
        if(string.IsNullOrEmpty(message)) 
        {
            return;
        }
        if(message.Equals(ViewsIdentifier))
        {
            ViewsAdLoading = false;
            ViewsAdLoaded = false;                
        }
        else if(message.Equals(FlexIdentifier))
        {
            FlexAdLoading = false;
            FlexAdLoaded = false;
        }
        else if(message.Equals(RewardsIdentifier))
        {
            RewardsAdLoading = false;
            RewardsAdLoaded = false;                
        }
        
        debugMediabrix("onAdLoadFailed: " + message);        
        if(TryingToShowAd)
        {
            debugMediabrix("onAdLoadedFail, we were trying to show an ad lets tell listeners that an ad failed to complete and don't reward user");
            notifyListenersThatAdWasCompleted(false, true);
        }
    }
    
    public void onAdWillShow(string message)
    {
        debugMediabrix("onAdWillShow: " + message);
    }

    public void onAdWillClose(string message)
    {
        debugMediabrix("onAdWillClose: " + message);
    }
    
    /// <summary>
    /// Only the rewards and views zones are reloaded here; the reload may be deferred if the close
    /// comes within a second of the show.
    /// </summary>
    public void onAdDidClose(string message)
    {
        // The plug-in's message carries the ad zone only; the reward is the one of the ad shown.
        AdRewardTypes adReward = m_eLastShowRewardType;
        debugMediabrix("onAdDidClose: " + message);
        if(LastShowAdType==AdTypes.Rewards)
            startLoadingRewardsAd(adReward);
        else if(LastShowAdType==AdTypes.Views)
            startLoadingViewsAds(adReward);
        StartCoroutine(checkIfUserPrematurelyLeftTheAd());
    }

    public void onAdDidCloseButNoReward()
    {
        debugMediabrix("onAdDidCloseButNoReward");
        notifyListenersThatAdWasCompleted(false, false);
    }
    
    /// <summary>
    /// Convert.ToInt32 throws a FormatException on a non-numeric message; for example, with a last
    /// value of 3, the message "4" rewards the player and stores 4, and a second "4" is ignored.
    /// </summary>
    public void onRewardsDidChange(string message)
    {
        int iNumRewards = System.Convert.ToInt32(message);
        debugMediabrix("onRewardsDidChange:" + iNumRewards);
        if(iNumRewards > m_iLastValueOfRewards)
        {
            m_iLastValueOfRewards = iNumRewards;     
            PlayerWasRewardedFromTheLastWatch = true;
            notifyListenersThatAdWasCompleted(true, false);
        }
        else
            debugMediabrix("onRewardsDidChange: value " + iNumRewards + " is not causing user to receive rewards, last value was : " + m_iLastValueOfRewards);
        
    }
    #endregion
}
/// <summary>
/// Adds the names of rewarded levels to the base result; the given list reference is stored as is.
/// </summary>
public class LevelRewardAdView : AdViewResult
{
    public readonly List<string> levelsRewarded;

    public LevelRewardAdView(List<string> _levelsRewarded, AdTypes _type, bool _result, bool _failedToShow = false)
        : base(_type, _result, _failedToShow)
    {
        levelsRewarded = _levelsRewarded;
    }
}
/// <summary>
/// Adds the number of skips rewarded to the base result.
/// </summary>
public class SkipRewardAdView : AdViewResult
{
    public readonly int numSkipsRewarded;

    public SkipRewardAdView(int _skipsRewarded, AdTypes _type, bool _result, bool _failedToShow = false)
        : base(_type, _result, _failedToShow)
    {
        numSkipsRewarded = _skipsRewarded;
    }
}

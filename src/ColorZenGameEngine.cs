/*
 * Boots and keeps alive the game's single engine object, which owns settings, localization, the
 * level store, level pack data and promotions. Awake destroys any duplicate. Otherwise the first
 * stage sets up analytics and loads game settings, and the second stage builds the other managers,
 * wires them to settings updates and keeps the object across scene loads. A short delayed step
 * then reconciles purchases and raises the static Initialized event. Start applies the orientation
 * lock and starts two endless coroutines: settings polling and a periodic version check that shows
 * a native update alert.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using DaltaRa.XML;

public abstract class ColorZenGameEngine : MonoBehaviour
{
#region BASE CODE

	/// <summary>
	/// Delay in seconds between the end of second-stage setup and LateInit's purchase check and
	/// Initialized event.
	/// </summary>
	private const float LATE_INIT_TIME = 0.25f;
	
	/// <summary>
	/// Static, so it is shared by all engine instances; its current entry supplies both
	/// APP_VERSION_NUM and CurrentVersion.
	/// </summary>
	private static TrackedBundleVersion versionTracker = new TrackedBundleVersion();

    [SerializeField]
    private GameObject[] debugComponents = null;

    public bool useDebugTime = false;
    public SystemLanguage debugLanguage = SystemLanguage.English;
    /// <summary>
    /// Monday, August 5, 2013 5:55:00 AM UTC
    /// </summary>
    public int debugTime = 1375682100;

    protected float networkTimeout = 2.5f;
    
    /// <summary>
    /// Assigned in SecondStageInitialization, so it stays null until a surviving engine has built
    /// its managers.
    /// </summary>
    protected static ColorZenGameEngine m_ksInstance = null;
	protected static LevelPackDataManager m_ksLevelPackDataManager = null;
    
    private bool isShowingAlert = false;
    
    public abstract PlatformAchievementManager AchievementManager { get; protected set; }
    
    /// <summary>
    /// Static, and raised once from LateInit about LATE_INIT_TIME seconds after setup; handlers
    /// added after that moment never receive it.
    /// </summary>
    public static event System.EventHandler<System.EventArgs> Initialized;
    
    /// <summary>
    /// OnApplicationFocus occurs twice and is out of sync sometimes
    /// this lets us know when the second, correct event happens
    /// </summary>
    public event System.EventHandler<System.EventArgs> FocusChange;

    /// <summary>
    /// Raised with a product id and whether buying or restoring it succeeded.
    /// </summary>
    public static event Action<string, bool> OnEngineReceivedPurchaseResult;

    public static void ReceivePurchaseResult(string productId, bool success)
    {
        if (OnEngineReceivedPurchaseResult != null)
        {
            OnEngineReceivedPurchaseResult(productId, success);
        }
    }
    
    static ColorZenGameEngine()
    {
        // A static constructor runs before any static member is first used, so VersionCompareTo is
        // installed before CurrentVersion or APP_VERSION_NUM can be read.
        TrackedBundleVersionInfo.compareTo = VersionCompareTo;
    }
    
    /// <summary>
    /// Singleton instance of the engine
    /// </summary>
    public static ColorZenGameEngine Instance
    {
        get
        {
            if ((m_ksInstance == null) && Application.isPlaying)
            {
                // Instantiating the prefab runs its Awake at once, and that Awake already assigns
                // m_ksInstance in SecondStageInitialization. Outside play mode nothing is created
                // and the stored value, possibly null, is returned.
                GameObject go = Instantiate(Resources.Load("ColorZenGameEngine")) as GameObject;
                m_ksInstance = go.GetComponent<ColorZenGameEngine>();
            }
            return ColorZenGameEngine.m_ksInstance;
        }
    }
    
    public static string APP_VERSION_NUM
    {
    	get { return versionTracker.current.version; }
    }
    
    public static TrackedBundleVersionInfo CurrentVersion
    {
    	get { return versionTracker.current; }
    }
    
	public LoadTimeTracker LoadTimeTracker
	{
		get{ return loadTimeTracker; }
	}
    
    /// <summary>
    /// Singleton instance of the game settings
    /// </summary>
    public DynamicGameSettings GameSettings
    {
        get { return gameSettings; }
    }
    /// <summary>
    /// Singleton instance of the level store
    /// </summary>
    public LevelStore Store
    {
        get { return levelStore; }
    }
    
	public LocalizationManager LocalizationManager
	{
		get{ return localizationManager; }
	}

    private LevelStore levelStore;
    private DynamicGameSettings gameSettings;
	private LocalizationManager localizationManager;
	private PromotionManager promotionManager;
	private LoadTimeTracker loadTimeTracker;
	public PromotionManager PromotionManager
	{
		get{ return promotionManager; }
	}

    /// <summary>
    /// Game's sequence state machine
    /// </summary>
    public CZSequenceStateMachine SequenceStateMachine { get { return sequenceStateMachine; }
        set { sequenceStateMachine = value; }
    }
    private CZSequenceStateMachine sequenceStateMachine;
    
    
    public abstract IEnumerator CheckInternetConnectivity(float delay);
    public abstract IEnumerator CheckInternetConnectivity();
    
    /// <summary>
    /// Returns the Apple app id used for various store actions.
    /// </summary>
    /// <returns>The store app identifier.</returns>
    public string getAppleAppId()
    {
        string appID = string.Empty;
        
        appID = "APPLE_APP_ID_PLACEHOLDER";
        
        return appID;
    }
    
    void Awake()
    {
        //check if there is already an instance of the engine in the scene
        UnityEngine.Object[] objs = FindObjectsOfType( typeof( ColorZenGameEngine ) );
        // The count includes this object, so more than one means another engine already exists;
        // the newcomer is destroyed without building any managers.
        if( objs.Length > 1 )
        {
            Destroy( gameObject );
        }
        else
        {
            InitializeEngine();
        }
    }

    /// <summary>
    /// This is a catch-all method to clean-up 
    /// all of the engine's initialization in one place
    /// </summary>
    protected virtual void InitializeEngine()
    {
        // Order matters: the second stage subscribes to gameSettings events, and gameSettings only
        // exists after the first stage constructs it.
        FirstStageInitialization();
        SecondStageInitialization();
    }

    protected virtual void SecondStageInitialization()
    {
        foreach (GameObject go in debugComponents)
        {
            go.SetActive(false);
        }

        // initialize the sequence state machine
        sequenceStateMachine = new CZSequenceStateMachine();
        
        loadTimeTracker = new LoadTimeTracker();
        
        //let the gameobject persist through level changes
        DontDestroyOnLoad( gameObject );
        
        //set singleton instance
        m_ksInstance = this;
        
        localizationManager = new LocalizationManager(GetSystemLanguage());
        localizationManager.Initialize();
        
        //initialize the store
        levelStore = new LevelStore();
        levelStore.Initialize();
        
        PlayerDataManager.autoInit();

        m_ksLevelPackDataManager = new LevelPackDataManager();
        
        promotionManager = new PromotionManager();
        
        // Both handlers run on every settings update: the promotion manager receives the new XML,
        // and the orientation lock is reapplied.
        gameSettings.GameSettingsUpdated += promotionManager.HandleGameSettingsUpdated;
        gameSettings.GameSettingsUpdated += gameSettings_GameSettingsUpdated;
        
        StartCoroutine(LateInit());
    }
    
    private IEnumerator LateInit()
    {
        yield return new WaitForSeconds(LATE_INIT_TIME);
        // check to see if any level packs were purchased but not logged
        CheckAndMarkPurchases.checkForAndMarkOwnedPurchases();
        
        if (Initialized != null) {
            Initialized(this, EventArgs.Empty);
        }
        
        UrbanAirshipInitializer.Initialize();

        NueTracker.checkNueEvent(NueEvent.HOME_SCREEN, string.Empty);
    }

    void Start()
    {
        CheckDirectionLock();
        // Both coroutines loop for the lifetime of this persistent object and need GameSettings to
        // exist, which InitializeEngine provides for the surviving instance.
        StartCoroutine(GameSettings.PollForGameSettingUpdate());
        StartCoroutine(CheckVersionNumber());
    }

    void OnApplicationFocus(bool focusStatus)
    {
        if (FocusChange != null)
        {
            // Raised on every focus callback, whether focus is gained or lost; focusStatus is not
            // passed on.
            FocusChange(this, EventArgs.Empty);
        }
    }
    
    private IEnumerator CheckVersionNumber()
    {
        // One cached 300-second wait is reused on each pass; the first check runs at once on
        // Start.
        WaitForSeconds waitTime = new WaitForSeconds( 300f );
        
        while( true )
        {
            if (GameSettings != null)
            {
                string newVersion = GameSettings.LastRequiredVersion;
                
                // A build is outdated if it is older than LastRequiredVersion or exactly listed in
                // DeprecatedVersions; either case shows the same alert.
                if (IsNewVersionHigher(newVersion) || IsDeprecatedVersion(GameSettings.DeprecatedVersions))
                {
                    // While an alert is pending, it is not shown again and no second handler is
                    // added. HandleAlertButtonClickedEvent clears the flag, so a build that is
                    // still outdated gets the alert again at the next poll.
                    if (!isShowingAlert)
                    {

                        isShowingAlert = true;

                        Debug.LogError("This version is no longer supported: " + CurrentVersion);
                        
                        // Subscribed before the alert appears so the click is caught; the handler
                        // removes itself.
                        EtceteraAndroidManager.alertButtonClickedEvent += HandleAlertButtonClickedEvent;
                        
                        EtceteraAndroid.showAlert("Update Required", "Color Zen requires an update!", "Update");
                    }
                }
            }
            yield return waitTime;
        }
    }

    void Update()
    {
        // When InverseOrientation is set, the screen shows the opposite landscape side to the one
        // the device is held in; this is checked every frame.
        if (GameSettings.InverseOrientation)
        {
            switch (Input.deviceOrientation)
            {
                // Example: a device held LandscapeLeft gives a LandscapeRight screen, and the
                // value is assigned only when the screen differs.
                case DeviceOrientation.LandscapeLeft:
                    {
                        if (Screen.orientation != ScreenOrientation.LandscapeRight)
                        {
                            Screen.orientation = ScreenOrientation.LandscapeRight;
                        }
                        break;
                    }
                case DeviceOrientation.LandscapeRight:
                    {
                        if (Screen.orientation != ScreenOrientation.LandscapeLeft)
                        {
                            Screen.orientation = ScreenOrientation.LandscapeLeft;
                        }
                        break;
                    }
                // Portrait, face-up, face-down and unknown device orientations all return control
                // to automatic rotation.
                default:
                    {
                        Screen.orientation = ScreenOrientation.AutoRotation;
                        break;
                    }
            }
        }
    }

    private void HandleAlertButtonClickedEvent (string buttonText)
    {
        // Unsubscribes first so each alert is handled by one click; any button opens the store
        // page and lets the next poll show the alert again.
        EtceteraAndroidManager.alertButtonClickedEvent -= HandleAlertButtonClickedEvent;
        
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.dalsatec.colorzen");
        isShowingAlert = false;
    }
    
    /// <summary>
    /// Gets the system language.
    /// </summary>
    /// <returns>The system language.</returns>
    public SystemLanguage GetSystemLanguage()
    {
        SystemLanguage systemLang;
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            systemLang = debugLanguage;
        }
        else
        {
            systemLang = Application.systemLanguage;
        }
        
        // Unknown means Unity could not map the device language, so the default Java Locale
        // language code is read through the Android Java bridge and mapped below.
        if (systemLang == SystemLanguage.Unknown)
        {
            // Ok, Unity doesn't support this language type, we'll see if we can infer it from Locale 
            using (AndroidJavaClass javaClass = new AndroidJavaClass("java/util/Locale"))
            using (AndroidJavaObject localeObject = javaClass.CallStatic<AndroidJavaObject>("getDefault"))
            {
                string langCode = localeObject.Call<string>("getLanguage");
                systemLang = ConvertLangCodeToSystemLang(langCode);
            }
        }
        
        return systemLang;
    }

    private void SetupGA()
    {
        string bound = string.Empty;
        string key = string.Empty;
        string hash = string.Empty;
        bound = "GA_GAME_KEY_PLACEHOLDER";
        key = "GA_SECRET_KEY_PLACEHOLDER";
        hash = "GA_API_KEY_PLACEHOLDER";
       	GA.SettingsGA.ApiKey = hash;
		GA.API.Submit.SetupKeys(bound, key);
    }

    private static SystemLanguage ConvertLangCodeToSystemLang(string langCode)
    {
        SystemLanguage retVal;
        // Matches the lowercase two-letter codes returned by Locale.getLanguage; any other code,
        // for example pt, falls back to English.
        switch(langCode)
        {
            case "en":          
                retVal = SystemLanguage.English;
                break;
            case "fr":
                retVal = SystemLanguage.French;
                break;
            case "de":
                retVal = SystemLanguage.German;
                break;
            case "it":
                retVal = SystemLanguage.Italian;
                break;
            case "sv":
                retVal = SystemLanguage.Swedish;
                break;
            case "es":
                retVal = SystemLanguage.Spanish;
                break;
            case "nl":
                retVal = SystemLanguage.Dutch;
                break;
            case "zh":
                retVal = SystemLanguage.Chinese;
                break;
            case "ja":
                retVal = SystemLanguage.Japanese;
                break;
            case "ko":
                retVal = SystemLanguage.Korean;
                break;
            default:
                retVal = SystemLanguage.English;
                break;
        }
        return retVal;
    }

#endregion

    private bool IsNewVersionHigher(string newVersion)
    {
        bool retVal = false;
        
        retVal = CurrentVersion < newVersion;
        return retVal;
    }
    
    private bool IsDeprecatedVersion(List<string> deprecationList)
    {
        // Exists stops at the first entry equal to the current version; an empty list gives false.
        return deprecationList.Exists( (string value) => { return CurrentVersion == value; });
    }

    private static int VersionCompareTo(TrackedBundleVersionInfo info1, TrackedBundleVersionInfo info2)
    {
        int output;
        // Null ordering: a null first argument alone gives -1 + 0 = -1, a null second alone gives
        // 0 + 1 = 1, and both null give -1 + 1 = 0, so a null info sorts before a real one.
        if (info1 == null || info2 == null)
        {
            //then one or both are null
            int info1Val = (info1 == null)?-1:0;
            int info2Val = (info2 == null)?1:0;
            
            output = info1Val + info2Val;
        }
        else
        {
            //continue with less strict versions
            output = string.Compare(info1.version, info2.version);
            
            if (output == 0)
            {
                output = info1.index.CompareTo(info2.index);
            }
        }

        return output;
    }
    
    private void CheckDirectionLock()
    {
        ScreenOrientation directionLock = GameSettings.LockOrientation;
        
        if (directionLock != ScreenOrientation.Unknown)
        {
            // A flag can stay true only if it was already true and matches the lock. With a
            // LandscapeLeft lock the other three become false and the screen is forced to
            // LandscapeLeft. Unknown means no lock and leaves rotation unchanged.
            Screen.autorotateToLandscapeLeft = Screen.autorotateToLandscapeLeft && directionLock == ScreenOrientation.LandscapeLeft;
            Screen.autorotateToLandscapeRight = Screen.autorotateToLandscapeRight && directionLock == ScreenOrientation.LandscapeRight;
            Screen.autorotateToPortraitUpsideDown = Screen.autorotateToPortraitUpsideDown && directionLock == ScreenOrientation.PortraitUpsideDown;
            Screen.autorotateToPortrait = Screen.autorotateToPortrait && directionLock == ScreenOrientation.Portrait;
            
            Screen.orientation = directionLock;
        }
    }
    
    void gameSettings_GameSettingsUpdated (XMLNode settings)
    {
        // Reapplies the lock whenever remote settings change; flags cleared by an earlier lock are
        // never turned back on here.
        CheckDirectionLock();
    }
    
    protected virtual void FirstStageInitialization()
    {
    	SetupGA();
    	
        GA.SettingsGA.Build = APP_VERSION_NUM;
        gameSettings = new DynamicGameSettings();
        // A failing Initialize is only logged, so gameSettings is still non-null and the second
        // stage can subscribe to it even when the settings did not load.
        try
        {
            gameSettings.Initialize();
        }
        catch (Exception e)
        {
            DebugUtils.LogError(e.Message);
        }
    }
}

using System;
using System.Collections;
using DaltaRa.Diagnostics;
using Data;
using UnityEngine;

/// <summary>
/// Engine to hold data for base ColorZen mobile apps 
/// </summary>
public class ColorZenMobileGameEngine : ColorZenGameEngine
{
	/// <summary>
	/// Delegate for when the ping to google for internet is finished. If the delay is long then we will need to adjust the UI after the connection has been made
	/// </summary>
	public event Action<bool> NetworkReachableResult;

    #region Fields

    // A cache for whether the app could ping google the last time we checked
	private DataIntegrityHandler dataIntegrityHandler;
	private bool wasConnectedToInternetLastCheck;
	
	#endregion

	#region Properties

	/// <summary>
	/// Gets or sets the platform specific achievement manager
	/// </summary>
	/// <value>The achievement manager.</value>
	public override PlatformAchievementManager AchievementManager
    {
		get; protected set;
    }

	public DataIntegrityHandler DataIntegrityHandler
	{
		get
		{
			return dataIntegrityHandler;
		}
	}
	
	public bool WasConnectedToInternetLastCheck
	{
		get
		{
			return wasConnectedToInternetLastCheck;
		}
		set
		{
			wasConnectedToInternetLastCheck = value;
		}
	}

    #endregion

    #region Initialization Methods

    static ColorZenMobileGameEngine()
    {
        DebugUtils.LoggedMessage += MobileLoggingHandler;
        DebugUtils.LoggedWarning += MobileWarnLoggingHandler;
        DebugUtils.LoggedError += MobileErrorLoggingHandler;
        DaltaRa.Diagnostics.DebugUtils.LoggedMessage += (sender, e) => MobileLoggingHandler(sender, new DebugUtils.DebugEventArgs(e.Message, e.IsFromUnityRuntime));
        DaltaRa.Diagnostics.DebugUtils.LoggedWarning += (sender, e) => MobileWarnLoggingHandler(sender, new DebugUtils.DebugEventArgs(e.Message, e.IsFromUnityRuntime));
        DaltaRa.Diagnostics.DebugUtils.LoggedError += (sender, e) => MobileErrorLoggingHandler(sender, new DebugUtils.DebugEventArgs(e.Message, e.IsFromUnityRuntime));
    }

    protected override void InitializeEngine()
    {
        this.FirstStageInitialization();
    }

    /// <summary>
    /// Initializes the game loading up sounds and user preferences
    /// </summary>
    protected override void FirstStageInitialization()
    {
        base.FirstStageInitialization();

        // are we on a amazon 
        if( GameSettings.AmazonServicesAvailable )
        {

            bool enableGameplay = false;
            bool enableGameCircleAchievements = GameSettings.GameCircleAchievementsAvailable;
            bool enableWhispersync = GameSettings.WhisperSyncAvailable;
            // may need to enable gameplay if it's causing problems;
            AGSClient.Init( enableGameplay, enableGameCircleAchievements, enableWhispersync );
            
            // Have to check if the service has already become ready instead of relying
            // on the ServiceReadyEvent, which will be sent when the service first becomes ready
            if( AGSClient.IsServiceReady() )
            {
                serviceReadyHandler();
            }
            else
            {
                AGSClient.ServiceReadyEvent        += serviceReadyHandler;
                AGSClient.ServiceNotReadyEvent     += serviceNotReadyHandler;
            }
        }
        else
        {
            SecondStageInitialization();
        }
    }

    protected override void SecondStageInitialization()
    {
        base.SecondStageInitialization();

        InitializeAchievementManager();
        
        // Run the code protection integrity handler
        string deviceId = NativeUtils.GetDeviceIdentifier();
        string gameId = PlayerDataManager.GetUniqueGameIdentifier();
        
        this.dataIntegrityHandler = new DataIntegrityHandler( deviceId, gameId, this );
        this.dataIntegrityHandler.Initialize();
        
        ReferrerCodeChecker.checkReferrerCode();
    }
    #endregion
    #region Services Initialization Event Methods
    
    private void serviceNotReadyHandler( string error )
    {
        Debug.Log( "Amazon Isn't Ready" );

        SecondStageInitialization();
    }
    
    private void serviceReadyHandler()
    {
        Debug.Log( "Amazon Is Ready" );

        SecondStageInitialization();
        if( AchievementManager != null )
        {
            this.AchievementManager.IsReady = true;
        }

        AGSClient.SetPopUpEnabled( true );
        AGSClient.SetPopUpLocation( GameCirclePopupLocation.BOTTOM_CENTER );
    }
    
    #endregion

    #region Methods
    /// <summary>
	/// Checks if we are connected to the outside internet.  Uses Google request. 
    /// Usage : StartCoroutine(myObject.CheckInternetConnectivity());
	/// </summary>
	/// <returns>A coroutine waiting to be executed.</returns>
	public override IEnumerator CheckInternetConnectivity(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		StartCoroutine( CheckInternetConnectivity() );
	}


    /// <summary>
	/// Checks if we are connected to the outside internet.  Uses Google request. 
    /// Usage : StartCoroutine(myObject.CheckInternetConnectivity());
	/// </summary>
	/// <returns>A coroutine waiting to be executed.</returns>
	public override IEnumerator CheckInternetConnectivity()
	{
		if( Application.internetReachability == NetworkReachability.NotReachable )
		{
			WasConnectedToInternetLastCheck = false;
			if (NetworkReachableResult != null)
			{
				NetworkReachableResult( false );
			}

            yield break;
		}
			
        bool result = false;
		float currentTime = 0;
		WWW request = new WWW( "http://www.google.com" );
		while( currentTime < this.networkTimeout && !request.isDone )
		{
			currentTime += Time.deltaTime;
			yield return null;
		}
		
		if( request.isDone && request.error == null )
		{
			result = true;
		}
		request.Dispose();
		
		WasConnectedToInternetLastCheck = result;
		if ( NetworkReachableResult != null )
		{
			NetworkReachableResult( result );
		}
	}
	#endregion

    #region Private Methods
    private void InitializeAchievementManager()
    {
        switch( Application.platform )
        {
        case RuntimePlatform.IPhonePlayer:
            this.AchievementManager = new iOSAchievementManager();
            break;
        case RuntimePlatform.Android:
            if( AppPlatformsExtensions.IsOnPlatform( AppPlatforms.Amazon ) )
            {
                this.AchievementManager = new AmazonAchievementManager();
            }
            else
            {
                this.AchievementManager = new AndroidAchievementManager();
            }
            break;
        default:
            Debug.LogError( "InitializeAchievementManager : unhandled platform" );
            this.AchievementManager = new AndroidAchievementManager();
            break;
        }
    }

	private static void MobileLoggingHandler( object sender, DebugUtils.DebugEventArgs e )
	{
		if ( !e.IsFromUnityRuntime )
		{
			Debug.Log( e.Message );
		}
	}
	
	private static void MobileWarnLoggingHandler( object sender, DebugUtils.DebugEventArgs e )
	{
		if ( !e.IsFromUnityRuntime )
		{
			Debug.LogWarning( e.Message );
		}
	}
	
	private static void MobileErrorLoggingHandler( object sender, DebugUtils.DebugEventArgs e )
	{
		if ( !e.IsFromUnityRuntime )
		{
			Debug.LogError( e.Message );
		}
	}
	#endregion

}

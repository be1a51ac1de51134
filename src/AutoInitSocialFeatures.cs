/*
 * Starts the Twitter and Facebook wrappers once the engine reports the device online, retrying the
 * connectivity check a limited number of times.
 */
using UnityEngine;

public class AutoInitSocialFeatures : MonoBehaviour
{
	const float SOCIAL_INIT_RETRY_TIME = 10f;
	const int SOCIAL_INIT_RETRY_LIMIT = 3;
	
	protected static bool isSocialSystemInitialized = false;

	private ColorZenMobileGameEngine engine;
	private int initRetryCount = 0;
	
	void Start()
	{
		engine = ColorZenGameEngine.Instance as ColorZenMobileGameEngine;
		if (!isSocialSystemInitialized)
		{			
			engine.NetworkReachableResult += HandleNetworkReachableResult;
			engine.StartCoroutine(engine.CheckInternetConnectivity());
		}
	}
	
	/// <summary>
	/// Each false result starts another check until initRetryCount reaches 3, so there are at most
	/// four checks; success or giving up unsubscribes the handler. The retry count belongs to this
	/// instance, while the initialized flag is shared.
	/// </summary>
	private void HandleNetworkReachableResult(bool isReachable)
	{
		if (isReachable)
		{
			InitSocialPlugins();
			isSocialSystemInitialized = true;
			engine.NetworkReachableResult -= HandleNetworkReachableResult;
		}
		else if (initRetryCount < SOCIAL_INIT_RETRY_LIMIT)
		{
			initRetryCount++;
			engine.StartCoroutine(engine.CheckInternetConnectivity(SOCIAL_INIT_RETRY_TIME));
		}
		else
		{
			engine.NetworkReachableResult -= HandleNetworkReachableResult;
		}
	}
	
	private void InitSocialPlugins()
	{
		TwitterWrapper.Init();
		FacebookWrapper.Init();
	}
}

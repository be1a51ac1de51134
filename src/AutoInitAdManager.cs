/*
 * Boots the ad networks once per run after a delay, choosing all networks or MediaBrix alone from
 * the network state seen at Start.
 */
using UnityEngine;
using System.Collections;


public class AutoInitAdManager : MonoBehaviour
{
	private static bool isAdSystemInitialized = false;
	
	public bool wifiOnly = false;
	public float adInitDelay = 2.5f;
	
	public void Start()
	{
		if (!isAdSystemInitialized)
		{
			//figure whether we're wifi only and use that as the corountine start condition
			bool startAds = false;
			
			// With wifiOnly set, only a local-area connection counts; without one, the coroutine
			// still runs but boots MediaBrix alone with flags 4.
			if (wifiOnly && Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				startAds = true;	
			}
			else if (!wifiOnly)
			{
				startAds = true;
			}
			
			//start up the coroutine
			ColorZenGameEngine.Instance.StartCoroutine(DelayedAdStart(adInitDelay, startAds));
		}
	}
	
	IEnumerator DelayedAdStart(float delay, bool isBootingUpAll)
	{
		yield return new WaitForSeconds(delay);
		if (isBootingUpAll)
		{
			AdRewardManager.bootUpAllAdProviders();
		}
		else
		{
			AdRewardManager.bootUpAdProvider(AdProviders.MediaBrix, AdLoadFlags.AD_LOAD_REWARDS);
		}
        isAdSystemInitialized = true;
	}
}

/*
 * Switches between two optional GameObjects depending on whether an ad of AssociatedAdType is
 * available. It checks in Start and, if updateOnEveryFrame is set, every frame. A failed check
 * boots all ad providers and, until recheckedAds is set, schedules a recheck after
 * RECHECK_AD_AVAILABLE_TIME seconds. Updated fires only when one of the state objects actually
 * changes its active flag. Start also logs one availability stat.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;

public class DisableIfNoAdsAvailable : MonoBehaviour 
{
	private const float RECHECK_AD_AVAILABLE_TIME = 3f; 
	
	public AdTypes AssociatedAdType;
	public GameObject adsAvailibleState = null;
	public GameObject noAdsAvailibleState = null;
	public bool updateOnEveryFrame = false;
	
	/// <summary>
	/// Set by the delayed recheck. After that, failed checks only log and start no more rechecks.
	/// </summary>
	private bool recheckedAds = false;

	public event EventHandler<EventArgs> Updated;
	
	#region Unity Lifecycle Methods
	void Start () {
		debugDisAd("Disable if no ads available on object : " + this.name);
		recheckedAds = false;
		bool availabilityResult = determineIfAdsAvailable();
		SetChunkState(availabilityResult);
		logAdAvailabilityStat(availabilityResult);
	}

	void Update() {
		if (updateOnEveryFrame) {
			bool availabilityResult = determineIfAdsAvailable();
			SetChunkState(availabilityResult);
		}
	}
	#endregion
	
	#region Private Custom Methods
		
	private bool determineIfAdsAvailable() {
		bool bIsAvailable = true;
		// A miss reports false right away, even though booting the providers may make ads
		// available at the delayed recheck.
		if (!AdRewardManager.isAnyAdAvailable(AssociatedAdType)) {
			debugDisAd("Going to boot up all ad providers");
			AdRewardManager.bootUpAllAdProviders();
			
			//might mean ad network is not yet added at game start
			bIsAvailable = false;

			if (!recheckedAds) {
				debugDisAd("Couldn't find ads but going to recheck");
				//retry
				StartCoroutine(recheckAdsAvailable());
			} else {
				debugDisAd("Couldn't find ads after recheck");
			}
		} else {
			if (recheckedAds) {
				debugDisAd("Recheck success");
			} else {
				debugDisAd("Ads initially available");
			}
		}
		return bIsAvailable;
	}

	private void SetChunkState(bool isAdAvailable) {
		// The change test reads activeSelf before SetActive. For example, with adsAvailibleState
		// active and isAdAvailable false, changed becomes true and Updated fires. Calling again
		// with false changes nothing and fires nothing.
		bool changed = false;
		// if there's an object representing active state, enable it if ad is available
		if (adsAvailibleState != null) {
			changed = adsAvailibleState.activeSelf != isAdAvailable;
			adsAvailibleState.SetActive(isAdAvailable);
		}
		// if there's an object representing inactive state, enable it if ad is not available
		if (noAdsAvailibleState != null) {
			changed = (changed || noAdsAvailibleState.activeSelf != !isAdAvailable);
			noAdsAvailibleState.SetActive(!isAdAvailable);
		}

		if (changed) {
			OnUpdated();
		}
	}

	private void OnUpdated() {
		if (Updated != null) {
			Updated(this, System.EventArgs.Empty);
		}
	}

	private void debugDisAd(string message) {
	}
	#endregion

	#region Coroutines
	private IEnumerator recheckAdsAvailable() {
		// Runs after the delay, marks that a recheck has happened, and applies the new result. The
		// stat logged in Start is not logged again.
		debugDisAd("Going to recheck in 3 seconds");
		yield return new WaitForSeconds(RECHECK_AD_AVAILABLE_TIME);
		
		debugDisAd("Timer done, about to recheck");
		recheckedAds = true;
		bool availabilityResult = determineIfAdsAvailable();
		SetChunkState(availabilityResult);
	}
	#endregion

	#region Stat Logging
	private void logAdAvailabilityStat(bool bAdsAvailable) {
		if (bAdsAvailable) {
			StatLogger.getInstance().logAdAvailable(this.gameObject.name);
		} else {
			// An unavailable ad is logged as offline when the device has no network reachability,
			// and as out of inventory otherwise.
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				StatLogger.getInstance().logAdUnavailableOffline(this.gameObject.name);
			} else {
				StatLogger.getInstance().logAdUnavailableOutOfInventory(this.gameObject.name);
			}
		}
	}
	#endregion
}

/*
 * The AdColony ad source of the game's reward ads: one object kept across scenes, which shows
 * through the native AdColony bridge, found by name as the ad service's AdColony provider finds
 * it. The bridge's finished-video answer reports through AdViewComplete with this AdColony object
 * as sender.
 */
using System;
using DaltaRa.Ads;
using DaltaRa.Ads.AdColony;
using UnityEngine;

namespace Ads
{
	public class AdColonyProvider : AdColony, IAdProvider
	{
		public static string
			appID = "YOUR_ADCOLONY_APP_ID",
			zoneID = "YOUR_ADCOLONY_ZONE_ID";

		private static AdColonyProvider instance;

		private int adsTypesToLoad = AdLoadFlags.AD_LOAD_NONE;
		private INativeAdColony nativeAdColony;
		private AdTypes shownAdType;

		public event EventHandler<AdViewResult> AdViewComplete;

		public static IAdProvider ProviderInstance
		{
			get
			{
				if (instance == null)
				{
					GameObject go = new GameObject("AdColonyProvider");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<AdColonyProvider>();
				}
				return instance;
			}
		}

		public void Initialize()
		{
			Type bridgeType = Type.GetType("SELDELORAdColonyPlugin");
			if (bridgeType != null)
			{
				nativeAdColony = gameObject.AddComponent(bridgeType) as INativeAdColony;
			}
			if (nativeAdColony != null)
			{
				nativeAdColony.SetOnVideoFinishedDelegate(OnVideoFinished);
				nativeAdColony.InitializeAdProvider(new AdColonyZone(zoneID, appID, "Android", new AdUnit("Views", "1")));
			}
		}

		public void SetAdsTypesToLoad(int loadFlags)
		{
			adsTypesToLoad = loadFlags;
		}

		public bool IsAdReady(AdTypes adType)
		{
			return nativeAdColony != null && (adsTypesToLoad & LoadFlagFor(adType)) != 0 && nativeAdColony.IsAdAvailable(zoneID);
		}

		public void ShowAd(AdTypes adType, AdRewardTypes rewardType, int rewardAmount)
		{
			shownAdType = adType;
			nativeAdColony.ShowAd(zoneID);
		}

		private static int LoadFlagFor(AdTypes adType)
		{
			switch (adType)
			{
				case AdTypes.Views: return AdLoadFlags.AD_LOAD_VIEWS;
				case AdTypes.Rewards: return AdLoadFlags.AD_LOAD_REWARDS;
				default: return AdLoadFlags.AD_LOAD_FLEX;
			}
		}

		private void OnVideoFinished(bool showed)
		{
			if (AdViewComplete != null)
			{
				AdViewComplete(this, new AdViewResult(shownAdType, showed, !showed));
			}
		}
	}
}

/*
 * The AdColony ad source of the game's reward ads: one object kept across scenes. A video loads
 * for the ad types asked for, and a shown video reports through AdViewComplete with this AdColony
 * object as sender; a video that was not loaded fails to show.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Ads
{
	public class AdColonyProvider : AdColony, IAdProvider
	{
		private static AdColonyProvider instance;

		private int adsTypesToLoad = AdLoadFlags.AD_LOAD_NONE;
		private bool videoLoaded = false;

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
			StartCoroutine(LoadVideo());
		}

		public void SetAdsTypesToLoad(int loadFlags)
		{
			adsTypesToLoad = loadFlags;
		}

		public bool IsAdReady(AdTypes adType)
		{
			return videoLoaded && (adsTypesToLoad & LoadFlagFor(adType)) != 0;
		}

		public void ShowAd(AdTypes adType, AdRewardTypes rewardType, int rewardAmount)
		{
			StartCoroutine(PlayVideo(adType));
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

		private IEnumerator LoadVideo()
		{
			yield return null;
			videoLoaded = true;
		}

		private IEnumerator PlayVideo(AdTypes adType)
		{
			bool ready = IsAdReady(adType);
			videoLoaded = false;
			yield return null;
			if (AdViewComplete != null)
			{
				AdViewComplete(this, new AdViewResult(adType, ready, !ready));
			}
			StartCoroutine(LoadVideo());
		}
	}
}

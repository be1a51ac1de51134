/*
 * Contract for an ad source: initialize it, set which types to load, check readiness and show an
 * ad, then AdViewComplete reports the result.
 */
using System;
using DaltaRa.Ads;


public interface IAdProvider
{
	event EventHandler<AdViewResult> AdViewComplete;

	void Initialize();

	void SetAdsTypesToLoad(int loadFlags);

	bool IsAdReady(AdTypes adType);

	void ShowAd(AdTypes adType, AdRewardTypes rewardType, int rewardAmount);

}

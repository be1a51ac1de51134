/*
 * Native AdColony bridge: initialize it with a zone, register a bool callback for finished videos,
 * check availability overall or per zone id, and show an ad by zone id.
 */
using System;

namespace DaltaRa.Ads.AdColony
{
	/// <summary>
	/// An interface for the AdColony native calls.
	/// </summary>
	public interface INativeAdColony
	{
		void InitializeAdProvider(AdColonyZone activeZone);

		void SetOnVideoFinishedDelegate(Action<bool> eventHandler);

		bool IsAdAvailable();

		bool IsAdAvailable(string zone_id);

		bool ShowAd(string zone_id);
	}
}

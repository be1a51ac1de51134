/*
 * Contract for an ad network. Initialize takes AdSettings, Initialized reports when setup has
 * finished, IsAdReady checks one type, and ShowAd displays it, with AdViewComplete carrying the
 * outcome. The MediaBrix variables for ShowAd default to null and the placement defaults to an
 * empty string, so callers may pass only the ad type.
 */
using System;
using DaltaRa.Ads.MediaBrix;
using DaltaRa.Settings;

namespace DaltaRa.Ads
{
	public interface IAdsProvider
	{
		/// <summary>
		/// An event to let our application know that the ad view is done so that sound can be turned back on, and so that
		/// our game stuff can be faded back in if necessary.
		/// </summary>
		event EventHandler<AdResultArgs> AdViewComplete;

		/// <summary>
		/// Initialize the ad provider.
		/// </summary>
		void Initialize(AdSettings adSettings);

		/// <summary>
		/// Indicates whether this IAdsProvider has been fully initialized yet.
		/// </summary>
		bool Initialized
		{
			get;
		}

		/// <summary>
		/// Indicates if there is an ad of the given type loaded
		/// </summary>
		bool IsAdReady(AdTypes adType);

		/// <summary>
		/// Shows an ad of the given type.
		/// </summary>
		void ShowAd(AdTypes adType, MediaBrix.MBVars mediaBrixVars = null, string placementValue = "");
	}
}

/*
 * Bit flags, so several ad types combine; for example, Interstitial | Rewards is 5, and None is 0.
 */
using System;

namespace DaltaRa.Ads
{
	/// <summary>
	/// Used for determining which Ad to show to the user (Supersonic v9).
	/// Adding the value "Unknown" will cause an "impression issue" with Supersonic.
	/// </summary>
	[Flags]
	public enum AdTypes
	{
		None			= 0,
		Interstitial	= 1 << 0,
		Views			= 1 << 1,
		Rewards			= 1 << 2,
	}
}

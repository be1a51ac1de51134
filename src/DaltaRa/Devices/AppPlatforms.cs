/*
 * Uses the same byte flag values as Data.AppPlatforms but is a separate type, so converting
 * between the two needs an explicit cast. For example, Android | Amazon is 6.
 */
using System;

namespace DaltaRa.Devices
{
	/// <summary>
	/// The Flags of Game Center providers for which devices will broadcast and listen for available matches.
	/// This is handy on multiple levels, so useful that we can keep it.
	/// </summary>
	[Flags]
	public enum AppPlatforms : byte
	{
		None		= 0,
		Apple		= 1 << 0,
		Android		= 1 << 1,
		Amazon		= 1 << 2,
	}
}

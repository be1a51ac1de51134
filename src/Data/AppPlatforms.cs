/*
 * Bit flags in one byte, so several platforms combine; for example, Apple | Amazon is 5, and None
 * is 0.
 */
using System;

namespace Data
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

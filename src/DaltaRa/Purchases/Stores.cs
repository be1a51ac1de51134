/*
 * Bit flags let one byte name several stores; for example, iTunes | GooglePlay is 3.
 */
using System;

namespace DaltaRa.Purchases
{
	/// <summary>
	/// The Flags of in-app purchase stores that we might support.
	/// </summary>
	[Flags]
	public enum Stores : byte
	{
		None		= 0,
		iTunes		= 1 << 0,
		GooglePlay	= 1 << 1,
		Amazon		= 1 << 2
	}
}

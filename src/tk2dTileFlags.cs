/*
 * The flags sit in bits 24 to 26, so they can be OR'd onto values below 1 << 24 without clashing.
 * For example, FlipX | Rot90 is 0x05000000.
 */
using System;
using UnityEngine;

[Flags]
public enum tk2dTileFlags
{
	None = 0,
	FlipX = 1 << 24,
	FlipY = 1 << 25,
	Rot90 = 1 << 26,
};

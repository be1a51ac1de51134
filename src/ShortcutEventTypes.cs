/*
 * These are bit flags that can combine, so PanelUpdate | SetIndex equals 3, and None is 0.
 */
using System;

[Flags]
public enum ShortcutEventTypes : byte
{
	None		= 0,
	PanelUpdate	= 1 << 0,
	SetIndex	= 1 << 1
}

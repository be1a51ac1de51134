/*
 * Names two modes, DEFAULT and SKIP_UPSELL, with DEFAULT as the zero value.
 */
using UnityEngine;

internal enum FailScrimState
{
	DEFAULT,
	SKIP_UPSELL
}

/// <summary>
/// Names three video zone kinds: None (the zero default), Interstitial and V4VC.
/// </summary>
public enum ADCVideoZoneType
{
	None,
	Interstitial,
	V4VC
}

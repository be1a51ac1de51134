/// <summary>
/// An enum for controlling the scroll states.
/// </summary>
public enum ScrollState
{
	/// <summary>
	/// This is the zero value, so a default ScrollState is idle, neither scrolling nor snapping.
	/// </summary>
	IDLE,
	SCROLLING,
	SNAPPING
}

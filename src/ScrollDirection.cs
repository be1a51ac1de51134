/// <summary>
/// An emum for controlling the scroll directions.
/// </summary>
public enum ScrollDirection
{
	/// <summary>
	/// This is the zero value, so a default ScrollDirection is forwards.
	/// </summary>
	FORWARDS,
	BACKWARDS
}

/// <summary>
/// An enum for managing the scroll directions.
/// </summary>
public enum ListDirection
{
	/// <summary>
	/// This is the zero value, so a default ListDirection is horizontal.
	/// </summary>
	Horizontal,
	Vertical
}

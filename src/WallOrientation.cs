/// <summary>
/// A two-way choice: LEFT, which is the zero default, or RIGHT.
/// </summary>
public enum WallOrientation
{
	LEFT,
	RIGHT	
}

/// <summary>
/// Holds one Unity color in a public field, with no other members.
/// </summary>
public class CombinationResult {
	public UnityEngine.Color color;
}

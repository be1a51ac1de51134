/*
 * Static holder that carries one color between scenes; the property only reads and writes its
 * private field.
 */
using UnityEngine;

/// <summary>
/// Level color transition manager.
/// </summary>
public static class LevelColorTransitionManager
{
	static private Color previousLevelVictoryColor;

	public static Color previousLevelColor {
		get {
			return previousLevelVictoryColor;
		}
		set {
			previousLevelVictoryColor = value;
		}
	}

}

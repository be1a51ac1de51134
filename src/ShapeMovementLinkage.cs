/*
 * Links a Shape to a bit-flag set of axis movement types, and logs an error when one axis gets
 * both its normal and mirror flags.
 */
using UnityEngine;

public class ShapeMovementLinkage  {
	/// <summary>
	/// Each value is a distinct power of two, so flags combine with bitwise OR.
	/// </summary>
	public const int	MOVEMENT_X_NORMAL		= 1;
	public const int	MOVEMENT_Y_NORMAL		= 2;
	public const int	MOVEMENT_X_MIRROR		= 4;
 	public const int	MOVEMENT_Y_MIRROR		= 8;
	public const int	MOVEMENT_X_MOVES_Y		= 16;
	public const int	MOVEMENT_Y_MOVES_X		= 32;
 	public const int	MOVEMENT_X_MIRRORS_Y	= 64;
	public const int	MOVEMENT_Y_MIRRORS_X	= 128;

	Shape	linkedShape;
	int		movementAxes;

	// reterns and sets shape reference
	public Shape LinkedShape {
		get { return linkedShape; }
		set { linkedShape = value; }
	}

	// returns and sets movement type for both axes
	public int MovementAxes {
		get { return movementAxes; }
		set { 
			movementAxes = value; 
			// Example: 1 | 4 = 5 sets both X flags and logs the error, yet 5 stays stored because
			// the assignment comes first.
			if((movementAxes & MOVEMENT_X_NORMAL) == MOVEMENT_X_NORMAL && (movementAxes & MOVEMENT_X_MIRROR) == MOVEMENT_X_MIRROR
			|| (movementAxes & MOVEMENT_Y_NORMAL) == MOVEMENT_Y_NORMAL && (movementAxes & MOVEMENT_Y_MIRROR) == MOVEMENT_Y_MIRROR)
				Debug.LogError("Linkage has conflicting axis declarations!");
		}
	}
}

/// <summary>
/// The three types of geometry in the game
/// </summary>
public enum ShapeType : int
{
	/// <summary>
	/// The enum is int-backed, so casts give Primitive 0, Triangle 1 and OtherBlender 2.
	/// </summary>
	Primitive,
	Triangle,
	OtherBlender
};

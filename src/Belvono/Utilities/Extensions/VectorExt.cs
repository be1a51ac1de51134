/*
 * Converts between Vector2 and Vector3, dropping z one way and setting z to 0 the other.
 */
using UnityEngine;

namespace Belvono.Utilities.Extensions
{
	public static class VectorExt
	{
		public static Vector2 ToVector2(this Vector3 val)
		{
			return new Vector2(val.x, val.y);
		}
		public static Vector3 ToVector3(this Vector2 val)
		{
			return new Vector3(val.x, val.y, 0f);
		}
	}
}

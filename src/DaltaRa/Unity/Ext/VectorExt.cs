/*
 * Converts between Unity 2D and 3D vectors: going to 2D drops z, and going to 3D always sets z to
 * 0.
 */
using UnityEngine;

namespace DaltaRa.Unity.Ext
{
    public static class VectorExt
    {
        public static Vector2 ToVector2(this Vector3 val)
        {
            return new Vector2(val.x, val.y);
        }

        public static Vector3 ToVector3(this Vector2 val)
        {
            return new Vector3(val.x, val.y, 0);
        }
    }
}

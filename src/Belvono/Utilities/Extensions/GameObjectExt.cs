/*
 * GameObject helpers of the Belvono utilities.
 */
using UnityEngine;

namespace Belvono.Utilities.Extensions
{
    public static class GameObjectExt
    {
        /// <summary>
        /// Length in seconds of the longest animation clip held by the object or its active children.
        /// </summary>
        public static float GetLongestAnimTimeInChildren(this GameObject val)
        {
            float longest = 0f;
            foreach (Animation animation in val.GetComponentsInChildren<Animation>())
            {
                foreach (AnimationState state in animation)
                {
                    longest = Mathf.Max(longest, state.length);
                }
            }
            return longest;
        }
    }
}

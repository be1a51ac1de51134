/*
 * Coroutines that animate objects over time.
 */
using System.Collections;
using UnityEngine;

namespace Common.Utilities
{
    public class AnimationHelper
    {
        /// <summary>
        /// Moves the object to the target over the given seconds, easing in and out (smooth step),
        /// in local space when useLocalPosition is set and in world space otherwise.
        /// </summary>
        public IEnumerator TranslateOverTimeSmoothStep(GameObject target, Vector3 destination, float seconds, bool useLocalPosition)
        {
            Vector3 start = useLocalPosition ? target.transform.localPosition : target.transform.position;
            float elapsed = 0f;
            while (elapsed < seconds)
            {
                elapsed += Time.deltaTime;
                float t = Mathf.SmoothStep(0f, 1f, elapsed / seconds);
                Vector3 position = Vector3.Lerp(start, destination, t);
                if (useLocalPosition)
                {
                    target.transform.localPosition = position;
                }
                else
                {
                    target.transform.position = position;
                }
                yield return null;
            }
        }
    }
}

/*
 * Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network is reached. A placement
 * loads when first asked about and is ready from the next frame; showing a ready placement
 * finishes one frame later through the result callback, and the placement loads again.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private const string DefaultPlacement = "video";
        private static readonly Dictionary<string, int> loadedAtFrame = new Dictionary<string, int>();
        private static MonoBehaviour runner;

        public static bool IsReady() { return IsReady(DefaultPlacement); }

        public static bool IsReady(string placementId)
        {
            int frame;
            if (!loadedAtFrame.TryGetValue(placementId, out frame))
            {
                loadedAtFrame[placementId] = Time.frameCount;
                return false;
            }
            return Time.frameCount > frame;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            bool ready = IsReady(placementId);
            if (ready) loadedAtFrame[placementId] = Time.frameCount;
            if (runner == null)
            {
                var go = new GameObject("UnityAds");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<MonoBehaviour>();
            }
            runner.StartCoroutine(Finish(ready ? ShowResult.Finished : ShowResult.Failed, showOptions));
        }

        private static IEnumerator Finish(ShowResult result, ShowOptions options)
        {
            yield return null;
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }
    }
}

/*
 * Android-only native calls: the install referrer that Google Play handed to the app, or null.
 */
using UnityEngine;

public static class AndroidNativeUtils
{
    public static string GetGoogleAnalyticsReferrerCode()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return null;
        }
        using (AndroidJavaClass referrer = new AndroidJavaClass(TrackedBundleVersion.bundleIdentifier + ".NativeUtils"))
        {
            return referrer.CallStatic<string>("getInstallReferrer");
        }
    }
}

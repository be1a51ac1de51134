/*
 * Device facts the native side gives: the device identifier and the device locale ("fr_CA").
 */
using UnityEngine;

public static class NativeUtils
{
    public static string GetDeviceIdentifier()
    {
        if (Application.isEditor && !string.IsNullOrEmpty(EditorNativeUtils.DebugId))
        {
            return EditorNativeUtils.DebugId;
        }
        return SystemInfo.deviceUniqueIdentifier;
    }

    public static string GetDeviceLocale()
    {
        using (AndroidJavaClass locale = new AndroidJavaClass("java/util/Locale"))
        {
            return locale.CallStatic<AndroidJavaObject>("getDefault").Call<string>("toString");
        }
    }
}

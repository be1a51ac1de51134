/*
 * Extension helpers for the AppPlatforms flags enum that test and combine flags, check them
 * against the running device and convert to and from strings. IsOnPlatform reads Unity's
 * Application.platform, so its answer depends on the device the code runs on.
 */
namespace Data
{
    using System;
    using UnityEngine;

    public static class AppPlatformsExtensions
    {
        public static bool HasAppPlatform(this AppPlatforms current, AppPlatforms comparison)
        {
            // True only when every flag in comparison is also set in current.
            return (current & comparison) == comparison;
        }

        public static bool IsOnPlatform(this AppPlatforms current)
        {
            // This is fixed to false, so the Amazon flag never matches here and an Android device
            // is checked against the Android flag instead.
            bool isAmazonBuild = false;
            bool isAmazon = isAmazonBuild && current.HasAppPlatform(AppPlatforms.Amazon);
            bool isAndroid = !isAmazonBuild && Application.platform == RuntimePlatform.Android && current.HasAppPlatform(AppPlatforms.Android);
            bool isiOS = Application.platform == RuntimePlatform.IPhonePlayer && current.HasAppPlatform(AppPlatforms.Apple);

            return isAmazon || isAndroid || isiOS;
        }

        public static AppPlatforms AddPlatforms(this AppPlatforms current, AppPlatforms newPlatforms)
        {
            return newPlatforms | current;
        }

        public static string ConvertToString(this AppPlatforms current)
        {
            return current.ToString();
        }

        public static AppPlatforms ConvertToAppPlatformsEnum(this string platforms)
        {
            AppPlatforms retVal;
            try
            {
                // Parsing ignores case; an unknown name throws ArgumentException, which is caught
                // below and turned into None.
                retVal = (AppPlatforms)Enum.Parse(typeof(AppPlatforms), platforms, true);
            }
            catch (ArgumentException)
            {
                retVal = AppPlatforms.None;
                DaltaRa.Diagnostics.DebugUtils.LogError("Please use the format \"Apple|Android|Amazon\" for parsing the AppPlatform enum!");
            }
            return retVal;
        }
    }
}

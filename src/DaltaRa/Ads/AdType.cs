/*
 * Parses and combines AdTypes flag values, and wraps one parsed type set with a numeric priority
 * and the provider assigned to it.
 */
using System;

using DaltaRa.Diagnostics;
using DaltaRa.Devices;

namespace DaltaRa.Ads
{
    /// <summary>
    /// Helpers for combining, testing and parsing ad types.
    /// </summary>
    public static class AdTypesExtensions
    {
        public static bool HasAdType(this AdTypes current, AdTypes comparison)
        {
            // True only if every bit of comparison is set. For example, Views|Rewards has Views,
            // but Views lacks Views|Rewards; a comparison of None is always true.
            return (current & comparison) == comparison;
        }

        public static AdTypes AddAdType(this AdTypes current, AdTypes newTypes)
        {
            return current | newTypes;
        }

        public static string ConvertToString(this AdTypes current)
        {
            return current.ToString();
        }

        public static AdTypes ConvertToAdTypesEnum(string adTypes)
        {
            AdTypes retValue;
            try
            {
                // Parsing ignores case and combines comma-separated names, so "Views, Rewards"
                // gives Views|Rewards. A null or unknown name throws an ArgumentException (null
                // throws its subclass), which the catch below handles.
                retValue = (AdTypes)Enum.Parse(typeof(AdTypes), adTypes, true);
            }
            catch (ArgumentException)
            {
                retValue = AdTypes.None;
                DebugUtils.LogError("Please use the format \"Interstitial, Views, Rewards\" for parsing the AdTypes enum!");
            }
            return retValue;
        }
    }

    /// <summary>
    /// Container for ad type.
    /// </summary>
    public class AdUnit
    {

        #region Ctor
        public AdUnit(string adTypes, string priority)
        {
            AdType = AdTypesExtensions.ConvertToAdTypesEnum(adTypes);

            int tempPriority;
            // A missing or non-numeric priority falls back to int.MaxValue, which
            // AdProviderData.Priority picks only when no unit has a smaller value.
            if (!int.TryParse(priority, out tempPriority))
                tempPriority = int.MaxValue;
            Priority = tempPriority;

        }
        #endregion
        #region Properties
        
        public AdTypes AdType { get; private set; }

        public int Priority { get; private set; }

        public IAdsProvider Provider { get; internal set; }
        #endregion

    }
}

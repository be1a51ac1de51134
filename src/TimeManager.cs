/*
 * Converts between Unix timestamps in whole seconds and DateTime values, measuring from the UTC
 * Unix epoch in both directions.
 */
using UnityEngine;
using System;

/// <summary>
/// Time manager.
/// </summary>
public class TimeManager
{
    /// <summary>
    /// Currents the Unix time stamp.IN SECONDS! Not milliseconds
    /// </summary>
    /// <returns>The unix time stamp.</returns>
    public static ulong CurrentUnixTimeStamp()
    {
        bool debug = false;

        ulong unixReturnTime = 0;

        if (debug)
        {
            unixReturnTime = (ulong)ColorZenGameEngine.Instance.debugTime;
        }
        else
        {
          // Casting TotalSeconds to ulong drops the fraction, so 12.9 elapsed seconds become 12.
          unixReturnTime = (ulong)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc)).TotalSeconds;
        }

        return unixReturnTime;
    }

    public static ulong DateTimeToUnixTimestamp(System.DateTime dateTime)
    {
        return (ulong)(dateTime - new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc)).TotalSeconds; ;
    }

    public static DateTime UnixTimestampToDateTime(ulong unixTimestamp)
    {
        System.DateTime unixYear0 = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        // The result is converted to the device's local time zone, so the same timestamp shows
        // different clock times in different zones.
        return unixYear0.AddSeconds(unixTimestamp).ToLocalTime();
    }

    public static string UnixTimestampToDateString (ulong unixTimestamp)
    {
        
        DateTime dateTime = UnixTimestampToDateTime(unixTimestamp);
        
        // The custom format leaves month and day unpadded and uses a 24-hour clock; the slash is
        // replaced by the current culture's date separator.
        return string.Format("{0:yyyy/M/d HH:mm:ss}", dateTime);
    }
}

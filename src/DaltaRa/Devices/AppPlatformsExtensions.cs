/*
 * Helpers for the AppPlatforms enum, treated as a byte bit mask: testing whether flags are set,
 * combining masks, matching a mask against the running Unity platform, and parsing a mask from
 * text. Parsing falls back to None and logs an error when the text is not understood.
 */
using UnityEngine;
using System;
using DaltaRa.Diagnostics;


namespace DaltaRa.Devices
{
	public static class AppPlatformsExtensions
	{
	
		public static bool HasAppPlatform(this AppPlatforms current, AppPlatforms comparison)
		{
			// True only when every bit of comparison is also set in current; for example, current
			// Apple|Android with comparison Apple gives true.
			return ((((byte)comparison) & ((byte)current)) == ((byte)comparison));	
		}
		
		public static bool IsOnPlatform(this AppPlatforms current)
		{
			bool valueToReturn = false;
			// Only the Android and iPhone runtimes are tested, so other flags never make this
			// true.
			valueToReturn |= current.HasAppPlatform(AppPlatforms.Android) && Application.platform == RuntimePlatform.Android;
			valueToReturn |= current.HasAppPlatform(AppPlatforms.Apple) && Application.platform == RuntimePlatform.IPhonePlayer;
			return valueToReturn;
		}
		
		public static AppPlatforms AddPlatforms(this AppPlatforms current, AppPlatforms newPlatforms)
		{
			return (AppPlatforms)((byte)newPlatforms | (byte)current);	
		}
		
		public static string ConvertToString(this AppPlatforms current)
		{
			return current.ToString();
		}
		
		public static AppPlatforms ConvertToAppPlatformsEnum(string platforms)
		{
			AppPlatforms platformsEnum;
			try 
			{
				// The match is case-insensitive, and a comma-separated list such as "apple,
				// android" parses to the combined flags.
				platformsEnum = (AppPlatforms)Enum.Parse(typeof(AppPlatforms), platforms, true);
			}
			catch (ArgumentException)
			{
				platformsEnum = AppPlatforms.None;
				DebugUtils.LogError("Please use the format \"Apple, Android, Amazon\" for parsing the AppPlatform enum!");
			}
			return platformsEnum;
		}
	}
}

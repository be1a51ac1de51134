/*
 * Event data that hands listeners the DynamicSettings object whose settings were just loaded or
 * refreshed.
 */
namespace DaltaRa.Settings
{
	using System;
	
	public class SettingsEventArgs : EventArgs
	{
		public SettingsEventArgs(DynamicSettings settings)
		{
			this.GameSettings = settings;
		}

		public DynamicSettings GameSettings
		{
			get;
			private set;
		}
	}
}

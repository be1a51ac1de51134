/*
 * Holds the AdColony app and zone identifiers for one ad target, on top of the platform mask and
 * ad unit kept by the base class.
 */
#region using
#endregion

namespace DaltaRa.Ads.AdColony
{
    public class AdColonyZone 
	: AdTarget
	{
		#region Ctors
		public AdColonyZone(string zoneID
			, string appID, string supportedPlatforms, AdUnit prop)
		: base(supportedPlatforms, prop) 
		{
            ZoneID = zoneID;
			AppID = appID;
		}
		#endregion

        #region Properties
		

		public string AppID { get; private set; }
		public string ZoneID { get; private set; }
		#endregion
	}
}

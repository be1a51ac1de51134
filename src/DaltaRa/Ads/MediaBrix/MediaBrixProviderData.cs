/*
 * Holds MediaBrix provider settings, adding an app ID and server URL, which
 * MediaBrixProvider.Initialize sends to the native plugin.
 */
using System.Collections.Generic;
using DaltaRa.Settings;

namespace DaltaRa.Ads.MediaBrix
{
    public class MediaBrixProviderData : AdProviderData
    {
        public MediaBrixProviderData(
            string name,
            List<AdUnit> props,
            string appID,
            string serverUrl) : base(name, props)
        {
            this.AppID = appID;
            this.ServerUrl = serverUrl;            
        }

        public string AppID { get; private set; }
        public string ServerUrl { get; private set; }
    }
}

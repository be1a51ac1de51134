/*
 * Drives an AdColony native plugin component for view ads and turns its finish callback into
 * AdViewComplete events. Initialize must run first, because it sets the active zone and the
 * container GameObject that IsAdReady, ShowAd and Initialized all query. ProviderInstance lazily
 * creates one shared instance. In the editor, showing an ad completes at once and the provider
 * always reports itself initialized.
 */
#region Using references
using UnityEngine;

using System;

using DaltaRa.Ads.AdColony;
using DaltaRa.Settings;
using DaltaRa.Diagnostics;
using DaltaRa.Unity.Ext;
using AdType = DaltaRa.Ads.AdTypes;
#endregion

namespace DaltaRa.Ads
{
	public class AdColonyProvider : IAdsProvider
	{
		#region Ctor
		public AdColonyProvider()
		{
		}
		#endregion
		
		#region IAdsProvider implementation
		public event EventHandler<AdResultArgs> AdViewComplete;
		public void Initialize(AdSettings settings)
		{
			initialized = false;
			
			Component nativePlugin = null;
			
			// This is stored before plugin setup so that ZoneID and AppID, which the other members
			// read, reflect this zone; a null zone makes both return empty strings.
			this.activeZone = settings.ActiveZone;
			
			
			INativeAdColony nativeAdColony = null;
            // Type.GetType returns null when no type of that name is found, and that sends setup
            // to the placeholder branch below.
            System.Type genericClass = Type.GetType("SELDELORAdColonyPlugin");
            if (genericClass != null)
            {
                nativePlugin = UnityEngine.Object.FindObjectOfType(genericClass) as Component;
                nativeAdColony = nativePlugin as DaltaRa.Ads.AdColony.INativeAdColony;
                // If the scene has no instance, or the found one doesn't implement the interface,
                // the component is added to the settings' parent object.
                if (nativeAdColony == null)
                {
                    nativePlugin = settings.ParentSettings.gameObject.AddComponent("SELDELORAdColonyPlugin");
                    nativeAdColony = nativePlugin as DaltaRa.Ads.AdColony.INativeAdColony;
                }
            }
            else
                nativeAdColony = null;

			if (nativeAdColony != null)
            {
                Action<bool> callback = AdColonyForwardCallback;
                nativeAdContainer = nativePlugin.gameObject;
                
                // On this path initialized stays false; the Initialized property sets it once the
                // plugin reports the zone available.
                nativeAdColony.SetOnVideoFinishedDelegate(callback);
				nativeAdColony.InitializeAdProvider(activeZone);
                
			}
			else
			{
				// Without the plugin type, an empty placeholder object becomes the container, so
				// later GetComponent lookups return null instead of hitting a null container. The
				// provider then counts as initialized.
				nativeAdContainer = new GameObject("SELDELORAdColonyPlugin");
				GameObjectExt.SetParent(nativeAdContainer, settings.ParentSettings.gameObject, false, false);
				initialized = true;
			}
		}
		
		public bool IsAdReady(AdTypes adType)
		{
			bool isReady = false;
			// Only Views ads are checked, and nativeAdContainer must already be set by Initialize.
			// Any other type, or a missing plugin component, yields false.
			if (adType == AdType.Views)
			{
				INativeAdColony nativePlugin = (nativeAdContainer.GetComponent("SELDELORAdColonyPlugin")
					as INativeAdColony);
				isReady = nativePlugin != null && nativePlugin.IsAdAvailable(ZoneID);
			}
			
			return isReady;
		}
		
		public void ShowAd(AdTypes adType, DaltaRa.Ads.MediaBrix.MBVars mediaBrixVars = null, string placementValue = "")
		{
			if (adType == AdType.Views)
			{
				// In the editor the native call is skipped and a successful view is reported at
				// once, so subscribers receive Completed.
				if (Application.isEditor)
				{
					AdColonyForwardCallback(true);
				}
				else
				{
					// BroadcastMessage reaches the container and its children, and
					// DontRequireReceiver keeps it silent when nothing handles ShowAd.
					this.nativeAdContainer.BroadcastMessage("ShowAd", this.ZoneID, SendMessageOptions.DontRequireReceiver);
				}
			}
			else
			{
				DebugUtils.LogError("AdColony:ShowAd() does not support this adtype:" + adType.ToString());
			}
		}
		#endregion
		
		
		
		#region Member
		private bool initialized = false;
		private static IAdsProvider adProvider = null;
		private GameObject nativeAdContainer = null;
		private AdColonyZone activeZone = null;
		#endregion
		
		#region Method
        /// <summary>
        /// Maps the plugin's bool to Completed or Failed and raises AdViewComplete, always tagged
        /// as a Views ad. With no subscribers the result is dropped.
        /// </summary>
        private void AdColonyForwardCallback(bool showed)
        {
            if (AdViewComplete != null)
            {
				ResultType result = showed ? ResultType.Completed : ResultType.Failed;
                AdViewComplete(this, new AdResultArgs(AdType.Views, result));
            }
        }
		#endregion
		
		#region Properties

		public static IAdsProvider ProviderInstance
		{
			get
			{
				//Ensure initialization of adprovider instance
                ensureInstance();
				
				return adProvider;
			}
		}
		
		private static void ensureInstance()
		{
            if (adProvider == null)
            {
				AdColonyProvider newProvider = new AdColonyProvider();
				adProvider	= newProvider;
			}
		}
		
		

		
		
		public bool Initialized
		{	
			get 
			{
				//attempts to verify plugin by checking that zone is available without Initialization.
				//this is very fragile method beaucse the result of IsAdAvailable will not return 
				//until the plugin is alive.
				//it also doesn't account for situation where app is offline and there are no cached zones.
				INativeAdColony nativePlugin = null;
				if (this.nativeAdContainer != null)
				{
					nativePlugin = (nativeAdContainer.GetComponent("SELDELORAdColonyPlugin") 
            	        as INativeAdColony);
				}
				// Once true, the flag stays true: short-circuit evaluation then skips the editor
				// and plugin checks on later reads.
				initialized = initialized || Application.isEditor || 
					(nativePlugin != null && nativePlugin.IsAdAvailable(ZoneID));
				return initialized;	
			}
		}
		
        internal string ZoneID
		{
            get
            {
                return activeZone != null ? activeZone.ZoneID : string.Empty;
            }
		}
		
        internal string AppID
		{
            get
            {
                return activeZone != null ? activeZone.AppID : string.Empty;
            }
		}
		#endregion

	}

}

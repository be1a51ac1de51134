/*
 * Holds ad provider configuration read from an XML document with a Settings root, taken from a
 * saved file in persistent data, a Resources text asset, or a web download. Each successful parse
 * rebuilds the shared group table and the provider, AdColony zone and MediaBrix target lists from
 * the new document. If parsing throws, the previous document is restored and those collections are
 * rebuilt from it. Downloaded text is written to persistent storage for later loads, whereas
 * locally loaded text instead adds an AdServiceBehaviour to the parent object and asks it to
 * initialize with these settings.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DaltaRa.Ads;
using DaltaRa.Ads.AdColony;
using DaltaRa.Ads.MediaBrix;
using DaltaRa.Diagnostics;
using DaltaRa.XML;


namespace DaltaRa.Settings
{
	public class AdSettings
	{
		private readonly string settingsFile;
		private readonly string settingsFilePath;
		/// <summary>
		/// The table is static, so every instance shares it; each new AdSettings replaces it, and
		/// GetAdGroup reads whichever table was built last.
		/// </summary>
		private static SortedDictionary<string, AdGroup> adGroups;
		/// <summary>
		/// Holds the last document parsed without error, kept so that a failed parse can fall back
		/// to it.
		/// </summary>
		private XMLNode adSettingsXML;
		
		public AdSettings(GameObject parentSettings)
		{
			this.ParentSettings = parentSettings;
			this.settingsFile = "AdProviderSettings.xml";
			this.settingsFilePath = Application.persistentDataPath + "/" + this.settingsFile;
			AdSettings.adGroups = new SortedDictionary<string, AdGroup>();
			this.AdColonyZones = new List<AdColonyZone>();
			this.MediaBrixTargets = new List<MediaBrixAdTarget>();
			this.Providers = new List<AdProviderData>();
		}
		internal GameObject ParentSettings
		{
			get;
			private set;
		}
		
		protected List<AdColonyZone> AdColonyZones
		{
			get;
			private set;
		}
		
		public List<MediaBrixAdTarget> MediaBrixTargets
		{
			get;
			private set;
		}
		
		public List<AdProviderData> Providers
		{
			get;
			private set;
		}
		
		public AdColonyZone ActiveZone
		{
			get
			{
				AdColonyZone active = null;
				// Active is checked again here; the result is null when no zone matches.
				if(AdColonyZones != null){
					active = AdColonyZones.Find(
						delegate (AdColonyZone targetZone)
					{
						return targetZone.Active;
					});
				}
				return active;
			}
		}
		
		public void LoadFromDisk(string resourceLocation)
		{
			// In the editor the bundled resource is always used, so any saved download is ignored.
			if(!Application.isEditor && File.Exists(this.settingsFilePath))
			{
				string trimmedText = File.ReadAllText(this.settingsFilePath);
				this.ParseGameSettings(trimmedText, false);
			}
			else
			{
				// resourceLocation is a Resources path; a missing or non-text asset leaves the
				// settings unchanged.
				TextAsset settingsFile = Resources.Load(resourceLocation) as TextAsset;
				if(settingsFile != null)
				{
					this.ParseGameSettings(settingsFile.text, false);
				}
			}
		}
		
		/// <summary>
		/// This is a coroutine, so the caller must run it with StartCoroutine; it yields until the
		/// request finishes. An empty response body keeps the current settings.
		/// </summary>
		public IEnumerator UpdateSettings(string url)
		{
			WWW uploadRequest = new WWW(url);
			yield return uploadRequest;
			if(uploadRequest.error == null)
			{
				if(!string.IsNullOrEmpty(uploadRequest.text))
				{
					this.ParseGameSettings(uploadRequest.text, true);
				}
			}
			else
			{
				DebugUtils.LogError("Web request error - " + uploadRequest.error);
			}
			uploadRequest.Dispose();
		}
		
		public static AdGroup GetAdGroup(string name)
		{
			AdGroup group;
			// An unknown name gives null rather than throwing; a null name makes the dictionary
			// throw ArgumentNullException.
			if(!adGroups.TryGetValue(name, out group))
			{
				group = null;
			}
			return group;
		}
		
		public T GetAdProviderData<T>(string name) where T : AdProviderData
		{
			// The name is matched ignoring case and the first match is returned; if that match is
			// not a T, the as cast yields null.
			return Providers.Find(match => string.Equals(name, match.Name, StringComparison.CurrentCultureIgnoreCase)) as T;
		}
		
		
		private void ParseGameSettings(string encryptedText, bool writeToFile)
		{
			// The current document is saved before parsing so the catch block can restore it.
			XMLNode tmpNode = this.adSettingsXML;
			try{
				
				XMLParser parser = new XMLParser();
				XMLNode settingsRoot = parser.Parse(encryptedText);
				// A null result from Parse is treated as unreadable text and sent to the outer
				// catch through this exception.
				if(settingsRoot == null)
				{
					throw new NotImplementedException("DaltaRa doesn't have encryption/decryption standards yet!");
				}
				// Only the first Settings element is used; if it is absent, an error is logged and
				// the previous document and lists stay as they were.
				settingsRoot = settingsRoot.GetNode("Settings>0");
				if(settingsRoot == null)
				{
					DebugUtils.LogError("game settings is null!");
				}
				else
				{
					this.adSettingsXML = settingsRoot;
					// Groups and providers are built only after adSettingsXML is set, because both
					// read from it.
					this.CreateAdGroups();
					this.CreateProviders();
					
					try{
						// Only downloaded text is saved; each local load instead adds another
						// AdServiceBehaviour component.
						if(writeToFile)
						{
							File.WriteAllText(this.settingsFilePath, encryptedText);
						}
						else
						{
							AdServiceBehaviour ads = this.ParentSettings.AddComponent<AdServiceBehaviour>();
							ads.TryToInitialize(this);
						}
					}
					catch(Exception exc)
					{
						// The exception text is appended only to the service message, since +
						// binds more tightly than the conditional operator.
						DebugUtils.LogError(writeToFile ? "Couldn't write to file." : "Couldn't start the ad service - " + exc.ToString());
					}
				}   
			}
			catch(Exception exc)
			{
				DebugUtils.LogError("Error while parsing dynamic game settings - " + exc.ToString());
				// A throw from CreateAdGroups or CreateProviders also lands here, so the
				// collections are rebuilt from the old document.
				this.adSettingsXML = tmpNode;
				if(tmpNode != null)
				{
					this.CreateAdGroups();
					this.CreateProviders();
				}
			}
		}
		
		private void CreateAdGroups()
		{
			XMLNode adGroupsNode = this.adSettingsXML.GetNode("AdGroups>0");
			// The table is cleared first so no group from an earlier document remains; a duplicate
			// name makes Add throw, and the parse then falls back to the previous document.
			AdSettings.adGroups.Clear();
			if(adGroupsNode != null)
			{
				XMLNodeList adGroupsList = adGroupsNode.GetNodeList("AdGroup");
				if(adGroupsList != null)
				{
					string groupName, groups;
					foreach(XMLNode subNode in adGroupsList)
					{
						// Groups with an empty or missing name are skipped.
						groupName = subNode.GetValue("@name");
						if(!string.IsNullOrEmpty(groupName))
						{
							groups = subNode.GetValue("@adTypes");
							AdSettings.adGroups.Add(groupName, new AdGroup(groupName, groups));
						}
					}
				}
			}
		}
		
		private void CreateProviders()
		{
			XMLNode adProvidersNode = this.adSettingsXML.GetNode("AdProviders>0");
			
			// All three lists are cleared together so they describe the same document.
			this.AdColonyZones.Clear();
			this.MediaBrixTargets.Clear();
			this.Providers.Clear();
			
			if(adProvidersNode != null)
			{
				XMLNodeList adProvidersList = adProvidersNode.GetNodeList("Provider");
				if(adProvidersList != null)
				{
					AdUnit adProperties;
					string name, priority, adType;
					foreach(XMLNode subNode in adProvidersList)
					{
						name = subNode.GetValue("@name");
						
						// A provider with no Ad elements is not added to Providers at all.
						XMLNodeList adsList = subNode.GetNodeList("Ad");
						if(adsList != null)
						{
							List<AdUnit> adUnits = new List<AdUnit>();
							foreach(XMLNode ad in adsList)
							{
								adType = ad.GetValue("@adType");
								priority = ad.GetValue("@priority");
								adProperties = new AdUnit(adType, priority);
								adUnits.Add(adProperties);
								
								// Each Ad of an AdColony provider may carry Zone children, and
								// each Ad of a MediaBrix provider may carry AdTarget children;
								// every zone or target receives that ad's AdUnit.
								if(string.Equals(name, "AdColony", StringComparison.CurrentCultureIgnoreCase))
								{
									this.CreateAdColonyZones(ad, adProperties);
								}
								else if(string.Equals(name, "MediaBrix", StringComparison.CurrentCultureIgnoreCase))
								{
									this.CreateMediaBrixTargets(ad, adProperties);
								}								
							}
							
							// MediaBrix gets its own data type, carrying the app ID and server URL
							// read from the Provider element; any other name gets the base type.
							if(string.Equals(name, "MediaBrix", StringComparison.CurrentCultureIgnoreCase))
							{
								string appId = subNode.GetValue("@appID");
								string serverURL = subNode.GetValue("@serverUrl");
								this.Providers.Add(new MediaBrixProviderData(name, adUnits, appId, serverURL));
							}
							else
							{
								this.Providers.Add(new AdProviderData(name, adUnits));
							}
						}
					}
				}
			}
		}
		
		private void CreateAdColonyZones(XMLNode adData, AdUnit prop)
		{
			XMLNodeList zoneList = adData.GetNodeList("Zone");
			if(zoneList != null)
			{
				string zoneId, platform, appId;
				AdColonyZone zone;
				foreach(XMLNode subNode in zoneList)
				{
					zoneId = subNode.GetValue("@zoneID");
					platform = subNode.GetValue("@platform");
					appId = subNode.GetValue("@appID");
					zone = new AdColonyZone(zoneId, appId, platform, prop);
					// Inactive zones are dropped here.
					if(zone.Active)
					{
						this.AdColonyZones.Add(zone);
					}
				}
			}
		}

		private void CreateMediaBrixTargets(XMLNode adData, AdUnit prop)
		{
			XMLNode vars;
			XMLNodeList TargetList = adData.GetNodeList("AdTarget");
			// Only the first Variables element is read; one MBVars is filled per Ad and passed to
			// each of its targets, and without Variables it keeps its defaults.
			vars = adData.GetNode("Variables>0");
			if(TargetList != null)
			{	
				MBVars vvar = new MBVars();
				if(vars != null){
					vvar.useMBbutton = vars.GetValue("@useMBbutton");
					vvar.enticeText = vars.GetValue("@enticeText");
					vvar.title = vars.GetValue("@title");
					vvar.confirmText = vars.GetValue("@confirmText");
					vvar.rewardText = vars.GetValue("@rewardText");
					vvar.rewardIcon = vars.GetValue("@rewardIcon");
					vvar.iconURL = vars.GetValue("@iconURL");
					vvar.showConfirmation = vars.GetValue("@showConfirmation");
					vvar.achievementText = vars.GetValue("@achievementText");
					vvar.loadingText = vars.GetValue("@loadingText");
					vvar.optinbuttonText = vars.GetValue("@optinbuttonText");
					vvar.rescueTitle = vars.GetValue("@rescueTitle");
					vvar.rescueText = vars.GetValue("@rescueText");
				}
				string ID, platform;
				MediaBrixAdTarget TGT;
				foreach(XMLNode subNode in TargetList)
				{					
					platform = subNode.GetValue("@platform");
					ID = subNode.GetValue("@id");
					TGT = new MediaBrixAdTarget(ID, platform, prop, vvar);
					// Inactive targets are dropped, just like the zones.
					if(TGT.Active)
					{
						this.MediaBrixTargets.Add(TGT);
					}
				}
			}
		}
	}
}

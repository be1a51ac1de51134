/*
 * A MonoBehaviour that loads game settings XML in Awake, from a saved file in persistent data
 * outside the editor or from a bundled resource otherwise. It then polls a URL named in that XML
 * every 30 seconds for replacements. Each parsed document supplies the poll URL, a required
 * version and deprecated versions, and the location and URL of the ad settings, which go to the
 * AdSettings this object owns. Local loads read the ad settings from disk, whereas downloads save
 * the text and refresh the ad settings from their URL before SettingsUpdated fires.
 */
using DaltaRa.Diagnostics;
using DaltaRa.Settings;
using DaltaRa.XML;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class DynamicSettings : MonoBehaviour 
{	
	private readonly string settingsResourceName;
	private readonly string dynamicSettingsFile;
	private const float POLL_INTERVAL_SECONDS = 30.0f;

	private string gameSettingFilePath = string.Empty;
	
	private XMLNode gameSettingXml;
	
	private static bool isReady = false;

	/// <summary>
	/// Unity creates MonoBehaviours itself, so only field setup belongs here; the rest happens in
	/// Awake.
	/// </summary>
	public DynamicSettings()
	{
		this.settingsResourceName = "Settings/DynamicSettings";
		this.dynamicSettingsFile = "DynamicSettings.xml";
	}
	
	private static DynamicSettings instance = null;
	public static DynamicSettings Instance
	{
		get 
		{
			return instance; 
		}
	}

	public event System.EventHandler<SettingsEventArgs> SettingsUpdated;
	private static event EventHandler<EventArgs> Ready;

	public string LastRequiredVersion
	{
		get;
		private set;
	}
	
	public List<string> DeprecatedVersions
	{
		get;
		private set;
	}
	
	public AdSettings AdProviderSettings
	{
		get;
		protected set;
	}
	
	private string AdProviderSettingsUrl
	{
		get;
		set;
	}
	
	private string DynamicSettingsUrl
	{
		get;
		set;
	}
	
	public virtual void Awake()
	{
		// The last instance to wake becomes Instance; an earlier one is not destroyed here.
		DynamicSettings.instance = this;
		DontDestroyOnLoad(this.gameObject);
		
		this.AdProviderSettings = new AdSettings(this.gameObject);
		
		gameSettingFilePath = Application.persistentDataPath + "/" + dynamicSettingsFile;
		// Loading comes before the poll starts so that DynamicSettingsUrl is already set when the
		// coroutine checks it; with no URL, the coroutine ends at once.
		this.LoadFromDisk(this.settingsResourceName);
		this.OnReady(true);
		StartCoroutine(PollForGameSettingUpdate());
	}
		
	private void LoadFromDisk(string resourceLocation)
	{
		if(!Application.isEditor && File.Exists(gameSettingFilePath))
		{
			string trimmedText = File.ReadAllText(gameSettingFilePath);
			this.ParseGameSettings(trimmedText, false);
			this.FireGameSettingsUpdateEvent();
		}
		else
		{
			TextAsset settingsFile = Resources.Load(resourceLocation) as TextAsset;
			if(settingsFile != null)
			{
				this.ParseGameSettings(settingsFile.text, false);
				this.FireGameSettingsUpdateEvent();
			}
		}
	}
	
	private IEnumerator PollForGameSettingUpdate()
	{
		// The URL is checked only once, at start, so a URL that first appears in a later document
		// does not start polling.
		if(!Application.isEditor && !string.IsNullOrEmpty(this.DynamicSettingsUrl))
		{
			// A single WaitForSeconds object is reused for every pause.
			WaitForSeconds waitTime = new WaitForSeconds(POLL_INTERVAL_SECONDS);
			for(;;)
			{
				WWW uploadRequest = new WWW(DynamicSettingsUrl);
				
				yield return uploadRequest;
				if(uploadRequest.error == null)
				{
					if(!string.IsNullOrEmpty(uploadRequest.text))
					{
						this.ParseGameSettings(uploadRequest.text, true);
						// The ad settings are refreshed and awaited before SettingsUpdated fires,
						// so listeners see both updates together.
						yield return StartCoroutine(this.AdProviderSettings.UpdateSettings(this.AdProviderSettingsUrl));
						this.FireGameSettingsUpdateEvent();
					}
				}
				else
				{
					DebugUtils.LogError("Web request error - " + uploadRequest.error);
				}
				yield return waitTime;
			}
		}
	}
	
	private void FireGameSettingsUpdateEvent()
	{
		if(this.SettingsUpdated != null)
		{
			this.SettingsUpdated(this, new SettingsEventArgs(this));
		}
	}
	
	private void ParseGameSettings(string encryptedText, bool writeToFile)
	{
		// The current document is kept so that a failed parse can restore it.
		XMLNode tmpNode = this.gameSettingXml;
		try{
			
			XMLParser parser = new XMLParser();
			XMLNode settingsRoot = parser.Parse(encryptedText);
			if(settingsRoot == null)
			{
				throw new NotImplementedException("DaltaRa doesn't have encryption/decryption standards yet!");
			}
			settingsRoot = settingsRoot.GetNode("Settings>0");
			if(settingsRoot == null)
			{
				DebugUtils.LogError("game settings is null!");
			}
			else
			{
				this.gameSettingXml = settingsRoot;
				this.GrabDynamicSettingsUrl();
				this.LoadVersionInfo();
				// Downloaded documents pass false so the ad settings are not reloaded from disk;
				// the poll loop fetches them from their URL instead.
				this.LoadExtensions(!writeToFile);
				try{
					if(writeToFile)
					{
						File.WriteAllText(this.gameSettingFilePath, encryptedText);
					}
				}
				catch(Exception)
				{
					DebugUtils.LogError("Couldn't write to file.");
				}
			}   
		}
		catch(Exception exc)
		{
			DebugUtils.LogError("Error while parsing dynamic game settings - " + exc.ToString());
			this.gameSettingXml = tmpNode;
			if(tmpNode != null)
			{
				this.GrabDynamicSettingsUrl();
				this.LoadVersionInfo();
				this.LoadExtensions(!writeToFile);
			}
		}
	}
	
	private void GrabDynamicSettingsUrl()
	{
		// The URL is cleared first so a document without a url attribute leaves it empty rather
		// than keeping the old one.
		DynamicSettingsUrl = string.Empty;
		if(this.gameSettingXml.ContainsKey("@url"))
		{
			DynamicSettingsUrl = this.gameSettingXml.GetValue("@url");
		}
	}
	
	private void LoadVersionInfo()
	{
		// LastRequiredVersion falls back to 0.0.0 when ForceUpdate or its requiredVersion
		// attribute is missing; both properties are replaced, not merged, on every parse.
		const string DEFAULT_REQUIRED = "0.0.0";
		string requiredVersion = DEFAULT_REQUIRED;
		List<string> deprecatedVersions = new List<string>();
		
		XMLNode appNode;
		appNode = this.gameSettingXml.GetNode("ForceUpdate>0");
		if(appNode != null)
		{
			if(appNode.ContainsKey("@requiredVersion"))
			{
				requiredVersion = appNode.GetValue("@requiredVersion");
			}
			XMLNodeList deprecatedVersionsList = appNode.GetNodeList("DeprecatedVersion");
			if(deprecatedVersionsList != null)
			{
				foreach(XMLNode deprecatedVersion in deprecatedVersionsList)
				{
					deprecatedVersions.Add(deprecatedVersion.GetValue("@version"));
				}
			}
		}
		this.LastRequiredVersion = requiredVersion;
		this.DeprecatedVersions = deprecatedVersions;
	}
	
	private void LoadExtensions(bool loadFromDisk)
	{
		XMLNode extensionRootNode;
			
		extensionRootNode = this.gameSettingXml.GetNode("Extensions>0");
		if(extensionRootNode != null)
		{
			LoadAdExtensions(extensionRootNode, loadFromDisk);
		}
	}
	
	private void LoadAdExtensions(XMLNode extensionNode, bool loadFromDisk)
	{
		XMLNodeList adExtensionNodes = extensionNode.GetNodeList("Ads");
		if(adExtensionNodes != null)
		{
			string location, url;
			// Only the first Ads element is used, because the loop breaks after it. Its url is
			// kept for the poll loop, and its location is the Resources path that
			// AdSettings.LoadFromDisk uses in the editor or when no saved ad file exists.
			foreach(XMLNode adExtension in adExtensionNodes)
			{
				location = adExtension.GetValue("@location");
				url = adExtension.GetValue("@url");
				AdProviderSettingsUrl = url;
				if(loadFromDisk)
				{
					this.AdProviderSettings.LoadFromDisk(location);
				}
				break;
			}
		}
	}
	
	private void OnReady(bool ready)
	{
		// Ready fires only on the first ready call that finds a subscriber; if there is none at
		// that point, isReady is still set, and Ready never fires later.
		if(!isReady && ready && DynamicSettings.Ready != null)
		{
			isReady = true;
			Ready(this, System.EventArgs.Empty);
		}
		else
		{
			isReady = isReady || ready;
		}
	}
}

/*
 * Loads a set of XML game settings, exposes values derived from them and keeps them refreshed from
 * a remote copy. Initialize uses a previously downloaded copy in Application.persistentDataPath
 * outside the editor, or else a bundled Resources asset. PollForGameSettingUpdate, run as a
 * coroutine, fetches the live copy every 30 seconds and saves it to that file. Every source goes
 * through ParseGameSettings, which accepts plain or encrypted XML, keeps the settings node and
 * recomputes the orientation and service values; GameSettingsUpdated then carries the new node.
 * Initialize also records first-run and session start times in PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using DaltaRa.XML;
using Data;
using Conversion.Extensions;

public class DynamicGameSettings 
{
    private const string LIVE_GAME_SETTING_URL = "https://settings.example/mobile/live/dynamicGameSettings.xml";
    private const string DEBUG_GAME_SETTING_URL = "https://settings.example/mobile/debug/dynamicGameSettings.xml";
    public const string GAME_SETTING_FILE_NAME = "dynamicGameSettings.xml"; 
    /// <summary>
    /// PlayerPrefs key prefixes; each timestamp is stored as two int keys with _1 and _2 suffixes.
    /// </summary>
    public const string firstStartup = "APP_FIRST_STARTUP";
    public const string sesstionStartup = "SESSION_STARTUP";
    private const float POLL_INTERVAL_SECONDS = 30f;
    private readonly string WhisperSyncKey = "AmazonWhisperSync";
    private readonly string GameCircleAchievementsKey = "AmazonAchievements";
    
    private string gameSettingFilePath = string.Empty;

    public event Action<XMLNode> GameSettingsUpdated;

    public bool InverseOrientation { get; private set; }
    public ScreenOrientation LockOrientation { get; private set; }
    public bool WhisperSyncAvailable { get; private set; }
    public bool GameCircleAchievementsAvailable { get; private set; }

    public bool AmazonServicesAvailable
    {
    	get { return WhisperSyncAvailable || GameCircleAchievementsAvailable; }
    }

    XMLNode gameSettingXml;
    public XMLNode XmlRoot
	{
		get { return gameSettingXml; }
	}
    /// <summary>
    /// Returns "0.0.0" when no settings are loaded or the attribute is absent.
    /// </summary>
    public string LastRequiredVersion
    {
    	get
    	{
    		string lastRequiredVersion = "0.0.0";

    		if (gameSettingXml != null)
    		{
    			if (gameSettingXml.ContainsKey("@lastRequiredGameVersion") == true)
    			{
					lastRequiredVersion = gameSettingXml.GetValue("@lastRequiredGameVersion");
    			}
    		}

    		return lastRequiredVersion;
    	}
    }

    public List<string> DeprecatedVersions
    {
    	get
    	{
    		List<string> versions =  new List<string>();
    		if (gameSettingXml != null)
    		{
    			var nodeList = gameSettingXml.GetNodeList("ForceUpdate");
    			if(nodeList != null)
    			{
    				foreach(XMLNode item in nodeList)
    				{
    					versions.Add(item.GetValue("@DeprecatedVersion"));
    				}
    			}
    		}
    		return versions;
    	}
    }

    public DynamicGameSettings ()
	{
        gameSettingFilePath = Application.persistentDataPath + "/" + GAME_SETTING_FILE_NAME; 
	}

	public void Initialize()
	{
		// When a downloaded file exists, UpdatePlayerStartup first runs with DateTime.MinValue: if
		// no first-startup key exists yet, MinValue is recorded as the first startup. The UtcNow
		// call then only sets the session time, because the first key now exists.
		if (Application.isEditor == false && File.Exists(gameSettingFilePath) == true)
		{
            UpdatePlayerStartup(DateTime.MinValue);
            UpdatePlayerStartup(DateTime.UtcNow);
            string gameSettingText = File.ReadAllText(gameSettingFilePath);
			ParseGameSettings(gameSettingText, false);

			FireGameSettingsUpdateEvent();
		}
		else
		{
            UpdatePlayerStartup(DateTime.UtcNow);
			// The bundled copy is parsed with writeToFile false, so it never overwrites the
			// downloaded file. A missing asset leaves the settings null and fires no event.
			var gameText = Resources.Load("dynamicGameSettings") as TextAsset;
			if ( gameText != null )
			{
				ParseGameSettings(gameText.text, false);

				FireGameSettingsUpdateEvent();
			}
		}
	}

	/// <summary>
	/// Does nothing in the editor. Otherwise each pass of the loop requests the live URL, parses
	/// and saves a non-empty response or logs the error, then waits 30 seconds before the next
	/// pass.
	/// </summary>
	public IEnumerator PollForGameSettingUpdate()
	{
		if (Application.isEditor == false)
		{
			// One WaitForSeconds is created and reused for every pass.
			WaitForSeconds waitTime = new WaitForSeconds(POLL_INTERVAL_SECONDS);

			while (true)
			{
				WWW request = new WWW(LIVE_GAME_SETTING_URL);

				yield return request;

				if (request.error == null)
				{
				    if (!string.IsNullOrEmpty(request.text))
				    {
				        ParseGameSettings(request.text, true);

				        FireGameSettingsUpdateEvent();
				    }
				}
				else
				{
					DaltaRa.Diagnostics.DebugUtils.LogError("Web request error - " + request.error);
				}
				
				yield return waitTime;
			}
		}
	}
    
    private void FireGameSettingsUpdateEvent()
    {
        if (GameSettingsUpdated != null)
        {
            GameSettingsUpdated(gameSettingXml);
        }
    }

    /// <summary>
    /// The text is tried as plain XML first and decrypted only when that parse returns null; before
    /// the second parse, tabs are removed and newlines turned into spaces. Any exception, whether
    /// from parsing or from the two setters, restores the previous settings node.
    /// </summary>
    private void ParseGameSettings(string encryptedText, bool writeToFile)
    {
        XMLNode previousXml = gameSettingXml;   //just in case the new text is corrupted, keep the old one
        try
        {
            XMLParser xmlParser = new XMLParser();

            XMLNode tempGameSettingXml = xmlParser.Parse(encryptedText);

            if (tempGameSettingXml == null)
            {
                //try decrypting
                string gameSettingText = EncryptionUtils.Decrypt(encryptedText);

                gameSettingText = gameSettingText.Replace("\t", string.Empty);
                gameSettingText = gameSettingText.Replace("\n", " ");

                tempGameSettingXml = xmlParser.Parse(gameSettingText);
            }

            gameSettingXml = tempGameSettingXml.GetNode("settings>0");

            if (gameSettingXml == null)
            {
                DaltaRa.Diagnostics.DebugUtils.LogError("game settings is null!");
            }

            SetDeviceSettings();
            SetAvailableServices();

            try
            {
                if (writeToFile == true) //prevent writing cached data to file when parsing from local Resources directory.  read only.
                {
                    // The raw input is what gets saved, still encrypted if it arrived encrypted. A
                    // write failure is logged and does not undo the parse.
                    File.WriteAllText(gameSettingFilePath, encryptedText);
                }
                
            }
            catch (Exception)
            {
                DaltaRa.Diagnostics.DebugUtils.LogError("Couldn't write to file.");
            }

        }
        catch (Exception e)
        {
            DaltaRa.Diagnostics.DebugUtils.LogError("Error while parsing dynamic game settings - " + e.ToString());
            gameSettingXml = previousXml;
        }
    }

    private void SetDeviceSettings()
    {
        XMLNodeList deviceNodes = gameSettingXml.GetNodeList("DeviceSettings>0>Device");

        LockOrientation = ScreenOrientation.Unknown;
        InverseOrientation = false;

        if (deviceNodes != null)
        {
            foreach (XMLNode deviceNode in deviceNodes)
            {
                string deviceType = deviceNode.GetValue("@type");

                if (deviceType.Equals(SystemInfo.deviceModel, StringComparison.CurrentCultureIgnoreCase))
                {
                    ScreenOrientation tempScreenOrientation = GetLockOrientation(deviceNode);

                    if (tempScreenOrientation != ScreenOrientation.Unknown)
                    {
                        InverseOrientation = false;
                    }
                    else
                    {
                        InverseOrientation = GetInverseOrientation(deviceNode);
                    }

                    LockOrientation = tempScreenOrientation;
                }
            }
        }
        else
        {
            DaltaRa.Diagnostics.DebugUtils.LogError("devices is null!");
        }
    }

    private void SetAvailableServices()
    {
        XMLNodeList services = gameSettingXml.GetNodeList("Services>0>Service");

        WhisperSyncAvailable = false;
        GameCircleAchievementsAvailable = false;
        
        if (services != null)
        {
            string serviceType;
            Data.AppPlatforms supportedPlatforms;

            foreach (XMLNode service in services)
            {
            	serviceType = service.GetValue("@type");

            	if (serviceType.Equals(WhisperSyncKey, StringComparison.CurrentCultureIgnoreCase))
            	{
            		serviceType = service.GetValue("@Platforms");
            		supportedPlatforms = serviceType.ConvertToAppPlatformsEnum();
            		WhisperSyncAvailable = supportedPlatforms.IsOnPlatform();
            	}
            	else if (serviceType.Equals(GameCircleAchievementsKey, StringComparison.CurrentCultureIgnoreCase))
            	{
            		serviceType = service.GetValue("@Platforms");
            		supportedPlatforms = serviceType.ConvertToAppPlatformsEnum();
            		GameCircleAchievementsAvailable = supportedPlatforms.IsOnPlatform();
            	}
            }
        }
    }

    /// <summary>
    /// The match on the attribute is case-sensitive. A missing or unrecognised value yields
    /// Unknown, which SetDeviceSettings treats as no lock.
    /// </summary>
    private ScreenOrientation GetLockOrientation(XMLNode deviceSettings)
    {
        ScreenOrientation screenOrientation = ScreenOrientation.Unknown;

        if (deviceSettings.ContainsKey("@lockOrientation") == true)
        {
            string orientation = deviceSettings.GetValue("@lockOrientation");

            switch (orientation)
            {
                case "Portrait":
                    screenOrientation = ScreenOrientation.Portrait;
                    break;
                case "PortraitUpsideDown":
                    screenOrientation = ScreenOrientation.PortraitUpsideDown;
                    break;
                case "LandscapeLeft":
                    screenOrientation = ScreenOrientation.LandscapeLeft;
                    break;
                case "LandscapeRight":
                    screenOrientation = ScreenOrientation.LandscapeRight;
                    break;
                case "Landscape":
                    screenOrientation = ScreenOrientation.Landscape;
                    break;
                default:
                    screenOrientation = ScreenOrientation.Unknown;
                    break;
            }
        }

        return screenOrientation;
    }
    /// <summary>
    /// False when the attribute is missing or is not a valid bool.
    /// </summary>
    private bool GetInverseOrientation(XMLNode deviceSettings)
    {
        bool inverseOrientation = deviceSettings.ContainsKey("@inverseOrientation");

        if (inverseOrientation == true)
        {
            string inverse = deviceSettings.GetValue("@inverseOrientation");

            if (!bool.TryParse(inverse, out inverseOrientation))
            {
                inverseOrientation = false;
            }
        }

        return inverseOrientation;
    }


    /// <summary>
    /// The first-startup pair is written only when its _1 key is missing, so the earliest recorded
    /// time is kept; the session pair is overwritten on every call. DateTime.ToBinary gives a
    /// 64-bit value, and the first two elements from ToIntegers are stored because
    /// PlayerPrefs.SetInt takes 32-bit ints.
    /// </summary>
    private static void UpdatePlayerStartup(DateTime appStartup)
    {
        if (PlayerPrefs.HasKey(firstStartup + "_1") == false)
        {
            var binary = appStartup.ToBinary();

            int[] integerArray = binary.ToIntegers();

            PlayerPrefs.SetInt(firstStartup + "_1", integerArray[0]);
            PlayerPrefs.SetInt(firstStartup + "_2", integerArray[1]);
        }

        // regadless of session startup is used to verify that it was in this session that we checked to play.
        long binary2 = appStartup.ToBinary();

        int[] integerArray2 = binary2.ToIntegers();

        PlayerPrefs.SetInt(sesstionStartup + "_1", integerArray2[0]);
        PlayerPrefs.SetInt(sesstionStartup + "_2", integerArray2[1]);

        PlayerPrefs.Save();
    }
}

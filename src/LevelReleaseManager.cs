/*
 * Keeps a release rule for each level pack, parsed from the LEVEL_PACK_RELEASES section of the
 * dynamic game settings. The constructor parses the current settings and then subscribes to
 * GameSettingsUpdated, so each later update is merged into the same table. IsLevelPackReleased
 * answers from that table and the current Unix time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DaltaRa.XML;


public class LevelReleaseManager 
{
	private Dictionary<LevelPackIdentifier, LevelReleaseData> levelReleases;
	
	public LevelReleaseManager(DynamicGameSettings gameSettings)
	{
		levelReleases = new Dictionary<LevelPackIdentifier, LevelReleaseData>();
		HandleGameSettingsUpdated(gameSettings.XmlRoot);
		gameSettings.GameSettingsUpdated += HandleGameSettingsUpdated;
	}
	
	// When game settings are updated parse in the contents
	private void HandleGameSettingsUpdated(XMLNode gameSettingsXml)
	{		
		bool canContinue = false;
		
		XMLNodeList releaseNodeList = null;
		
		// Process the release nodes found in the game settings
		canContinue = (gameSettingsXml != null);
		if (canContinue)
		{
			releaseNodeList = gameSettingsXml.GetNodeList("LEVEL_PACK_RELEASES>0>PACK");
			canContinue = (canContinue && (releaseNodeList != null));	
		}
		
		if (canContinue)
		{
			// Entries are only added or replaced, never removed, so a pack left out of a later
			// update keeps its earlier rule.
			foreach (XMLNode currentReleaseNode in releaseNodeList)
			{
				LevelPackIdentifier currentPackId = LevelPackData.StringToPackId(currentReleaseNode.GetValue("@IDENTIFIER_CODE"));
				ParsePackData(currentPackId, currentReleaseNode);
			}
		}	
		
	}
	
	private void ParsePackData(LevelPackIdentifier levelPackId, XMLNode xmlData)
	{
		LevelReleaseData tempReleaseData;
		
		if (levelReleases.ContainsKey(levelPackId))
		{
			tempReleaseData = levelReleases[levelPackId];
		}
		else
		{
			tempReleaseData = new LevelReleaseData(0, false);
		}
		
		// A missing or non-numeric RELEASE_DATE throws here and resets both fields, giving date 0,
		// which any current time above 0 passes; an unparsable RELEASED makes TryParse write
		// false.
		try
		{			
			tempReleaseData.releaseDate = UInt64.Parse(xmlData.GetValue("@RELEASE_DATE"));
			Boolean.TryParse(xmlData.GetValue("@RELEASED"), out tempReleaseData.forceRelease);
		}
		catch (Exception)
		{
			tempReleaseData.releaseDate = 0;
			tempReleaseData.forceRelease = false; // this may be redundant
		}
		
		// The struct is a copy, so it must be stored back for the change to take effect.
		levelReleases[levelPackId] = tempReleaseData;
	}
	
	/// <summary>
	/// A pack counts as released when RELEASED forces it, when the current Unix time is strictly
	/// greater than its release date, or when it has no entry at all.
	/// </summary>
	public bool IsLevelPackReleased(LevelPackIdentifier levelPackID)
	{
		bool isPackReleased = false;
		if (levelReleases.ContainsKey(levelPackID))
		{
			LevelReleaseData releaseData = levelReleases[levelPackID];
			
			if (!releaseData.forceRelease)
			{
				// get current date
				UInt64 currentDate = TimeManager.CurrentUnixTimeStamp();
				
				// check if date is greater than stored release date
				if (currentDate > releaseData.releaseDate)
				{
					isPackReleased = true;
				}
			}
			else
			{
				isPackReleased = true;
			}
			
		}
		else // if this level pack has no data then it is automatically released
		{
			isPackReleased = true;
		}
		
		return isPackReleased;
	}
	
	private struct LevelReleaseData
	{
		public UInt64 releaseDate;
		public bool forceRelease;
		
		public LevelReleaseData(UInt64 unixReleaseDate, bool isReleaseForced)
		{
			releaseDate = unixReleaseDate;
			forceRelease = isReleaseForced;
		}
	}
	
	
}

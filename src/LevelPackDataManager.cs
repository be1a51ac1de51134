/*
 * A static catalogue of level packs, loaded once from the LevelPacksData XML resource and keyed by
 * each pack's IDENTIFIER_CODE, plus a table of global upsell touchpoints read from the same file.
 * The static constructor fills both tables before any member is used, so every lookup works on the
 * parsed data. The remaining methods split scene names of the form chapter-level, find the pack
 * that holds a chapter or a level, choose the next level to play, and order packs by upsell
 * priority.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DaltaRa.XML;

/// <summary>
/// This class stores all the level pack data in a Dictionary of LevelPackData
/// against the string ID that represent that pack.
/// </summary>
public class LevelPackDataManager
{
	public const string FREE_LEVEL_ID_PREFIX = "FREE";
	/// <summary>
	/// GetSampleLevelPacks matches this anywhere in a pack key, not only at its start.
	/// </summary>
	public const string SAMPLE_LEVEL_ID_PREFIX = "_SAMPLE"; 
	private static Dictionary<string,LevelPackData> m_pLevelPackDataMap;
	/// <summary>
	/// Filled by GetAllCardDataFromXml as a side effect while the pack map is built.
	/// </summary>
	private static Dictionary<string,LevelCompleteTouchpoint> levelCompletionTouchpoints;
	
	static LevelPackDataManager()
	{
		// Runs once, on first access to the class; an exception from loading or parsing here
		// leaves the type unusable for the rest of the run.
		m_pLevelPackDataMap = GetAllCardDataFromXml();
	}

	/// <summary>
	/// Returns the map's live value collection, not a copy.
	/// </summary>
	public static ICollection<LevelPackData> LevelPacks
	{
		get
		{
			return m_pLevelPackDataMap.Values;
		}
	}

	/// <summary>
	/// Returns null when the identifier has no global touchpoint.
	/// </summary>
	public static LevelCompleteTouchpoint GetGlobalTouchpoint (string identifier)
	{
		LevelCompleteTouchpoint touchpoint = null;
		if (levelCompletionTouchpoints != null && levelCompletionTouchpoints.ContainsKey(identifier))
			touchpoint = levelCompletionTouchpoints[identifier];
		return touchpoint;
	}

	public static List<LevelPackData> GetSampleLevelPacks ()
	{
		List<LevelPackData> samplePacks = new List<LevelPackData>();

		foreach (string packId in m_pLevelPackDataMap.Keys)
		{
			if (packId.Contains(SAMPLE_LEVEL_ID_PREFIX))
			{
				samplePacks.Add(m_pLevelPackDataMap[packId]);
			}
		}
		
		return samplePacks;

	}
	
	/// <summary>
	/// True when any sample pack lists the prefix; the sample list is rebuilt on every call.
	/// </summary>
	public static bool isSampleLevelPackChapter(string chapterPrefix)
	{
		bool bIsSampleLevelPack = false;
		
		List<LevelPackData> sampleLevelPacks = GetSampleLevelPacks();
		foreach (LevelPackData sampleLevelPack in sampleLevelPacks)
		{
			if (sampleLevelPack.containsChapterPrefix(chapterPrefix))
			{
				bIsSampleLevelPack = true;
				break;
			}
		}
		
		return bIsSampleLevelPack;
	}
	
	public static Dictionary<string,LevelPackData> LevelPackDataMap 
	{ 
		get
		{
			return m_pLevelPackDataMap;
		}
	}	
	//playerfacing chapter number is a number chapter number of a level pack
	//so level pack can distinct by the playerfacing chapter number
	public static int GetPlayerFacingChapterNumberByChapterPrefix(string sChapterPrefix) 
	{
		LevelPackData pData = LevelPackDataManager.GetLevelPackDataByChapterPrefix(sChapterPrefix);
		int nFacingChapterNumber = pData.getPlayerFacingChapterNumber (sChapterPrefix);
		
		return nFacingChapterNumber;
	}
	
	/// <summary>
	/// Takes the text before the first dash, so "12-5" gives "12"; a name without a dash comes back
	/// whole.
	/// </summary>
	public static string GetChapterPrefixBySceneName(string sSceneName) 
	{
		string sChapterPrefix;
		string[] sSplits = sSceneName.Split(new char[]{'-'});
		sChapterPrefix = sSplits[0];
		
		return sChapterPrefix;
	}
	
	/// <summary>
	/// Returns -1 when the name has no dash; otherwise the prefix must be numeric, or
	/// Convert.ToInt32 throws.
	/// </summary>
	public static int GetChapterPrefixIntBySceneName(string sSceneName) 
	{
		string sChapterPrefix = string.Empty;
		int nChapterPrefix = -1;		
		
		if(sSceneName.Contains("-"))
		{
			sChapterPrefix = GetChapterPrefixBySceneName(sSceneName);
			nChapterPrefix = Convert.ToInt32(sChapterPrefix);
		}
		
		return nChapterPrefix;
	}
	
	/// <summary>
	/// "3-7" sets chapter 3 and level 7 and returns true. Any other number of dash-separated parts,
	/// as in "3-7-1", logs an error and sets both outputs to int.MinValue. Null or empty input does
	/// the same without logging. Non-numeric parts make int.Parse throw.
	/// </summary>
	public static bool ParseLevelName(string levelName, out int chapter, out int level)
	{
		bool isValid = false;
		
		if (!String.IsNullOrEmpty(levelName))
		{
			string[] splits = levelName.Split(new char[]{'-'});
			if (splits.Length != 2)
			{
				chapter = int.MinValue;
				level = int.MinValue;
				DaltaRa.Diagnostics.DebugUtils.LogError("PlayerDataManager::converLevelNameToJavascriptValue levelName " + levelName + " cannot be converted to javascript value");
			}
			else
			{
				chapter = int.Parse(splits[0]);
				level = int.Parse(splits[1]);
				isValid = true;
			}			
		}
		else
		{
			chapter = int.MinValue;
			level = int.MinValue;			
		}
		
		return isValid;
	}
	
	/// <summary>
	/// Returns the text after the first dash, or an empty string when there is none.
	/// </summary>
	public static string GetLevelNumberBySceneName(string sSceneName) 
	{
		string sLevelNumber = string.Empty;
		string[] sSplits = sSceneName.Split(new char[]{'-'});
		
		if(sSplits.Length >= 2)
		{
			sLevelNumber = sSplits[1];
		}
		
		return sLevelNumber;
	}
	
	public static int GetLevelNumberIntBySceneName(string sSceneName) 
	{
		string sLevelNumber = GetLevelNumberBySceneName(sSceneName);
		// An empty level number, which comes from a name with no dash, makes Convert.ToInt32 throw
		// a FormatException.
		int nLevelNumber = Convert.ToInt32(sLevelNumber);
		
		return nLevelNumber;

	}
		
	/// <summary>
	/// Keys are stored exactly as read from IDENTIFIER_CODE, so only upper-case codes can be found;
	/// an unknown id gives null.
	/// </summary>
	public static LevelPackData GetLevelPackData(string levelPackId)
	{
		// Normalize the id to be uppercase
		levelPackId = levelPackId.ToUpper();
		
		if (m_pLevelPackDataMap.ContainsKey(levelPackId))
		{
			return m_pLevelPackDataMap[levelPackId];
		}
		
		return null;
	}
	
	/// <summary>
	/// The enum name is upper-cased to match the stored key, so the member must spell the same code
	/// as the XML.
	/// </summary>
	public static LevelPackData GetLevelPackData(LevelPackIdentifier identifier)
	{
		return GetLevelPackData(identifier.ToString().ToUpper());
	}
	
	/// <summary>
	/// Returns the first pack, in dictionary order, that claims the prefix, or null when none does.
	/// </summary>
	public static LevelPackData GetLevelPackDataByChapterPrefix(string sChapterPrefix)
	{
		LevelPackData pFoundLevelPackData = null;		
		
		foreach(KeyValuePair<string,LevelPackData> entry in LevelPackDataMap)
		{            
        	LevelPackData pLevelPackData = entry.Value;
			
			if (pLevelPackData.containsChapterPrefix(sChapterPrefix))
			{
				pFoundLevelPackData = pLevelPackData;
				break;
			}
		}
		
		return pFoundLevelPackData;
	}	
	
	/// <summary>
	/// The same first-match search as by chapter prefix, but by full level name; returns null when
	/// no pack contains the level.
	/// </summary>
	public static LevelPackData GetLevelPackDataByLevelName(string sLevelName)
	{
		LevelPackData pFoundLevelPackData = null;		
		
		foreach(KeyValuePair<string,LevelPackData> entry in LevelPackDataMap)
		{            
        	LevelPackData pLevelPackData = entry.Value;
			
			if (pLevelPackData.containsLevel(sLevelName))
			{
				pFoundLevelPackData = pLevelPackData;
				break;
			}
		}
		
		return pFoundLevelPackData;
	}	
	
	private static Dictionary<string, LevelPackData> GetAllCardDataFromXml()
	{
		XMLParser oXMLParser = new XMLParser();
		XMLNode oRootNode = null;
		
		TextAsset xmlFile = Resources.Load("LevelPacksData") as TextAsset;
		string xmlString = xmlFile.ToString();
		
		Dictionary<string, LevelPackData> packData = new Dictionary<string, LevelPackData> ();
		
		// Parse all the XML
		oRootNode = oXMLParser.Parse(xmlString);
		
		XMLNode currentCompletedLevelPackPurchaseInfo;
		XMLNodeList levelPackNodes = oRootNode.GetNodeList("ROOT>0>LEVEL_PACKS>0>LEVEL_PACK");

		// generic touchpoints for level pack upsell defined in the LevelPacksData.xml file live in this block
		XMLNodeList globalTouchpointList = oRootNode.GetNodeList("ROOT>0>LEVEL_PACKS>0>TOUCHPOINT");
		
		// Rebuilt on each parse; a repeated IDENTIFIER makes Dictionary.Add throw, which fails the
		// whole static load.
		levelCompletionTouchpoints = new Dictionary<string, LevelCompleteTouchpoint>();
		
		for (int j=0;j<globalTouchpointList.Count;j++)
		{
			XMLNode completedFreeLevelsTouchpointNode = globalTouchpointList[j] as XMLNode;
			string stringIdentifier = completedFreeLevelsTouchpointNode.GetValue("@IDENTIFIER");
			string touchpointTitle = completedFreeLevelsTouchpointNode.GetValue("@TITLE");
			string touchpointCaption = completedFreeLevelsTouchpointNode.GetValue("@CAPTION");
			string iconURL = completedFreeLevelsTouchpointNode.GetValue("@PICTURE_URL");

			levelCompletionTouchpoints.Add(stringIdentifier, new LevelCompleteTouchpoint(touchpointTitle, touchpointCaption, iconURL));
		}
		
		for (int i=0;i<levelPackNodes.Count;i++)
		{
			XMLNode currentPack = (XMLNode)levelPackNodes[i];
			string packName = currentPack.GetValue("@NAME");
			string packIdentifier = currentPack.GetValue("@IDENTIFIER_CODE");
			string packIconName = currentPack.GetValue("@ICON_NAME");
			string chapterPrefixes = currentPack.GetValue("@CHAPTER_PREFIXES");
			string completedFreeLevelsPrefab = currentPack.GetValue("@FREE_LEVELS_COMPLETED_UPSELL_PREFAB");
			string samplePackParent = currentPack.GetValue("@SAMPLE_PACK_PARENT");
			string packUpsellPriority = currentPack.GetValue("@PACK_UPSELL_PRIORITY");
			string packUpsellPrefab = currentPack.GetValue("@PACK_UPSELL_PREFAB");	
			string adCompletedIconURL = currentPack.GetValue("@ADREWARD_ICON_URL");
			// Per-pack touchpoints keyed by CHAPTER_PREFIX; a duplicate prefix within one pack
			// also throws.
			Dictionary<string,LevelCompleteTouchpoint> chapterTouchpoints = new Dictionary<string, LevelCompleteTouchpoint>();

			if (currentPack.ContainsKey("TOUCHPOINT"))
			{
				XMLNodeList touchpointNodes = currentPack["TOUCHPOINT"] as XMLNodeList;
				for (int j=0;j<touchpointNodes.Count;j++)
				{
					XMLNode completedFreeLevelsTouchpointNode = touchpointNodes[j] as XMLNode;
					string chapterPrefix = completedFreeLevelsTouchpointNode.GetValue("@CHAPTER_PREFIX");
					string touchpointTitle = completedFreeLevelsTouchpointNode.GetValue("@TITLE");
					string touchpointCaption = completedFreeLevelsTouchpointNode.GetValue("@CAPTION");
					string iconURL = completedFreeLevelsTouchpointNode.GetValue("@PICTURE_URL");

					chapterTouchpoints.Add(chapterPrefix, new LevelCompleteTouchpoint(touchpointTitle, touchpointCaption, iconURL));
				}			
			}
			
			if (currentPack.ContainsKey("PurchaseInfo"))
			{
				XMLNodeList purchaseNodes = currentPack["PurchaseInfo"] as XMLNodeList;
				// Only the first PurchaseInfo element is passed on, and packs without one get
				// null.
				currentCompletedLevelPackPurchaseInfo = purchaseNodes[0] as XMLNode;
			}
			else
			{
				currentCompletedLevelPackPurchaseInfo = null;
			}
			
			LevelPackData pack = new LevelPackData(packName, packIdentifier, packIconName, chapterPrefixes, 
			                                       chapterTouchpoints, completedFreeLevelsPrefab, samplePackParent, packUpsellPriority, 
												   packUpsellPrefab, adCompletedIconURL, currentCompletedLevelPackPurchaseInfo);
			
			// The pack key is the raw IDENTIFIER_CODE; two packs with the same code make Add
			// throw.
			packData.Add(packIdentifier, pack);
		}

		oXMLParser = null;
		oRootNode = null;
		
		return packData;
	}
	
	/// <summary>
	/// Works on names of the form chapter-level, and a name without a dash leads to "LevelPackUI".
	/// In a sample chapter, "5-2" gives "5-3" until the level reaches
	/// NUM_LEVELS_PER_CHAPTER_SAMPLE, then "Home". Otherwise "7-4" gives "7-5" while below
	/// NUM_LEVELS_PER_CHAPTER. At exactly that number it gives "8-1" when chapter 8 resolves to the
	/// same pack object as chapter 7, and "Home" if not. A higher level number leaves the result
	/// empty.
	/// </summary>
	public static string GetNextLevelWithoutChangingPacks(string currentLevelName)
	{
		string nextLevelName = String.Empty;
		
		if (currentLevelName.Contains("-"))
		{
			string[] splits = currentLevelName.Split(new char[]{'-'});
			string chapter = splits[0];
			string level = splits[1];
			
			if (isSampleLevelPackChapter(chapter))
			{
				if (Convert.ToInt32(level) < LevelStore.NUM_LEVELS_PER_CHAPTER_SAMPLE)
				{ 
					int nextLevelNum = Convert.ToInt32(level) + 1;
					nextLevelName = chapter + "-" + nextLevelNum;
				}
				else // it was the last Sample level that the player just beat, so just go to Home
				{
					nextLevelName = "Home";
				}
			}
			else
			{
				if (Convert.ToInt32(level) < LevelStore.NUM_LEVELS_PER_CHAPTER)
				{
					int nextLevelNum = Convert.ToInt32(level) +1;
					nextLevelName = chapter + "-" + nextLevelNum;
				}
				else if (Convert.ToInt32(level) == LevelStore.NUM_LEVELS_PER_CHAPTER)
				{
					//otherwise the level is 20 that we just completed
					//so if the next chapter's prefix is part of the same level pack then we continue onto it
					//otherwise we just go to "Home" if no levels to go to, because we're stopping at a 20-level level pack completion
					int nextChapterNum = Convert.ToInt32(chapter) + 1;
					string nextChapterPrefix = Convert.ToString(nextChapterNum);
					// Compares pack references; if neither chapter belongs to any pack, both
					// lookups are null and compare equal, so play continues to the next chapter.
					if (GetLevelPackDataByChapterPrefix(chapter) == GetLevelPackDataByChapterPrefix(nextChapterPrefix))
					{
						nextLevelName = nextChapterPrefix + "-" + "1";					
					}
					else
					{
						nextLevelName = "Home";
					}
				}
			}
		}
		else
		{
			nextLevelName = "LevelPackUI";
		}
		
		return nextLevelName;
	}

	/// <summary>
	/// Returns null when the player owns every pack.
	/// </summary>
	public static LevelPackData getNextHighestPriorityUnOwnedLevelPack()
	{
		LevelPackData nextPriorityPack = null;
		int levelPackCount =  LevelPackDataManager.m_pLevelPackDataMap.Count;
		LevelPackData[] sortedPacks = new LevelPackData[levelPackCount];
		LevelPackDataManager.m_pLevelPackDataMap.Values.CopyTo(sortedPacks, 0);
		// Negating CompareTo sorts by PackUpsellPriority from highest to lowest; Array.Sort is
		// unstable, so packs with equal priority have no fixed order.
		Array.Sort(sortedPacks, (pack1, pack2) => -pack1.PackUpsellPriority.CompareTo(pack2.PackUpsellPriority));

		foreach (LevelPackData currentPack in sortedPacks)
		{
			if (!PlayerDataManager.checkPlayerOwnsPack(currentPack))
			{
				nextPriorityPack = currentPack;
				break;
			}
		}
			
		return nextPriorityPack;
	}

	public static LevelPackData[] getPrioritySortedLevelPacks()
	{
		int levelPackCount =  LevelPackDataManager.m_pLevelPackDataMap.Count;
		LevelPackData[] sortedPacks = new LevelPackData[levelPackCount];
		LevelPackDataManager.m_pLevelPackDataMap.Values.CopyTo(sortedPacks, 0);
		Array.Sort(sortedPacks, (pack1, pack2) => -pack1.PackUpsellPriority.CompareTo(pack2.PackUpsellPriority));


		return sortedPacks;
	}
}

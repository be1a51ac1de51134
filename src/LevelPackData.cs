/*
 * Describes one level pack: its name, identifier code, chapter prefixes, upsell and ad-reward
 * settings, optional store pricing from an XML node, per-chapter completion touchpoints and any
 * active promotion. The constructor splits the comma-separated prefix string once into an ordered
 * list, and the chapter-number, first and last level and containment queries work on that list.
 * Level names are built as prefix, a dash and a number, with the number capped by LevelStore's
 * per-chapter counts and a smaller cap when the identifier marks a sample pack. The identifier
 * code also maps to LevelPackIdentifier and keys the localized pack name.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using DaltaRa.XML;

public class LevelPackData
{
	/// <summary>
	/// isSamplePack matches this as a case-sensitive substring of the identifier code.
	/// </summary>
	private const string SAMPLE_IDENTIFIER = "SAMPLE";
	
	public const int PACK_UPSELL_PRIORITY_NEVER = -1;
	
	protected string m_sName;
	protected string m_sIdentifierCode;
	protected string m_sIconName;
	protected string m_sChapterPrefixes;
	/// <summary>
	/// Built once in the constructor; assigning ChapterPrefixes later does not rebuild it, so
	/// ParsedChapterPrefixes must be set separately to keep the two in step.
	/// </summary>
	protected List<string> m_pParsedChapterPrefixes;

	protected string m_sFreeLevelsCompletedUpsellPrefab;
	protected string m_sSamplePackParent;
	protected int m_iPackUpsellPriority;
	protected string m_sPackUpsellPrefab;
	protected string m_sAdRewardIconUrl;
	private Dictionary<string, LevelCompleteTouchpoint> levelCompletionTouchpoints;
	private Promotions.PackDealInfo currentDeal;

	public LevelPackData (	string sName, string sIdCode, string sIconName, string sChapterPrefixes,
							Dictionary<string, LevelCompleteTouchpoint> completionTouchpoints,
							string freeLevelsCompletedUpsellPrefab,
							string samplePackParent, string packUpsellPriority, string sUpsellPrefab,
							string sAdRewardIconUrl, XMLNode purchaseData = null)
	{
		m_sName = sName;
		m_sIdentifierCode = sIdCode;
		m_sIconName = sIconName;
		m_sChapterPrefixes = sChapterPrefixes;
		m_sFreeLevelsCompletedUpsellPrefab = freeLevelsCompletedUpsellPrefab;
		m_sSamplePackParent = samplePackParent;
		m_sPackUpsellPrefab = sUpsellPrefab;
		// Convert.ToInt32 turns a null string into 0 and throws FormatException on non-numeric
		// text, so the priority must be an integer string such as "-1" for
		// PACK_UPSELL_PRIORITY_NEVER.
		m_iPackUpsellPriority = Convert.ToInt32(packUpsellPriority);
		m_sAdRewardIconUrl = sAdRewardIconUrl;
		levelCompletionTouchpoints = completionTouchpoints;
		
		m_pParsedChapterPrefixes = new List<string>();
		// Split neither trims nor drops entries: "12,13" gives "12" and "13", "12, 13" gives "12"
		// and " 13", and an empty string gives one empty prefix, so ChapterCount is 1.
		string[] tempArray = m_sChapterPrefixes.Split(',');
		
		foreach( string chapterPrefix in tempArray )
		{
			m_pParsedChapterPrefixes.Add( chapterPrefix );
		}
		
		// Without a purchase node PurchaseInfo stays null, which makes IsPurchaseable false.
		if (purchaseData != null)
		{
			string defaultPriceUsd = purchaseData.GetValue("@USD");
			string storeKit = purchaseData.GetValue("@StoreID");
			string storeItemAmazon = purchaseData.GetValue("@AmazonStoreID");
			PurchaseInfo = new Monetization.ItemPurchaseInfo(defaultPriceUsd, storeKit, storeItemAmazon);
		}
	}

	public Monetization.ItemPurchaseInfo PurchaseInfo { get; private set; }
	public int ChapterCount { get { return m_pParsedChapterPrefixes.Count; } }
	public int LevelsPerChapter { get { return LevelStore.NUM_LEVELS_PER_CHAPTER; } }
	public string ChapterPrefixes
	{
		get { return m_sChapterPrefixes; }
		set { m_sChapterPrefixes = value; }
	}
	public string FreeLevelsCompletedUpsellPrefab
	{
		get { return m_sFreeLevelsCompletedUpsellPrefab; }
		set { m_sFreeLevelsCompletedUpsellPrefab = value; }
	}
	public string SamplePackParent
	{
		get { return m_sSamplePackParent; }
		set { m_sSamplePackParent = value; }
	}
	public string IconName
	{
		get { return m_sIconName; }
		set { m_sIconName = value; }
	}
	[Obsolete("This property should no longer be used. Use ID instead.")]
	public string IdentifierCode
	{
		get { return m_sIdentifierCode; }
		set { m_sIdentifierCode = value; }
	}
	public LevelPackIdentifier ID
	{
		// Parsed afresh on each read; an identifier code with no matching enum name yields NONE.
		get { return StringToPackId(m_sIdentifierCode); }
	}
	public string Name
	{
		get { return m_sName; }
		set { m_sName = value; }
	}
	public List<string> ParsedChapterPrefixes
	{
		get { return m_pParsedChapterPrefixes; }
		set { m_pParsedChapterPrefixes = value; }
	}
	public int PackUpsellPriority
	{
		get { return m_iPackUpsellPriority; }
		set { m_iPackUpsellPriority = value; }
	}
	public string PackUpsellPrefab
	{
		get { return m_sPackUpsellPrefab; }
		set { m_sPackUpsellPrefab = value; }
	}
	public string AdRewardIconUrl
	{
		get { return m_sAdRewardIconUrl; }
		set { m_sAdRewardIconUrl = value; }
	}
	public bool IsPurchaseable { get { return PurchaseInfo != null; } }
	public bool HasFreeActiveDeal { get { return CurrentDeal != null && CurrentDeal.IsFreeDeal; } }
	public Promotions.PackDealInfo CurrentDeal
	{
		get
		{
			//Forget our deal if it has expired
			if (currentDeal != null && !currentDeal.Promo.Active)
			{
				currentDeal = null;
			}
			return currentDeal;
		}
		set
		{
			//Only overwrite our existing deal with non-expired deals
			if (value != null && value.Promo.Active)
			{
				currentDeal = value;
			}
		}
	}
	
	public int Chapters { get { return m_pParsedChapterPrefixes.Count; } }
	
	public int FirstChapterIndex 
	{ 
		get 
		{ 
			string firstChapter = this.getFirstChapterInPack();
			// Needs numeric chapter prefixes; an empty or non-numeric first prefix makes
			// Convert.ToInt32 throw FormatException.
			int firstChapterIndex = Convert.ToInt32(firstChapter);
			return firstChapterIndex;
		} 
	}
	
	public int LastChapterIndex 
	{ 
		get 
		{ 
			string lastChapter = this.getLastChapterInPack();
			int lastChapterIndex = Convert.ToInt32(lastChapter);
			return lastChapterIndex; 
		} 
	}

	public static LevelPackIdentifier StringToPackId(string packIdStr)
	{
		LevelPackIdentifier packId = LevelPackIdentifier.NONE;
		try
		{
			// ToUpper makes the match case-insensitive; a null input or an unknown name throws
			// inside the try and becomes NONE.
			packId = (LevelPackIdentifier)Enum.Parse(typeof(LevelPackIdentifier), packIdStr.ToUpper());
		}
		catch (Exception)
		{
			packId = LevelPackIdentifier.NONE;
		}
		return packId;
	}
	
	public string StringReplaceName(string stringToReplace)
	{
		LocalizationManager localizationManager = ColorZenGameEngine.Instance.LocalizationManager;

		string returnVal = stringToReplace;
		
		if (localizationManager != null
		&& !string.IsNullOrEmpty (stringToReplace))
		{
			// The pack's display name is looked up by its identifier code; in "Unlock
			// {#PACKNAME#}" only the inner token is replaced, so the braces stay around the name;
			// with no manager, empty input or no localized text the input comes back unchanged.
			string localizedText = localizationManager.GetTextForStringId (m_sIdentifierCode, string.Empty);
			if (!string.IsNullOrEmpty (localizedText))
			{
				//Pack identifier strings like {#PACKNAME#} are deprecated
				returnVal = stringToReplace.Replace ("#PACKNAME#", localizedText);
			}
		}
		
		return returnVal;
	}

	public LevelCompleteTouchpoint GetTouchpointForChapter (string chapterPrefix)
	{
		LevelCompleteTouchpoint touchpoint = null;

		// Returns null when no touchpoint map was given or the chapter has no entry.
		if (levelCompletionTouchpoints != null
		    && levelCompletionTouchpoints.ContainsKey (chapterPrefix))
		{
			touchpoint = levelCompletionTouchpoints[chapterPrefix];
		}

		return touchpoint;
	}
	
	public bool containsChapterPrefix(string sChapterPrefix)
	{
		bool result = false;
		
		result = m_pParsedChapterPrefixes.Contains( sChapterPrefix );
		
		return result;
	}
	
	public bool containsLevel(string sLevelName)
	{
		// Starts true and is only ever cleared, so a level passes when its prefix belongs to this
		// pack and its number is within the per-chapter cap.
		bool result = true;
		string chapterPrefix = LevelPackDataManager.GetChapterPrefixBySceneName( sLevelName );
		string levelNumStr = LevelPackDataManager.GetLevelNumberBySceneName( sLevelName );
		
		if( levelNumStr == string.Empty )
		{
			// this probably isn't a level pack, abandon ship.
			return false;
		}
		
		int levelNumber;
		try
		{
			// A number that fails to parse is logged and treated as not in the pack.
			levelNumber = Convert.ToInt32( levelNumStr );
		}
		catch( Exception e )
		{
			Debug.LogError("containsLevel FormatException : " + e + " : " + levelNumStr);
			return false;
		}
		if( m_pParsedChapterPrefixes.Contains( chapterPrefix ) == false )
		{
			result = false;
		}
		if( isSamplePack() )
		{
			// should only contain 10 levels.
			if( levelNumber > LevelStore.NUM_LEVELS_PER_CHAPTER_SAMPLE )
			{
				result = false;
			}
		}
		else if( levelNumber > LevelStore.NUM_LEVELS_PER_CHAPTER )
		{
			result = false;
		}
		
		return result;
	}

	public int getPlayerFacingChapterNumber( string sChapterPrefix )
	{
		int result = -1;

		if( this.containsChapterPrefix( sChapterPrefix ) )
		{
			// Turns the zero-based list position into a one-based number: with prefixes
			// "12,13,14", "13" gives 2, and an absent prefix gives -1.
			result = m_pParsedChapterPrefixes.IndexOf( sChapterPrefix );
			result ++;
		}

		return result;
	}
	
	public bool isChapterPrefixLastChapterInPack( string sChapterPrefix )
	{
		bool result = false;
		
		int chapterIndex = m_pParsedChapterPrefixes.IndexOf( sChapterPrefix );
		if( chapterIndex == ( m_pParsedChapterPrefixes.Count -1))
		{
			result = true;
		}
		
		return result;
	}
	
	public string getFirstLevelInPack()
	{
		string result = string.Empty;

		string levelNumber = 1.ToString ();
		
		if( m_pParsedChapterPrefixes != null
		&& m_pParsedChapterPrefixes.Count > 0 )
		{
			// The first level is always number 1 of the first chapter, so prefixes "12,13" give
			// "12-1"; with no chapters the result is empty.
			result = m_pParsedChapterPrefixes[ 0 ] + "-" + levelNumber;
		}
		
		return result;
	}
	
	public string getLastLevelInPack()
	{
		string result = string.Empty;
		
		// last level might not be divisible by the full set of levels.
		string levelNumber = string.Empty;

		if (isSamplePack ())
		{
			levelNumber = LevelStore.NUM_LEVELS_PER_CHAPTER_SAMPLE.ToString ();
		}
		else
		{
			levelNumber = LevelStore.NUM_LEVELS_PER_CHAPTER.ToString ();
		}
		
		if( m_pParsedChapterPrefixes != null
		&& m_pParsedChapterPrefixes.Count > 0 )
		{
			// The last level is the final chapter's highest number, using the sample cap for
			// sample packs, so prefixes "12,13" give "13-" followed by that cap.
			result = m_pParsedChapterPrefixes[ m_pParsedChapterPrefixes.Count-1 ] + "-" + levelNumber;
		}
		
		return result;
	}

	public bool isSamplePack ()
	{
		return m_sIdentifierCode.Contains(LevelPackData.SAMPLE_IDENTIFIER);
	}
	
	public string getChapterPrefixForPack(int chapterIndex)
	{
		// chapterIndex is zero-based and must not be negative; an index at or past the count logs
		// an error and yields an empty string.
		if (m_pParsedChapterPrefixes != null
		    && m_pParsedChapterPrefixes.Count > chapterIndex)
		{
			return m_pParsedChapterPrefixes[chapterIndex];
		}
		else
		{
			DebugUtils.LogError("Could not find " + chapterIndex + "  chapter for pack : " + this.ID);
		}
		
		return string.Empty;
	}
	
	public string getFirstChapterInPack()
	{
		if( m_pParsedChapterPrefixes != null
		&& m_pParsedChapterPrefixes.Count > 0 )
		{
			return m_pParsedChapterPrefixes[ 0 ];
		}
		else
		{
			DebugUtils.LogError("Could not find first chapter for pack : " + this.ID);
		}
		
		return string.Empty;
	}
	
	public string getThirdChapterInPack()
	{
		if( m_pParsedChapterPrefixes != null
		&& m_pParsedChapterPrefixes.Count > 2 ) // third chapter is index 2
		{
			return m_pParsedChapterPrefixes[ 2 ];
		}
		
		return string.Empty;
	}
	
	public string getLastChapterInPack()
	{
		if( m_pParsedChapterPrefixes != null
		&& m_pParsedChapterPrefixes.Count > 0 )
		{
			return m_pParsedChapterPrefixes[ m_pParsedChapterPrefixes.Count -1 ];
		}
		else
		{
			DebugUtils.LogError("Could not find last chapter for pack : " + this.ID);
		}
		
		return string.Empty;
	}
}

/*
 * Keeps a per-pack, in-memory cache of level progress on top of BaseDataManager. It mirrors that
 * cache to CZPlayerData storage and, when the data interface is an IDataTrackingPlatform, to that
 * platform as well. Each pack's entry holds an owned mark, an unlocked mark and a skipped list,
 * all as flat level indices from convertToJSLevelValue. Queries compare an index against these
 * marks, while updates raise the marks and then write the pack back under its IdentifierCode plus
 * a suffix. UpgradeData, which also runs whenever the data interface raises NewDataAvailable,
 * fills the cache: it either migrates base-class progress once, when the stored version is older,
 * or reloads every pack from storage.
 */
using System;
using System.Linq;
using System.Collections.Generic;

public class CachedDataManager : BaseDataManager
{
    /// <summary>
    /// Progress for one pack. The unlocked and owned values are high-water marks: after
    /// construction their setters can only raise them, never lower them.
    /// </summary>
    protected class LevelPackCacheData
    {
        /// <summary>
        /// Skipped entries are copied through Convert.ToInt32, so any IList of numbers can be
        /// passed, such as the int[] built by the loaders. A null list gives an empty list, so
        /// Skipped never works on null.
        /// </summary>
        public LevelPackCacheData(LevelPackIdentifier name, System.Collections.IList skipped, int unlocked, int owned)
        {
            Name = name;
            unlockedLevels = unlocked;
            ownedLevels = owned;
            if(skipped != null)
            {
                SkippedLevels = new List<int>(skipped.Count);
                for(int i = 0;
                    i < skipped.Count;
                    ++i)
                {
                    SkippedLevels.Add(System.Convert.ToInt32(skipped[i]));
                }
            }
            else
            {
                SkippedLevels = new List<int>();
            }
        }

        public LevelPackIdentifier Name { get; internal set; }
        public IList<int> SkippedLevels { get; private set; }
        /// <summary>
        /// Linear search over the skipped flat indices.
        /// </summary>
        public bool Skipped(int jsLevelNum) { return SkippedLevels.Contains(jsLevelNum); }

        private int unlockedLevels;
        public int UnlockedLevels
        {
            get { return unlockedLevels; }
            // Keeps the larger of the old and new values: with a current value of 12, assigning 9
            // leaves 12 and assigning 15 stores 15.
            internal set { unlockedLevels = (unlockedLevels < value) ? value : unlockedLevels; } 
        }

        private int ownedLevels;
        public int OwnedLevels
        {
            get { return ownedLevels; }
            // Same keep-the-larger rule as UnlockedLevels.
            internal set { ownedLevels = (ownedLevels < value) ? value : ownedLevels; }
        }
    }

    /// <summary>
    /// Cache keyed by pack ID. A pack absent from it reads as not owned, not unlocked, not complete
    /// and not skipped.
    /// </summary>
    private SortedList<LevelPackIdentifier, LevelPackCacheData> gameLevelsWebData;

    /// <summary>
    /// Storage key for the data version that UpgradeData compares against. The suffixes below are
    /// appended to a pack's IdentifierCode to form its per-pack storage keys.
    /// </summary>
    private readonly string DataVersionKey = "DataVersionKey";
    private readonly string OwnedSuffix = "_levelsOwned";
    private readonly string UnlockedSuffix = "_levelsUnlocked";
    private readonly string SkippedSuffix = "_levelsSkipped";

	/// <summary>
	/// Developer switch: while true every level reads as owned and unlocked; nothing is saved.
	/// </summary>
	public static bool TempUnlockAllLevels { get; set; }

	public CachedDataManager()
	{
		gameLevelsWebData = new SortedList<LevelPackIdentifier, LevelPackCacheData>();
		CZPlayerData.DataInterface.NewDataAvailable += DataInterface_NewDataAvailable;
	}

	void DataInterface_NewDataAvailable (object sender, EventArgs e)
	{
		// Every pack is dropped so stale values cannot survive the new data. UpgradeData then
		// refills the cache either by migrating or by reloading each pack.
		gameLevelsWebData.Clear();
		
		UpgradeData();
	}      
    #region generic data methods
	public void UpgradeData()
	{
		//get version
		//if below current version, upgrade as appropriate
		//store new version
		var dataVersion = TrackedBundleVersion.Version_1_6_9.index;
		var trackingData = CZPlayerData.DataInterface as Data.IDataTrackingPlatform;

		int savedVersion;
		if(trackingData != null)
		{
			// When a tracking platform is present, its value is used, read with
			// SyncOptions.Highest. Otherwise the local CZPlayerData value is used.
			savedVersion = trackingData.GetInt(DataVersionKey, Data.SyncOptions.Highest);
		}
		else
		{
			savedVersion = CZPlayerData.GetInt(DataVersionKey);
		}
		 
		if(dataVersion > savedVersion)
		{
			bool levelComplete;
			var packs = LevelPackDataManager.LevelPacks;
			// Each pack is walked from the flat index of the last level of its last chapter down
			// to level 1 of its first chapter.
			foreach(var pack in packs)
			{
				var chapterMin = pack.FirstChapterIndex;
				var chapterMax = pack.LastChapterIndex;
				var jsFirst = convertToJSLevelValue(chapterMin, 1);
				var jsLast = convertToJSLevelValue(chapterMax, pack.LevelsPerChapter);
				for(int i = jsLast; i >= jsFirst; i--)
				{
					// Completion comes from the base class, using a legacy "chapter-level" name
					// and ignoring the cache.
					levelComplete = IsLevelCompletedUpgradeOnly(i);
					if(!levelComplete)
					{
						// A locked level is only checked for ownership; that check writes
						// ownership into the cache when the base class reports it.
						if(!IsLevelUnlocked(i, pack))
						{
							IsLevelOwned(i, pack);
							continue;
						}

						// An unlocked but incomplete level whose next level is also unlocked is
						// recorded as skipped, and recording the skip raises the unlock mark to i
						// + 1. The jsLast test keeps i + 1 inside this pack.
						if(i != jsLast && IsLevelUnlocked(i + 1, pack))
						{
							//special case level unlocks
							//if next level is unlocked, then it was skipped
							SkipLevelUpgradeOnly(i, pack);
						}
					}
					else
					{
						// The two-argument overload caches the completion, raising owned to i and
						// unlocked to i + 1.
						IsLevelCompletedUpgradeOnly(i, pack);
					}
				}

				//save off differently depending on platform
				SaveLevelOwnedVersion168(pack);
				SaveLevelUnlockedVersion168(pack);
				// ignoreEmpty stops a pack with no skips from overwriting its stored skipped
				// string with an empty one.
				SaveLevelSkippedVersion168(pack, true);
				//ready for work

			}

			if(trackingData != null)
			{
				// The version is written to both stores, so whichever source the check above reads
				// will see it on the next run.
				trackingData.SetInt(DataVersionKey, dataVersion, Data.SyncOptions.Highest);
			}
			
			CZPlayerData.SetInt(DataVersionKey, dataVersion);
		}
		else
		{
			// Data is already at the target version, so the cache is rebuilt purely from the
			// stored per-pack values.
			WarmupCache();
		}
	}
    #endregion
    
    #region IDataManager implementation
	#region owned
	public override bool IsLevelOwned(string levelName)
	{
		int chapter;
		int level;
		var success = LevelPackDataManager.ParseLevelName(levelName, out chapter, out level);
		// When the name does not parse, the result is true, because the false branch returns
		// !success. The unlocked and completed string overloads below behave the same way.
		return success ? IsLevelOwned(chapter, level) : !success;
		}

		/// <summary>
		/// Looks up the pack by chapter and tests the flat index against the cached owned mark.
		/// TempUnlockAllLevels overrides a false result.
		/// </summary>
		public override bool IsLevelOwned(int chapterName, int levelValue)
		{
			LevelPackData targetPack;
			int jsValue;
			var owned = IsCacheLevelOwned(chapterName, levelValue, out targetPack, out jsValue);
		return owned || TempUnlockAllLevels;
		}
	#endregion

	#region unlock
	public override bool IsLevelUnlocked(string levelName)
	{
		int chapter;
		int level;
		var success = LevelPackDataManager.ParseLevelName(levelName, out chapter, out level);
		return success ? IsLevelUnlocked(chapter, level) : !success;
		}

		public override bool IsLevelUnlocked(int chapterName, int levelValue)
		{
			int jsValue;
			LevelPackData targetPack;
			var unlocked = IsCacheLevelUnlocked(chapterName, levelValue, out targetPack, out jsValue);
			return unlocked || TempUnlockAllLevels;
		}
	#endregion

	#region completed
	public override bool IsLevelCompleted(string levelName)
	{
		int chapter;
		int level;
		var success = LevelPackDataManager.ParseLevelName(levelName, out chapter, out level);
		return success ? IsLevelCompleted(chapter, level) : !success;
		}

		/// <summary>
		/// Complete means the index is below the unlock mark and not in the skipped list.
		/// TempUnlockAllLevels has no effect here.
		/// </summary>
		public override bool IsLevelCompleted(int chapterName, int levelValue)
		{
			int jsLevelValue;
			LevelPackData targetPack;
			var completed = IsCacheLevelComplete(chapterName, levelValue, out targetPack, out jsLevelValue);
			return completed;
		}
	#endregion

	/// <summary>
	/// Completed count is the pack's unlock mark minus its skips, minus every level in the chapters
	/// before the pack, because the mark is a flat index over all chapters. E.g. FirstChapterIndex
	/// 3, LevelsPerChapter 20, unlocked 45 and two skips give 45 - 2 - 40 = 3. A pack with no cache
	/// entry counts 0.
	/// </summary>
	public override int GetCompletedLevelsInPack(LevelPackData levelPack)
	{
		int completed = 0;
		LevelPackCacheData data;
		if (gameLevelsWebData.TryGetValue(levelPack.ID, out data))
		{
			completed += data.UnlockedLevels - data.SkippedLevels.Count;
			completed -= levelPack.LevelsPerChapter * (levelPack.FirstChapterIndex - 1);
		}
		return completed;
	}

	/// <summary>
	/// Sums GetCompletedLevelsInPack over every pack except sample packs.
	/// </summary>
	public override int CompletedLevels
	{
		get
		{
			var completed = 0;
			foreach (var pack in LevelPackDataManager.LevelPacks)
			{
				if (!pack.isSamplePack())
				{
					completed += GetCompletedLevelsInPack(pack);
				}
			}
			return completed;
		}
	}

	public override bool HasLevelBeenSkipped(int chapter, int level)
	{
		int jsLevelValue
		;
		LevelPackData targetPack;
		var skipped = IsCacheLevelSkipped(chapter, level, out targetPack, out jsLevelValue);
		return skipped;
	}
	public override void OwnLevel(string levelName)
	{
		int chapter;
		int level;
		if (LevelPackDataManager.ParseLevelName(levelName, out chapter, out level))
		{
			OwnLevel(chapter, level);
		}
	}
    /// <summary>
    /// Only a level not yet owned changes anything: the owned mark is raised to its index and the
    /// pack's owned value is saved. With a null pack the cache update is skipped and the save
    /// returns at once.
    /// </summary>
    public override void OwnLevel(int chapterName, int levelValue)
	{
		//check if cached
		LevelPackData targetPack;
		int jsValue;
		var cached = IsCacheLevelOwned(chapterName, levelValue, out targetPack, out jsValue);
		if(!cached)
		{
			//if not cached, update cache
			if (targetPack != null)
			{
				UpdateOwnedCache(targetPack.ID, jsValue);
			}

			//and call save
			SaveLevelOwnedVersion168(targetPack);
		}
	}

	public override bool UnlockLevel(string levelName)
	{
		int chapter;
		int level;
		bool unlocked;
		if (LevelPackDataManager.ParseLevelName(levelName, out chapter, out level))
		{
			unlocked = UnlockLevel(chapter, level);
		}
		else
		{
			unlocked = false;
		}
		return unlocked;
	}
	/// <summary>
	/// Returns true whether or not the level was already unlocked. Unlocking raises the unlock mark
	/// and, through the default normalizeOwnership, the owned mark too. Only the unlock value is
	/// saved here.
	/// </summary>
	public override bool UnlockLevel(int chapterName, int levelValue)
	{
		//check if cached
		LevelPackData targetPack;
		int jsValue;
		var result = false;
		var cached = IsCacheLevelUnlocked(chapterName, levelValue, out targetPack, out jsValue);
		if(!cached)
		{
			//if not cached, update cache
			if (targetPack != null)
			{
				UpdateUnlockedCache(targetPack.ID, jsValue);
			}

			//and call save
			SaveLevelUnlockedVersion168(targetPack);

			result = true;
		}
		else
		{
			result = true;
		}

		return result;
	}

	public override void CompleteLevel(string levelName)
	{
		int chapter;
		int level;
		if (LevelPackDataManager.ParseLevelName(levelName, out chapter, out level))
		{
			CompleteLevel(chapter, level);
		}
	}
    /// <summary>
    /// For a level not yet complete, this removes it from the skips, raises owned to its index and
    /// unlocked to the next index, then saves the skips and the unlock value. The achievement
    /// action fires on every call, even for a level that was already complete.
    /// </summary>
    public override void CompleteLevel(int chapterName, int levelValue)
	{
		//check if let completed
		int jsLevelValue;
		LevelPackData targetPack;
		var cached = IsCacheLevelComplete(chapterName, levelValue, out targetPack, out jsLevelValue);
		if(!cached)
		{
			//if not cached, co cache
			if (targetPack != null)
			{
				UpdateCompleteCache(targetPack.ID, jsLevelValue);
			}
			
			//call save
			SaveLevelSkippedVersion168(targetPack); 
			SaveLevelUnlockedVersion168(targetPack);
		}

		ColorZenGameEngine.Instance.AchievementManager.FireLevelsCompleteAction();
	}

	/// <summary>
	/// The level is added to the skips, and the unlock mark raised past it, only when it is not
	/// already skipped. The skips and the unlock value are saved on every call with a non-null
	/// pack.
	/// </summary>
	public override void SkipLevel(int chapter, int level)
	{
		//check is cached
		int jsLevelValue;
		LevelPackData targetPack;
		var cached = IsCacheLevelSkipped(chapter, level, out targetPack, out jsLevelValue);

		//if not cached
		//update cache
		//do not add if: already cached
		if(targetPack != null && cached == false)
		{
			UpdateSkipsCache(targetPack.ID, jsLevelValue);
		}
		
		//call cached save
		SaveLevelSkippedVersion168(targetPack);

		SaveLevelUnlockedVersion168(targetPack);
	}
    #endregion
    
    #region cache handling
	/// <summary>
	/// Replaces each pack's cache entry with the values read from storage.
	/// </summary>
	private void WarmupCache()
	{
		var packs = LevelPackDataManager.LevelPacks;
		foreach(var pack in packs)
		{
			LoadLevelPackVersion168(pack);
		}
	}

	//effectively depcreated from 1.6.8 to 1.7
	private bool IsLevelCompletedUpgradeOnly(int jsValue)
	{
		var result = false;

		int chapter;
		int level;
		// Rebuilds a "chapter-level" name from the flat index and asks the base class, bypassing
		// the cache. E.g. with 20 levels per chapter, index 22 becomes "2-3".
		var jsLevelNum = convertFromJSLevelValue(jsValue, out chapter, out level);
		var legacyName = chapter + "-" + level;

		result = base.IsLevelCompleted(legacyName);

		return result;
	}
	/// <summary>
	/// Migration helper: the cache answers first, otherwise the base class is asked. A positive
	/// base answer is written into the cache. The base call receives the chapter and the
	/// level-within-chapter returned by convertFromJSLevelValue.
	/// </summary>
	private bool IsLevelOwned(int jsValue, LevelPackData levelPack)
	{
		bool owned;
		int level;
		int chapter;
		var cached = IsCacheLevelOwned(jsValue, levelPack);
		var jsLevelNum = convertFromJSLevelValue(jsValue, out chapter, out level);
		owned = cached || base.IsLevelOwned(chapter, jsLevelNum);
		//check owned level against cache
		//if target level is active
		//		update
		if(owned && !cached)
		{
			//bypass platform level check because this is a private method
			UpdateOwnedCache(levelPack.ID, jsValue);
		}
		return owned;
	}
	/// <summary>
	/// Same cache-then-base pattern as IsLevelOwned. Caching a base-reported unlock also raises the
	/// owned mark, through the default normalizeOwnership.
	/// </summary>
	private bool IsLevelUnlocked(int jsValue, LevelPackData targetData)
	{
		bool unlocked;
		var chapter = 0;
		var level = 0;
		var cached = IsCacheLevelUnlocked(jsValue, targetData);
		var jsLevelNum = convertFromJSLevelValue(jsValue, out chapter, out level);
		unlocked = cached || base.IsLevelUnlocked(chapter, jsLevelNum);
		//check unlocked level against cache
		//if target level is active
		//		update
		if(unlocked && !cached)
		{
			//bypass platform level check because this is a private method
			UpdateUnlockedCache(targetData.ID, jsValue);
		}
		return unlocked;
	}
	/// <summary>
	/// Reads the stored unlock mark directly, preferring the tracking platform's value, and
	/// compares the index against it without touching the cache.
	/// </summary>
	private bool IsLevelUnlockedVersion168(int jsValue, LevelPackData levelPack)
	{
		var unlockedLevel = CZPlayerData.GetInt(levelPack.IdentifierCode + UnlockedSuffix);

		var platformDataInterface = CZPlayerData.DataInterface as Data.IDataTrackingPlatform;
		if (platformDataInterface != null)
		{
			unlockedLevel = platformDataInterface.GetInt(levelPack.IdentifierCode + UnlockedSuffix, Data.SyncOptions.Highest);
		}

		var unlocked = jsValue <= unlockedLevel;
		return unlocked;
	}
    /// <summary>
    /// Writes the pack's cached unlock mark, or 0 when the pack is missing from the cache. The
    /// tracking platform is written first when present, then local storage.
    /// </summary>
    private void SaveLevelUnlockedVersion168(LevelPackData levelPack)
	{
		if (levelPack == null)
		{
			return;
		}
		var platformDataInterface = CZPlayerData.DataInterface as Data.IDataTrackingPlatform;
		int unlockedLevel;
        try
        {
		    var packCache = gameLevelsWebData[levelPack.ID];
		    unlockedLevel = packCache.UnlockedLevels;
        }
        catch
        {
            unlockedLevel = 0;
        }

        if (platformDataInterface != null)
		{
			platformDataInterface.SetInt(levelPack.IdentifierCode + UnlockedSuffix, unlockedLevel, Data.SyncOptions.Highest);
		}
		CZPlayerData.SetInt(levelPack.IdentifierCode + UnlockedSuffix, unlockedLevel);
	}
	//needed for version check
	private bool IsLevelCompletedUpgradeOnly(int jsValue, LevelPackData targetPack)
	{
		var completed = false;
		var chapter = 0;
		var level = 0;
		var cachedComplete = IsCacheLevelComplete(jsValue, targetPack);
		var jsLevelNum = convertFromJSLevelValue(jsValue, out chapter, out level);
		// Cache-then-base completion check used by UpgradeData. A completion reported by the base
		// class is recorded through UpdateCompleteCache.
		completed = cachedComplete || base.IsLevelCompleted(chapter, jsLevelNum);
		if(completed && !cachedComplete)
		{
			UpdateCompleteCache(targetPack.ID, jsValue);	
		}
		return completed;
	}
	/// <summary>
	/// Adds the skip only if it is absent; adding it also raises the unlock mark to jsValue + 1.
	/// </summary>
	private void SkipLevelUpgradeOnly(int jsValue, LevelPackData targetData)
	{
		var skipped = IsCacheLevelSkipped(jsValue, targetData);
		if (!skipped)
		{
			UpdateSkipsCache(targetData.ID, jsValue);
		}
	}
	//this is only here for migrating off of 1.6.8
	private bool IsLevelSkippedVersion168(int jsValue, LevelPackData levelPack)
	{
		// Parses the locally stored comma-separated list, e.g. "4,9" becomes [4, 9]. A missing or
		// empty string means not skipped.
		var skippedLevels = CZPlayerData.GetString(levelPack.IdentifierCode + SkippedSuffix);
		bool skipped = !string.IsNullOrEmpty(skippedLevels);
		if(skipped)
		{
			int[] skippedArray = Array.ConvertAll(skippedLevels.Split(','), Convert.ToInt32);

			skipped = skippedArray.Contains(jsValue);
		}
		return skipped;
	}
	/// <summary>
	/// Writes the cached skip list as a comma-joined string, to local storage only. An empty or
	/// missing list writes an empty string, unless ignoreEmpty is set; then the stored value is
	/// left as it is.
	/// </summary>
	private void SaveLevelSkippedVersion168(LevelPackData levelPack, bool ignoreEmpty = false)
	{
		if (levelPack == null)
		{
			return;
		}
		//get skipped from cache
		IList<int> skipped = null;
        try
        {
            var packCache = gameLevelsWebData[levelPack.ID];
            skipped = packCache.SkippedLevels;
        }
        catch
        {
            skipped = null;
        }
		//if skipped not null && skipped.count > 0
		//		make string
		if(skipped != null && skipped.Count > 0)
		{
			var str = string.Join(",", Array.ConvertAll(skipped.ToArray(), x => x.ToString()));
			CZPlayerData.SetString(levelPack.IdentifierCode + SkippedSuffix, str);
		}
		else if(!ignoreEmpty)
		{
			//else if default !ignoreEmpty
			//		save empty string
			CZPlayerData.SetString(levelPack.IdentifierCode + SkippedSuffix, string.Empty);
		}
	}
	/// <summary>
	/// Compares against the locally stored owned mark only, ignoring any tracking platform.
	/// </summary>
	private bool IsLevelOwnedVersion168(int jsValue, LevelPackData levelPack)
	{
		//get owned level from file
		var ownedLevel = CZPlayerData.GetInt(levelPack.IdentifierCode + OwnedSuffix);

		//make result
		var owned = jsValue <= ownedLevel;

		return owned;
	}
    /// <summary>
    /// Mirror of SaveLevelUnlockedVersion168 for the owned mark, also writing 0 for an uncached
    /// pack.
    /// </summary>
    private void SaveLevelOwnedVersion168(LevelPackData levelPack)
	{		
		if (levelPack == null)
		{
			return;
		}
		var platformDataInterface = CZPlayerData.DataInterface as Data.IDataTrackingPlatform;
		int ownedLevel;
        try
        {		
		    var packCache = gameLevelsWebData[levelPack.ID];
		    ownedLevel = packCache.OwnedLevels;
        }
        catch
        {
            ownedLevel = 0;
        }

		if (platformDataInterface != null)
		{
			platformDataInterface.SetInt(levelPack.IdentifierCode + OwnedSuffix, ownedLevel, Data.SyncOptions.Highest);
		}
		CZPlayerData.SetInt(levelPack.IdentifierCode + OwnedSuffix, ownedLevel);
	}

	/// <summary>
	/// Builds a fresh cache entry from storage. Owned and unlocked come from the tracking platform
	/// when present, replacing the first local reads, and otherwise from local storage. Skips
	/// always come from the local comma-separated string.
	/// </summary>
	private void LoadLevelPackVersion168(LevelPackData levelPack)
	{
		//load data from storage
		var platformDataInterface = CZPlayerData.DataInterface as Data.IDataTrackingPlatform;
		var ownedLevel = CZPlayerData.GetInt(levelPack.IdentifierCode + OwnedSuffix);
		var unlockedLevel = CZPlayerData.GetInt(levelPack.IdentifierCode + UnlockedSuffix);
		var skippedLevels = CZPlayerData.GetString(levelPack.IdentifierCode + SkippedSuffix);

		if (platformDataInterface != null)
		{
			ownedLevel = platformDataInterface.GetInt(levelPack.IdentifierCode + OwnedSuffix, Data.SyncOptions.Highest);
			unlockedLevel = platformDataInterface.GetInt(levelPack.IdentifierCode + UnlockedSuffix, Data.SyncOptions.Highest);
		}
		else
		{
			ownedLevel = CZPlayerData.GetInt(levelPack.IdentifierCode + OwnedSuffix);
			unlockedLevel = CZPlayerData.GetInt(levelPack.IdentifierCode + UnlockedSuffix);
		}
		int[] skippedArray;

		//if string isn't null
		//      pack and return

		//else
		//		return empty list
		if(!String.IsNullOrEmpty(skippedLevels))
		{
			skippedArray = Array.ConvertAll(skippedLevels.Split(','), Convert.ToInt32);
		}
		else
		{
			skippedArray = new int[0];
		}
		var cache = new LevelPackCacheData(levelPack.ID, skippedArray, unlockedLevel, ownedLevel);
		// Indexer assignment replaces any existing entry for the pack.
		gameLevelsWebData[levelPack.ID] = cache;
	}
    
    #region cache updates
	/// <summary>
	/// With remove false, the index is added to the skips if absent and unlock is raised to jsValue
	/// + 1, so a skipped level unlocks the next one. With remove true, the index is deleted from
	/// the skips. With no entry, one is created with owned jsValue and unlocked jsValue + 1, even
	/// when removing.
	/// </summary>
	private void UpdateSkipsCache(LevelPackIdentifier id, int jsValue, bool remove = false)
	{		
		LevelPackCacheData cache;
		if(gameLevelsWebData.TryGetValue(id, out cache))
		{
			//data exists, update as appropriate
			if(!remove)
			{
				if(!cache.Skipped(jsValue))
					cache.SkippedLevels.Add(jsValue);
				//ensure unlocked increments, was running into problems
				//with refreshs not updating number, but not sure on details
				cache.UnlockedLevels = jsValue + 1; 
			}
			else
			{
				cache.SkippedLevels.Remove(jsValue);
			}
		}
		else
		{
			//no such data, add as appropriate
			var skipped = remove ? new int[0] : new int[] { jsValue };
			cache = new LevelPackCacheData(id, skipped, jsValue + 1, jsValue);
			gameLevelsWebData[id] = cache;
		}
	}
	/// <summary>
	/// Raises the unlock mark, and with normalizeOwnership the owned mark follows, so an unlocked
	/// level also reads as owned. A new entry gets owned 0 when normalizeOwnership is false.
	/// </summary>
	private void UpdateUnlockedCache(LevelPackIdentifier id, int jsUnlockValue, bool normalizeOwnership = true)
	{
		LevelPackCacheData cache;
		if(gameLevelsWebData.TryGetValue(id, out cache))
		{
			//data exists, update as appropriate
			cache.UnlockedLevels = jsUnlockValue;
			if(normalizeOwnership)
			{
				cache.OwnedLevels = jsUnlockValue;
			}
		}
		else
		{
			//no such data, add as appropriate
			var ownedByDefault = normalizeOwnership ? jsUnlockValue : 0;
			cache = new LevelPackCacheData(id, new int[0], jsUnlockValue, ownedByDefault);
			gameLevelsWebData[id] = cache;
		}
	}
	/// <summary>
	/// Raises the owned mark. A new entry starts with unlocked 0, so ownership alone unlocks
	/// nothing.
	/// </summary>
	private void UpdateOwnedCache(LevelPackIdentifier id, int jsValue)
	{
		LevelPackCacheData cache;
		if(gameLevelsWebData.TryGetValue(id, out cache))
		{
			//data exists, update as appropriate
			cache.OwnedLevels = jsValue;
		}
		else
		{
			//no such data, add as appropriate
			cache = new LevelPackCacheData(id, new int[0], 0, jsValue);
			gameLevelsWebData[id] = cache;
		}
	}
	/// <summary>
	/// On an existing entry this clears any skip of the level, raises owned to jsValue and raises
	/// unlocked to jsValue + 1 without pulling owned up to jsValue + 1. E.g. completing index 7
	/// leaves owned at least 7 and unlocked at least 8, so IsCacheLevelComplete(7) sees 7 &lt; 8.
	/// </summary>
	private void UpdateCompleteCache(LevelPackIdentifier id, int jsValue)
	{
		LevelPackCacheData cache;
		if(gameLevelsWebData.TryGetValue(id, out cache))
		{
			//cache exists, update as appropriate
			UpdateSkipsCache(id, jsValue, true);
			UpdateOwnedCache(id, jsValue);
			UpdateUnlockedCache(id, jsValue + 1, false);
		}
		else
		{
			//cache does not exist, add as appropriate
			cache = new LevelPackCacheData(id, new int[0], jsValue + 1, jsValue);
			gameLevelsWebData[id] = cache;
		}
	}
	#endregion 
    
	#region cache query
	//isCache methods all return false in case of failure
	private bool IsCacheLevelOwned(int chapter, int level, out LevelPackData targetPack, out int jsValue)
	{
		//convert to js name
		//pass to isCacheOwnedJS

		targetPack = LevelPackDataManager.GetLevelPackDataByChapterPrefix (chapter.ToString ());
		jsValue = convertToJSLevelValue (chapter, level);
		return IsCacheLevelOwned (jsValue, targetPack);
	}
	private bool IsCacheLevelOwned(int jsValue, LevelPackData targetPack)
	{
		//set default result to false
		//if target level is in an active pack
		//		check cache, set result
		var result = false;
		// The catch covers both a pack missing from the cache and a null targetPack; each reads as
		// not owned.
		try
		{
			var pack = gameLevelsWebData [targetPack.ID];
			result = jsValue <= pack.OwnedLevels;
		}
		catch
		{
			//no data stored for this pack, default false  
			result = false;
		}

		return result;
	}  

	private bool IsCacheLevelUnlocked(int chapter, int level, out LevelPackData targetPack, out int jsValue)
	{
		//as above
		targetPack = LevelPackDataManager.GetLevelPackDataByChapterPrefix (chapter.ToString ());
		jsValue = convertToJSLevelValue (chapter, level);
		return IsCacheLevelUnlocked (jsValue, targetPack);
	}
	private bool IsCacheLevelUnlocked(int jsValue, LevelPackData targetPack)
	{
		//as above
		var result = false;
		try
		{
			var pack = gameLevelsWebData [targetPack.ID];
			// Inclusive test: the level at the mark itself is unlocked.
			result = jsValue <= pack.UnlockedLevels;
		}
		catch
		{
			result = false;
		}

		return result;
	}

	private bool IsCacheLevelComplete(int chapter, int level, out LevelPackData targetPack, out int jsValue)
	{
		//as above
		targetPack = LevelPackDataManager.GetLevelPackDataByChapterPrefix (chapter.ToString ());
		jsValue = convertToJSLevelValue (chapter, level);
		return IsCacheLevelComplete (jsValue, targetPack);
	}
	private bool IsCacheLevelComplete(int jsValue, LevelPackData targetPack)
	{
		//as above
		var result = false;
		try
		{
			var pack = gameLevelsWebData [targetPack.ID];
			// Strict test: the level at the mark is unlocked but not yet complete, and a skipped
			// level below the mark is not complete.
			result = jsValue < pack.UnlockedLevels;
			result &= !pack.Skipped (jsValue);
		}
		catch
		{
			result = false;
		}

		return result;
	}

	private bool IsCacheLevelSkipped(int chapter, int level, out LevelPackData targetPack, out int jsValue)
	{
		//as above
		targetPack = LevelPackDataManager.GetLevelPackDataByChapterPrefix (chapter.ToString ());
		jsValue = convertToJSLevelValue (chapter, level);
		return IsCacheLevelSkipped (jsValue, targetPack);
	}
	private bool IsCacheLevelSkipped(int jsValue, LevelPackData targetPack)
	{
		//as above
		var result = false;
		try
		{
			var pack = gameLevelsWebData [targetPack.ID];
			result = pack.Skipped (jsValue);
		}
		catch
		{
			result = false;
		}

		return result;
	}
	#endregion 
    #endregion

    #region value conversion
	/// <summary>
	/// Returns 0 when the name does not parse, which is also the index of chapter 1, level 1.
	/// </summary>
	private int convertLevelNameToJavascriptValue(string levelName)
	{
		int chapter;
		int level;
		var jsLevelValue = 0;

		if(LevelPackDataManager.ParseLevelName(levelName, out chapter, out level))
		{
			jsLevelValue = convertToJSLevelValue(chapter, level);
		}

		return jsLevelValue;
	}
	/// <summary>
	/// Folds chapter and 1-based level into a 0-based flat index. E.g. with 20 levels per chapter,
	/// chapter 2 level 3 gives 20 * 1 + 2 = 22.
	/// </summary>
	private int convertToJSLevelValue(int chapter, int level)
	{
		return LevelStore.NUM_LEVELS_PER_CHAPTER * (chapter - 1) + (level - 1);
	}
    /// <summary>
    /// Inverse of convertToJSLevelValue: with 20 per chapter, 22 gives chapter 22 / 20 + 1 = 2 and
    /// level 22 % 20 + 1 = 3. The return value is the level, not the index.
    /// </summary>
    private int convertFromJSLevelValue(int jsValue, out int chapter, out int level)
    {
        chapter = jsValue / LevelStore.NUM_LEVELS_PER_CHAPTER + 1;
        level = jsValue % LevelStore.NUM_LEVELS_PER_CHAPTER + 1;
        return level;
    }
	#endregion
}

/*
 * Stores player progress and settings in CZPlayerData, either under fixed keys or under per-level
 * keys built as "chapter-level" plus an owned, unlocked or completed suffix. The three level flags
 * are stored separately. A level must be owned before it can be unlocked, a skipped level is one
 * that is owned and unlocked but not completed, and chapter calls act on level 1 of that chapter.
 * Booleans and enums are saved as integers. The static constructor syncs CZPlayerData before any
 * of these reads or writes run, and completion totals are counted by walking every level in a
 * range of chapters.
 */
using System;

public class BaseDataManager : IDataTransformer
{
    /// <summary>
    /// Level keys are the level name plus a suffix, so chapter 3 level 7 is owned under
    /// "3-7_owned", unlocked under "3-7_unlocked" and completed under "3-7_completed".
    /// </summary>
    protected const string OWNED_SUFFIX = "_owned";
    private const string UNLOCK_SUFFIX = "_unlocked";
    private const string COMPLETED_SUFFIX = "_completed";
    private const string CHAPTER_PREFIX = "chapter_";
    private const string NUM_SKIPS_IN_INVENTORY = "NUM_SKIPS_IN_INVENTORY";
    private const string INITIAL_SKIP_REWARDED = "INITIAL_SKIPS_REWARDED";
    private const string PLAYER_PURCHASED_APP_CHECK = "PLAYER_PURCHASED_APP";
    private const string BRING_MENU_TUTORIAL = "BMT";
    private const string LEVEL_PACK_UI_SCROLL_TUTORIAL = "LPUST";
    private const string LAST_PLAYED_LEVEL = "LPL";
    private const string HAS_USED_SKIPS_KEY = "HAS_USED_SKIPS";
    private const string CHAPTER_PACK_TO_ORIENT_ON = "CHAPTER_PACK_TO_ORIENT_ON_NEW";
    private const string PLAYER_OWNS_REMOVE_LEVEL_RESTRICTIONS = "PLAYER_OWNS_REMOVE_LEVEL_RESTRICTIONS";
    private const string PLAYER_HAS_SEEN_CHAPTER_UNLOCK_PREFIX = "PLAYER_HAS_SEEN_CHAPTER_UNLOCK_";
    private const string PLAYER_OWNS_PACK_PREFIX = "PLAYER_OWNS_PACK_";
    private const string RATING_KEY = "player_app_rating";
    private const string GAME_SETTING_KEY ="dynamicSettings";
    /// <summary>
    /// Reuses the key defined by MusicController, so this class and MusicController read and write
    /// the same stored audio state.
    /// </summary>
    private const string AUDIO_STATE_KEY = MusicController.AUDIO_STATE_KEY;

    public BaseDataManager()
    {
        
    }

    /// <summary>
    /// Runs once, before the first instance is created or any static member is used, so player data
    /// is synced before any property or method here touches it.
    /// </summary>
    static BaseDataManager(){
        CZPlayerData.SyncPlayerData();
    
    
    }

    #region Public settings and state data
    /// <summary>
    /// Saved as the enum's integer value, so renumbering AudioState members would change the
    /// meaning of values already saved.
    /// </summary>
    public AudioState CurrentAudioState
    {
        get
        {
            return (AudioState)CZPlayerData.GetInt(AUDIO_STATE_KEY);
        }

        set
        {
            CZPlayerData.SetInt(AUDIO_STATE_KEY, (int)value);
        }
    }

    /// <summary>
    /// Shares its key with SetPlayerPurchasedAppCheck and GetPlayerPurchasedAppCheck, which read
    /// and write the same integer without the enum cast.
    /// </summary>
    public PurchaseState CurrentPurchaseState
    {
        get
        {
            return (PurchaseState)CZPlayerData.GetInt(PLAYER_PURCHASED_APP_CHECK);
        }
        set
        {
            CZPlayerData.SetInt(PLAYER_PURCHASED_APP_CHECK, (int)value);
        }
    }

    public int AvailableSkips
    {
        get
        {
            return CZPlayerData.GetInt(NUM_SKIPS_IN_INVENTORY);
        }
        set
        {
            CZPlayerData.SetInt(NUM_SKIPS_IN_INVENTORY, value);
        }
    }

	public int CurrentAppRating
	{
		get
		{
			return CZPlayerData.GetInt(RATING_KEY);
		}
		set
		{
			CZPlayerData.SetInt(RATING_KEY, value);
		}
	}

    /// <summary>
    /// Walks down from levelNumber to 1 and owns each level in the chapter that is not owned yet.
    /// For example, levelNumber 5 in chapter 2 owns any of 2-1 through 2-5 that are missing. A
    /// levelNumber below 1 does nothing.
    /// </summary>
    public void SetNextUnownedLevelByLevelId(int levelNumber, int chapterNumber)
    {

        // owns previous levels not owned before current level number
        // based only on level number and chapter
        for (int i = levelNumber; i >= 1; i--)
        {
            // Numbers above NUM_LEVELS_PER_CHAPTER are skipped, so a levelNumber past the end of
            // the chapter still owns only the levels that exist.
            if (i <= LevelStore.NUM_LEVELS_PER_CHAPTER && !IsLevelOwned(chapterNumber, i))
            {
                // has not owned this level yet so own it
                OwnLevel(chapterNumber, i);
            }
        }
    }

    public void SetPlayerPurchasedAppCheck(int value)
    {
        CZPlayerData.SetInt(PLAYER_PURCHASED_APP_CHECK, value);
    }

    public int GetPlayerPurchasedAppCheck()
    {
        return CZPlayerData.GetInt(PLAYER_PURCHASED_APP_CHECK);
    }
    #endregion

    #region Public Level Data
    public virtual void OwnLevel(string levelName)
    {
        CZPlayerData.SetInt(levelName + OWNED_SUFFIX, 1);
    }
    
    /// <summary>
    /// The name is built as "chapter-level", for example (2, 10) gives "2-10". The string overloads
    /// and IsLevelUnlockedInternal, which splits on '-', depend on this same format.
    /// </summary>
    public virtual void OwnLevel(int chapterName, int levelValue)
    {
        string levelName = chapterName + "-" + levelValue;
        CZPlayerData.SetInt(levelName + OWNED_SUFFIX, 1);
    }

    public virtual bool IsLevelOwned(string levelName)
    {
        return IsLevelOwnedInternal(levelName);
    }
    
    public virtual bool IsLevelOwned(int chapterName, int levelValue)
    {
        string levelName = chapterName + "-" + levelValue;
        return CZPlayerData.GetInt(levelName + OWNED_SUFFIX) != 0;
    }

    /// <summary>
    /// Returns false and logs an error when the level is not owned. In that case the unlocked flag
    /// is left unchanged.
    /// </summary>
    public virtual bool UnlockLevel(int chapterName, int levelValue)
    {
        string levelName = chapterName + "-" + levelValue;
        
        return InternalUnlockLevel(levelName);
    }
    
    public virtual bool UnlockLevel(string levelName)
    {
        bool success = InternalUnlockLevel(levelName);
        return success;
    }

    public virtual bool IsLevelUnlocked(string levelName)
    {
        bool unlocked = CZPlayerData.GetInt(levelName + UNLOCK_SUFFIX) != 0;
        
        return unlocked;
    }
    
    public virtual bool IsLevelUnlocked(int chapterName, int levelValue)
    {
        string levelName = chapterName + "-" + levelValue;
        return CZPlayerData.GetInt(levelName + UNLOCK_SUFFIX) != 0;
    }

    public virtual void CompleteLevel(string levelName)
    {
        CZPlayerData.SetInt(levelName + COMPLETED_SUFFIX, 1);
    }
    
    public virtual void CompleteLevel(int chapterName, int levelValue)
    {
        string levelName = chapterName + "-" + levelValue;
        CZPlayerData.SetInt(levelName + COMPLETED_SUFFIX, 1);
    }

    public virtual bool IsLevelCompleted(string levelName)
    {
        return CZPlayerData.GetInt(levelName + COMPLETED_SUFFIX) != 0;
    }
    
    public virtual bool IsLevelCompleted(int chapterName, int levelValue)
    {
        string levelName = chapterName + "-" + levelValue;
        return CZPlayerData.GetInt(levelName + COMPLETED_SUFFIX) != 0;
    }

    /// <summary>
    /// Derived from the three stored flags. Any level that is owned and unlocked but whose
    /// completed flag is 0 counts as skipped, including one that is simply unfinished.
    /// </summary>
    public virtual bool HasLevelBeenSkipped(int chapterName, int levelValue)
    {
        bool hasBeenSkipped = IsLevelOwned(chapterName, levelValue) && IsLevelUnlocked(chapterName, levelValue) && !IsLevelCompleted(chapterName, levelValue);
        
        return hasBeenSkipped;
      
    }


    /// <summary>
    /// Only writes 0 to the completed flag. This clears any earlier completion, and ownership and
    /// unlock state stay as they were.
    /// </summary>
    public virtual void SkipLevel(int chapterName, int levelValue)
    {
        string levelName = chapterName + "-" + levelValue;

        CZPlayerData.SetInt(levelName + COMPLETED_SUFFIX, 0);
    }

    
    /// <summary>
    /// True is stored as 1 and false as 0. Any nonzero stored value reads back as true.
    /// </summary>
    public bool HasSeenMenuTutorial
    {
        get { return CZPlayerData.GetInt(BRING_MENU_TUTORIAL) != 0; }
        set { 
            int fSeenMenu = (value) ? 1 : 0;
            CZPlayerData.SetInt(BRING_MENU_TUTORIAL, fSeenMenu);
        }
    }
    
    public bool HasCompletedScrollTutorial
    {
        get { return CZPlayerData.GetInt(LEVEL_PACK_UI_SCROLL_TUTORIAL) != 0; }
        set { 
            int isTutorialCompleted = (value) ? 1 : 0;
            CZPlayerData.SetInt(LEVEL_PACK_UI_SCROLL_TUTORIAL, isTutorialCompleted);
        }
    }
    
    public void SetHasPlayerEverUsedSkips(int value)
    {
        CZPlayerData.SetInt(HAS_USED_SKIPS_KEY, value);
    }

    public int GetHasPlayerEverUsedSkips()
    {
        return CZPlayerData.GetInt(HAS_USED_SKIPS_KEY);
    }

    public void SetPlayerOwnsRemoveLevelRestrictions(int value)
    {
        CZPlayerData.SetInt(PLAYER_OWNS_REMOVE_LEVEL_RESTRICTIONS, value);
    }

    public int GetPlayerOwnsRemoveLevelRestrictions()
    {
        return CZPlayerData.GetInt(PLAYER_OWNS_REMOVE_LEVEL_RESTRICTIONS);
    }

    /// <summary>
    /// For the CLASSIC pack, also adds its store ID to the store's purchased-items list, but only
    /// when the engine has a store.
    /// </summary>
    public void OwnLevelPack(LevelPackData packData)
    {
        CZPlayerData.SetInt(PLAYER_OWNS_PACK_PREFIX + packData.IdentifierCode, 1);

		if(packData.ID == LevelPackIdentifier.CLASSIC && ColorZenGameEngine.Instance.Store != null){
			ColorZenGameEngine.Instance.Store.forceAddItemToPurchasedItemsList(packData.PurchaseInfo.StoreID);
		}
    }

    public bool IsPackOwned(LevelPackData packData)
    {
        return CZPlayerData.GetInt(PLAYER_OWNS_PACK_PREFIX + packData.IdentifierCode) != 0;
    }

    public void SetHasSeenChapterUnlock(string chapterId)
    {
        CZPlayerData.SetInt(PLAYER_HAS_SEEN_CHAPTER_UNLOCK_PREFIX + chapterId, 1);
    }

    public int GetHasSeenChapterUnlock(string chapterId)
    {
        return CZPlayerData.GetInt(PLAYER_HAS_SEEN_CHAPTER_UNLOCK_PREFIX + chapterId);
    }
    
    public void SetInitialSkipRewarded()
    {
        CZPlayerData.SetInt(INITIAL_SKIP_REWARDED, 1);
    }

    public int GetInitialSkipRewarded()
    {
        return CZPlayerData.GetInt(INITIAL_SKIP_REWARDED);
    }

    #endregion

    /// <summary>
    /// A null or empty value is rejected with an error log, and the previously stored settings are
    /// kept.
    /// </summary>
    public void SetGameSettings(string value)
    {
        if (!String.IsNullOrEmpty(value))
        {
            CZPlayerData.SetString(GAME_SETTING_KEY, value);
        }
        else
        {
            DebugUtils.LogError("Tried to set nothing for the game settings. This will result in errors!");
        }

    }

    public string GetRawGameSettingsData()
    {
        return CZPlayerData.GetString(GAME_SETTING_KEY);
    }

    public void SetChapterPackToOrientOn(int chapterId)
    {
        CZPlayerData.SetString(CHAPTER_PACK_TO_ORIENT_ON, chapterId.ToString());
    }

    /// <summary>
    /// TryParse leaves chapterId at 0 when the stored string is missing or not numeric, so callers
    /// get 0 in those cases.
    /// </summary>
    public int GetChapterPackToOrientOn()
    {
        int chapterId;
        int.TryParse(CZPlayerData.GetString(CHAPTER_PACK_TO_ORIENT_ON), out chapterId);
        return chapterId;
    }

    /// <summary>
    /// A chapter's own, unlock and query calls all act on level 1 of that chapter.
    /// </summary>
    public void OwnChapter(int chapterName)
    {
        OwnLevel(chapterName, 1);
    }

    public bool IsChapterOwned(int chapterName)
    {
        bool isOwned = IsLevelOwned(chapterName, 1);

        return isOwned;
    }

    public void UnlockChapter(int chapterName)
    {
        UnlockLevel(chapterName, 1);

    }

    public bool IsChapterUnlocked(int chapterName)
    {   
        bool unlocked = IsLevelUnlocked(chapterName, 1);
        
        return unlocked;
    }

    #region Protected/Private methods

    /// <summary>
    /// Inside a chapter this returns the next level. Past the last level it moves to level 1 of the
    /// next chapter, which counts only if a pack is found for the current chapter and the next
    /// chapter is not beyond that pack's LastChapterIndex.
    /// </summary>
    [Obsolete("This method is temporary. DO NOT USE!")]
    private bool GetNextLevel(int chapterName, int levelValue, out int nextLevelCh, out int nextLevel)
    {
        bool hasNextLevel = false;

        nextLevel = levelValue + 1;
        if (nextLevel <= LevelStore.NUM_LEVELS_PER_CHAPTER)
        {
            nextLevelCh = chapterName;
            hasNextLevel = true;
        }
        else
        {
            nextLevelCh = chapterName + 1;
            nextLevel = 1;

            LevelPackData levelPackData = LevelPackDataManager.GetLevelPackDataByChapterPrefix(chapterName.ToString());
            hasNextLevel = levelPackData != null && nextLevelCh <= levelPackData.LastChapterIndex;
        }

        return hasNextLevel;
    }
    
    /// <summary>
    /// If the stored unlocked flag is not set, an owned level counts as unlocked when the level
    /// before it is completed. With autoUnlock set, that result is also saved. The name must follow
    /// the "chapter-level" form: a name without '-' throws IndexOutOfRangeException, and
    /// non-numeric parts make int.Parse throw.
    /// </summary>
    protected bool IsLevelUnlockedInternal(string levelName, bool autoUnlock = true)
    {
        bool unlocked = (CZPlayerData.GetInt(levelName + UNLOCK_SUFFIX) != 0);
        if (!unlocked) //have not unlocked this one yet so see if we should unlock it now
        {
            string[] parts = levelName.Split(new char[] { '-' });
            int chapterName = int.Parse(parts[0]);
            int levelValue = int.Parse(parts[1]);

            //only auto-unlock it if it owned
            if (IsLevelOwned(chapterName, levelValue))
            {
                // For example, "4-3" is treated as unlocked once "4-2" is completed.
                if (levelValue > 1) //within chapter check previous level
                {
                    unlocked = IsLevelCompleted(chapterName, levelValue - 1);
                    if (unlocked && autoUnlock)
                    {
                        InternalUnlockLevel(levelName);
                    }
                }
                else //level 1 of a chapter .. check the previous chapter too
                {

                    // Level 1 depends on the last level of the previous chapter. Chapter 1 level 1
                    // never auto-unlocks here, so it needs an explicit unlock.
                    unlocked = (chapterName > 1) && IsLevelCompleted(chapterName - 1, LevelStore.NUM_LEVELS_PER_CHAPTER);
                    if (unlocked && autoUnlock)
                    {
                        InternalUnlockLevel(levelName);
                    }
                }

            }
        }

        return unlocked;
    }

    /// <summary>
    /// Only an owned level with a non-empty name gets its unlocked flag written. Both failure cases
    /// log an error and return false.
    /// </summary>
    private bool InternalUnlockLevel(string levelName)
    {
		bool success = false;

        if (String.IsNullOrEmpty(levelName))
        {
            DebugUtils.LogError("Bad empty levelname while trying to unlock, failing the unlock");
        }
        else
        {
            if (IsLevelOwnedInternal(levelName))
            {
				success = true;
				CZPlayerData.SetInt(levelName + UNLOCK_SUFFIX, 1);
            }
            else
            {
                DebugUtils.LogError("Can not unlock unowned level : " + levelName);
				
            }
        }

        return success;
    }

    private bool IsLevelOwnedInternal(string levelName)
    {
        return CZPlayerData.GetInt(levelName + OWNED_SUFFIX) != 0;
    }

    /// <summary>
    /// Checks every level of every chapter from FirstChapterIndex to LastChapterIndex. A pack
    /// covering chapters 3 to 4 checks twice NUM_LEVELS_PER_CHAPTER levels.
    /// </summary>
    public virtual int GetCompletedLevelsInPack(LevelPackData levelPack)
    {
        int completedLevels = 0;

        for (int i = levelPack.FirstChapterIndex; i <= levelPack.LastChapterIndex; i++)
        {
            for (int j = 1; j <= LevelStore.NUM_LEVELS_PER_CHAPTER; j++)
            {
                if (IsLevelCompleted(i, j))
                {
                    completedLevels++;
                }
            }
        }

        return completedLevels;
    }

    /// <summary>
    /// Recounted from stored flags on every read, covering chapters 1 to TotalChapters. Each access
    /// therefore reads one completed flag per level.
    /// </summary>
    public virtual int CompletedLevels
    {
        get
        {
            int completedLevels = 0;

            for (int i = 1; i <= LevelStore.TotalChapters; i++)
            {
                for (int j = 1; j <= LevelStore.NUM_LEVELS_PER_CHAPTER; j++)
                {
                    if (IsLevelCompleted(i, j))
                    {
                        completedLevels++;
                    }
                }
            }

            return completedLevels;
        }
    }

    #endregion
}

/*
 * Contract for one player's saved progress and settings: audio and purchase state, tutorial flags,
 * skips, rating, level and chapter status, pack ownership and raw settings text. Level calls
 * identify a level by chapter and level number, and the string-name overloads are marked Obsolete.
 * Several yes/no flags travel as int values through Set and Get pairs.
 */
using System;
using DaltaRa.Purchases;
using System.Linq;


/// <summary>
/// Defines a data transformer for a given game,
/// in order to get data from the raw implementation
/// and allow for mid-level storage and data operations.
/// </summary>
public interface IDataTransformer
{	
    AudioState CurrentAudioState { get; set; }

	PurchaseState CurrentPurchaseState { get; set; }

	bool HasSeenMenuTutorial { get; set; }

	bool HasCompletedScrollTutorial { get; set; }

    int AvailableSkips { get; set; }
	
    int CurrentAppRating { get; set; }
    
    /// <summary>
    /// The parameters run level then chapter, the reverse of the chapter-then-level order the other
    /// level methods take, so argument order matters here.
    /// </summary>
    void SetNextUnownedLevelByLevelId(int levelNumber, int chapterNumber);
    
    void SetPlayerPurchasedAppCheck(int value);
    
    int GetPlayerPurchasedAppCheck();
    
    [Obsolete("Please use the method signature that is using specific data types and not strings!")]
    void OwnLevel(string levelName);
    
    /// <summary>
    /// chapterName is an int despite its name, and every non-obsolete level method takes this same
    /// chapter, level pair.
    /// </summary>
    void OwnLevel(int chapterName, int levelValue);
    
    [Obsolete("Please use the method signature that is using specific data types and not strings!")]
    bool IsLevelOwned(string levelName);
    
    bool IsLevelOwned(int chapterName, int levelValue);
    
    [Obsolete("Please use the method signature that is using specific data types and not strings!")]
    bool UnlockLevel(string levelName);
    
    bool UnlockLevel(int chapterName, int levelValue);
    
    [Obsolete("Please use the method signature that is using specific data types and not strings!")]
    bool IsLevelUnlocked(string levelName);
    
    bool IsLevelUnlocked(int chapterName, int levelValue);
    
    [Obsolete("Please use the method signature that is using specific data types and not strings!")]
    void CompleteLevel(string levelName);
    
    void CompleteLevel(int chapterName, int levelValue);
    
    [Obsolete("Please use the method signature that is using specific data types and not strings!")]
    bool IsLevelCompleted(string levelName);
    
    bool IsLevelCompleted(int chapterName, int levelValue);
    
    bool HasLevelBeenSkipped(int chapterName, int levelValue);
    
    void SkipLevel(int chapterName, int levelValue);

	void SetHasPlayerEverUsedSkips(int value);
	
	int GetHasPlayerEverUsedSkips();
	
	void SetPlayerOwnsRemoveLevelRestrictions(int value);
	
	int GetPlayerOwnsRemoveLevelRestrictions();
	
	/// <summary>Gets the completed levels.</summary>
	/// <value>The completed levels.</value>
    int CompletedLevels { get; }
    
    int GetCompletedLevelsInPack(LevelPackData levelPack);
    
    void OwnLevelPack(LevelPackData packData);
    
    bool IsPackOwned(LevelPackData packData);
    
    /// <summary>
    /// This is keyed by a string chapter id, while UnlockChapter and the other chapter calls take
    /// an int, so callers must convert.
    /// </summary>
    void SetHasSeenChapterUnlock(string chapterId);
    
    int GetHasSeenChapterUnlock(string chapterId);
    
    /// <summary>
    /// Takes no value, so it can only set the flag; GetInitialSkipRewarded reads it back as an int.
    /// </summary>
    void SetInitialSkipRewarded();
    
    int GetInitialSkipRewarded();
    
    void SetGameSettings(string value);
    
    string GetRawGameSettingsData();
    
    void SetChapterPackToOrientOn(int chapterId);
    
    int GetChapterPackToOrientOn();

	void UnlockChapter(int chapterName);

	bool IsChapterUnlocked(int chapterName);

	void OwnChapter(int chapterName);

	bool IsChapterOwned(int chapterName);
}

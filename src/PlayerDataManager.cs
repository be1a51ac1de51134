using System;
using System.Collections.Generic;
using DaltaRa.Diagnostics;

public class PlayerDataManager
{
    const string UNIQUE_GAME_ID = "game_identifier";
    
    const int FREE_CHAPTER_NUMBER = 0;
    
    const string LEVELS_COMPLETED_SINCE_LAST_REWARDS_AD = "LCSLRA";
    const string BRING_MENU_TUTORIAL = "BMT";
    const string LEVEL_PACK_UI_SCROLL_TUTORIAL = "LPUST";
    const string LAST_PLAYED_LEVEL = "LPL";
	const string PLAYER_CLASSIC_PURCHASE_CHECK_UNLOCK_LEVEL = "3-1";

    const string INITIAL_SKIP_REWARDED = "INITIAL_SKIPS_REWARDED";
    const string HAS_USED_SKIPS_KEY = "HAS_USED_SKIPS";

	const string CHAPTER_PACK_TO_ORIENT_ON = "CHAPTER_PACK_TO_ORIENT_ON_NEW";

	const string PLAYER_OWNS_REMOVE_LEVEL_RESTRICTIONS = "PLAYER_OWNS_REMOVE_LEVEL_RESTRICTIONS";

	
	const string PLAYER_OWNS_CLASSIC_PACK = "PLAYER_OWNS_CLASSIC_PACK";
	const string PLAYER_OWNS_PACK_1 = "PLAYER_OWNS_PACK_1";
	const string HAS_SHOWN_CHAPTER_MASTERY_PREFIX = "HAS_SHOWN_CHAPTER_MASTERY_";
	const string PLAYER_HAS_SEEN_LEVEL_PACK_PREFIX = "PLAYER_HAS_SEEN_LEVEL_PACK_";
	const string PLAYER_HAS_SEEN_CHAPTER_UNLOCK_PREFIX = "PLAYER_HAS_SEEN_CHAPTER_UNLOCK_";

	public const int NUM_LEVELS_UNLOCKED_BY_AD_WATCH = 3;

	const string NEXT_UNOWNED_LEVEL_LEVEL_ID = "NEXT_UNOWNED_LEVEL_LEVEL_ID";
	const string NEXT_UNOWNED_LEVEL_CHAPTER_ID = "NEXT_UNOWNED_LEVEL_CHAPTER_ID";
	const int NEXT_UNOWNED_LEVEL_UNAVAILABLE = -1;

	static int selectedChapter = 1;

	static string sceneToReturnToFromHelp = string.Empty;

	public static IDataTransformer DataManager { get; private set; }

	public static int CurrentChapter {
		get {
			return selectedChapter;
		}
		set {
			selectedChapter = value;
		}
	}
	
	public static string ReturnToSceneFromHelp {
		get {
			return sceneToReturnToFromHelp;
		}
		set {
			sceneToReturnToFromHelp = value;
		}
	}

	public const int NUM_SKIPS_TO_AWARD_FOR_AD_WATCH = 1;

	const string SPRINT_REFERRAL_AWARDED = "SPRINT_REFERRAL_AWARDED";

	const string NUE_EVENT = "NUE_EVENT_";

	const string PHOTO_SHARING_PREFERENCE = "PHOTO_SHARING_PREFERENCE";
	const string PHOTO_SHARING_PROMPT_EVER_DISABLED = "PHOTO_SHARING_PROMPT_EVER_DISABLED";

	public const int PHOTO_SHARING_PREFERENCE_UNINIT = 0;
	public const int PHOTO_SHARING_PREFERENCE_ENABLED = 1;
	public const int PHOTO_SHARING_PREFERENCE_DISABLED = 2;
	
	public const bool DEBUG_EDITOR_OWN_ALL_LEVELS = false;
	public const bool DEBUG_EDITOR_GIVE_SKIPS = false;

	public static void autoInit()
	{
		CZPlayerData.SyncPlayerData();

		var manager = new CachedDataManager();
		DataManager = manager;

		manager.UpgradeData();

		if (!UnityEngine.Application.isEditor)
		{
			checkPlayerPurchasedPaidVersion();
			unlockLevelsAndGainOwnershipOfPacks();
		}
		else if (UnityEngine.Application.isPlaying)
		{
			unlockLevelsAndGainOwnershipOfPacks();
		}

		TryRewardInitialSkips();
		CheckPhotoSharingInited();
	}

	/// <summary>
	/// Whether the store holds the supporter badge the player bought.
	/// </summary>
	public static bool IsPaidSupporter()
	{
		return ColorZenGameEngine.Instance.Store.IsPurchased(AlbeVia.IAP.Purchaser.SUPPORTER_PRODUCT_ID);
	}

	public static string GetUniqueGameIdentifier()
	{
		string playerIdentifier = CZPlayerData.GetString(UNIQUE_GAME_ID);
		if (string.IsNullOrEmpty(playerIdentifier))
		{
			playerIdentifier = System.Guid.NewGuid().ToString();
			CZPlayerData.SetString(UNIQUE_GAME_ID, playerIdentifier);
		}
		return playerIdentifier;
	}

	public static void DEBUG_ClearGameIdentifier()
	{
	}

	static void TryRewardInitialSkips()
	{
		if (CZPlayerData.GetInt(INITIAL_SKIP_REWARDED) == 0)
		{
			// reward the player 3 skips
			addSkipsToInventory(3);
            CZPlayerData.SetInt(INITIAL_SKIP_REWARDED, 1);
		}	
	}

	protected static void checkPlayerPurchasedPaidVersion()
	{
		if (!HasCheckedPlayerPurchasedApp())
		{
			if (DataManager.IsLevelUnlocked(PLAYER_CLASSIC_PURCHASE_CHECK_UNLOCK_LEVEL))
            {
                SetPlayerHadPurchasedPaidApp();
            }
            else
            {
                SetPlayerNotPurchasedPaidApp();
            }
		}
    }

	public static bool LevelsInPackAreOwned(string packId)
	{
		LevelPackData levelPackData = LevelPackDataManager.GetLevelPackData(packId);
		return LevelsInPackAreOwned(levelPackData);
	}

	public static bool LevelsInPackAreOwned(LevelPackData levelPackToCheck)
	{
		string lastLevelInPack = levelPackToCheck.getLastLevelInPack();
		return DataManager.IsLevelOwned(lastLevelInPack);
	}

	protected static void unlockLevelsAndGainOwnershipOfPacks()
	{
		GainOwnershipOfFreeVersionClassicPack();
		GainOwnershipOfSamplePacks();

		foreach (LevelPackData lpd in LevelPackDataManager.LevelPacks)
        {
			if (checkPlayerOwnsPack(lpd) &&
                !LevelsInPackAreOwned(lpd.IdentifierCode))
			{
				GainOwnershipOfPack(lpd.IdentifierCode);
			}
		}
	}

	public static int TogglePhotoSharingPreference()
	{
		int newPreference = PHOTO_SHARING_PREFERENCE_UNINIT;
		if (IsPlayerPhotoSharingEnabled())
		{
			newPreference = PHOTO_SHARING_PREFERENCE_DISABLED;

			if (CZPlayerData.GetInt(PHOTO_SHARING_PROMPT_EVER_DISABLED) == 0)
			{
				CZPlayerData.SetInt(PHOTO_SHARING_PROMPT_EVER_DISABLED, 1);

				StatLogger.getInstance().logPhotoSharePromptDisabledEver();
			}
		}
		else
		{
			newPreference = PHOTO_SHARING_PREFERENCE_ENABLED;
		}

		SetPlayerPhotoSharingPreference(newPreference);
		return newPreference;
	}

	static void CheckPhotoSharingInited()
	{
		if (CZPlayerData.GetInt(PHOTO_SHARING_PREFERENCE) == PHOTO_SHARING_PREFERENCE_UNINIT)
		{
			SetPlayerPhotoSharingPreference(PHOTO_SHARING_PREFERENCE_ENABLED);
		}
	}

	public static bool IsPlayerPhotoSharingEnabled()
	{
		return CZPlayerData.GetInt(PHOTO_SHARING_PREFERENCE) == PHOTO_SHARING_PREFERENCE_ENABLED;
	}

	public static int GetPlayerPhotoSharingPreference()
	{
		return CZPlayerData.GetInt(PHOTO_SHARING_PREFERENCE);
	}

	static void SetPlayerPhotoSharingPreference(int preference)
	{
		CZPlayerData.SetInt(PHOTO_SHARING_PREFERENCE, preference);
	}

	public static bool DidPlayerPurchasePaidApp()
	{
		return DataManager.CurrentPurchaseState == PurchaseState.PURCHASED_PAID;
	}

	public static bool HasCheckedPlayerPurchasedApp()
	{
		return DataManager.CurrentPurchaseState != PurchaseState.NOT_CHECKED_PURCHASE_STATUS;
	}

	public static void SetPlayerHadPurchasedPaidApp()
	{
		DataManager.CurrentPurchaseState = PurchaseState.PURCHASED_PAID;
	}

	public static void SetPlayerNotPurchasedPaidApp()
	{
		DataManager.CurrentPurchaseState = PurchaseState.NOT_PURCHASED_PAID;
	}

	public static bool isLevelUnlockable(string levelName)
	{
		bool returnValue = !string.IsNullOrEmpty(levelName);

		returnValue = returnValue && DataManager.IsLevelOwned(levelName);

		return returnValue;
	}

	public static bool isNueEventLogged(NueEvent eventToCheck)
	{
		return CZPlayerData.GetInt(NUE_EVENT + eventToCheck.ToString()) != 0;
	}

	public static void markNueEventLogged(NueEvent eventToCheck)
	{
		CZPlayerData.SetInt(NUE_EVENT + eventToCheck.ToString(), 1);
	}

	public static void DEBUG_UnlockLevelForce(string levelName)
	{
		DataManager.UnlockLevel(levelName);
	}

	public static void UnlockAllLevels()
	{
		for (var c = 1; c <= LevelStore.TotalChapters; ++c)
		{
            DataManager.OwnChapter(c);
            DataManager.UnlockChapter(c);

			for (var l = 1; l <= LevelStore.NUM_LEVELS_PER_CHAPTER; ++l)
			{
                DataManager.OwnLevel(c, l);
                DataManager.UnlockLevel(c, l);
			}
		}

        GainOwnershipOfPack("CLASSIC");
        GainOwnershipOfPack("NATURE");
        GainOwnershipOfPack("SERENITY");
        GainOwnershipOfPack("REFLECTION");
        GainOwnershipOfPack("SEASONS");
	}

	public static void UnlockAllLevelsForPack(string packIdentifier)
	{
		LevelPackData lpData = LevelPackDataManager.GetLevelPackData(packIdentifier);
		string chapterLow = lpData.ParsedChapterPrefixes[0];
		string chapterHigh = lpData.ParsedChapterPrefixes[lpData.ParsedChapterPrefixes.Count-1];
		int intChapLow = System.Convert.ToInt32(chapterLow);
		int intChapHigh = System.Convert.ToInt32(chapterHigh);

		int numLevels = LevelStore.NUM_LEVELS_PER_CHAPTER;
		if (lpData.isSamplePack())
		{
			numLevels = LevelStore.NUM_LEVELS_PER_CHAPTER_SAMPLE;
		}

		for (int chapter = intChapLow; chapter <= intChapHigh; ++chapter)
		{
			DataManager.OwnChapter(chapter);
			DataManager.UnlockChapter(chapter);

			for (int level = 0; level < numLevels; ++level)
			{
				int levelId = level+1;
				DataManager.OwnLevel(chapter, levelId);
				DataManager.UnlockLevel(chapter, levelId);
				DataManager.CompleteLevel(chapter, levelId); // huge disclaimer here
				// by completing this here, we will potentially be granting skips from the perfect bonus
				// however, this will only be calculated the first time the player goes to the LevelPackScreen
				// from entering the bonus packscreen ScGP -> LPGUI -> goes to ScLP step
				// the real source of truth for which level we are adding skips is in ColorZenMobile:PurchasePopupDialogDisplay
				// generateSkipsToAddByPackState()
			}
		}

		markPlayerOwnsRemoveLevelRestrictions();
    }

	public static void GainOwnershipOfFreeVersionClassicPack()
	{
        DataManager.OwnChapter(1);
		for (var l = LevelStore.NUM_FREE_LEVELS_IN_CHAPTER_1; l >= 1; --l)
		{
            DataManager.OwnLevel(1, l);
		}
        DataManager.OwnChapter(2);
		for (var l = LevelStore.NUM_FREE_LEVELS_IN_CHAPTER_2; l >= 1; --l)
		{
            DataManager.OwnLevel(2, l);
		}
		
        DataManager.UnlockChapter(FREE_CHAPTER_NUMBER+1);
        DataManager.UnlockLevel(FREE_CHAPTER_NUMBER+1, 1);

		updateNextAdSupportedLevelAgainstPurchases();
	}

	public static void GainOwnershipOfPack(string packId) 
	{
		LevelPackData packData = LevelPackDataManager.GetLevelPackData(packId);
		int chapStart = packData.FirstChapterIndex;
		int chapEnd = packData.LastChapterIndex;
		int numLevels = -1;
		if (packData.isSamplePack())
		{
			numLevels = LevelStore.NUM_LEVELS_PER_CHAPTER_SAMPLE;
		}
		else
		{
			numLevels = LevelStore.NUM_LEVELS_PER_CHAPTER;
		}

		for (var c = chapEnd; c >= chapStart; --c)
		{
            DataManager.OwnChapter(c);

			for (var l = numLevels-1; l >= 0; --l)
			{
				int levelId = l+1;
                DataManager.OwnLevel(c, levelId);

				if (packData.isSamplePack())
				{
                    DataManager.UnlockLevel(c, levelId);
				}
				else
				{
					if (DataManager.IsLevelCompleted(c, levelId))
					{
						AwardAndUnlockNextLevel(c, l, numLevels);
					}
				}
                
			}		
		}
        DataManager.UnlockChapter(chapStart);
        DataManager.UnlockLevel(chapStart, 1);

		if (packId == "CLASSIC" &&
		    DataManager.IsLevelCompleted("2-10"))
			DataManager.UnlockLevel("2-11");

		setPlayerOwnsPack(packId);

		updateNextAdSupportedLevelAgainstPurchases();
    }

	static void AwardAndUnlockNextLevel(int chapterNumber, int currentLevelIndex, int numLevelsInPack)
	{
		int curLevel = currentLevelIndex + 1;
		int nextLevel = currentLevelIndex+2;
		string levelName = chapterNumber.ToString()+"-"+curLevel.ToString();
		string nextLevelName = LevelPackDataManager.GetNextLevelWithoutChangingPacks(levelName);

		if (currentLevelIndex < numLevelsInPack - 1)
		{
            DataManager.OwnLevel(nextLevelName);
            DataManager.UnlockLevel(nextLevelName);
		}

		if(isLevelUnlockable(nextLevelName)) 
		{
			DataManager.UnlockLevel(nextLevelName);
			if(LevelPackDataManager.GetLevelNumberBySceneName(nextLevelName) == "1") 
			{
				DataManager.UnlockChapter(LevelPackDataManager.GetChapterPrefixIntBySceneName(nextLevelName));
			}
		}
	}

	public static void GainOwnershipOfSamplePacks()
	{
        GainOwnershipOfPack("NATURE_SAMPLE");
        GainOwnershipOfPack("SERENITY_SAMPLE");
        GainOwnershipOfPack("REFLECTION_SAMPLE");
        GainOwnershipOfPack("SEASONS_SAMPLE");
	}

	public static void GainOwnershipOfRemoveLevelRestrictions()
	{
		foreach (LevelPackData lpd in LevelPackDataManager.LevelPacks)
		{
			if (checkPlayerOwnsPack(lpd))
			{
				UnlockAllLevelsForPack(lpd.IdentifierCode);
			}
		}

		markPlayerOwnsRemoveLevelRestrictions();
	}

	public static void SetHasSeenBringMenuTutorial()
	{
        DataManager.HasSeenMenuTutorial = true;
	}

	public static void SetHasCompletedLevelPackUIScrollTutorial()
	{
        DataManager.HasCompletedScrollTutorial = true;
	}

	public static string getLastPlayedLevel()
	{
		return CZPlayerData.GetString(LAST_PLAYED_LEVEL);
	}

	public static void setLastPlayedLevel(string sLevelSceneName)
	{
		CZPlayerData.SetString(LAST_PLAYED_LEVEL, sLevelSceneName);
	}

	// not stat caching here, needs to be immediate feedback valid
	// don't think there is a worry though as if a new pack is obtained
	// all associated levels of that pack will be unlocked
	// so level count in chapter is game removal safe
	public static bool isEntireChapterCompleted(string chapterPrefix)
	{
		int levelsCompleted;

		return isEntireChapterCompleted(chapterPrefix, out levelsCompleted);
	}

	public static bool isEntireChapterCompleted(string chapterPrefix,
		out int levelsCompleted)
	{
		bool entireChapterCompleted = true;
		levelsCompleted = 0;

		for (int level = 1; level <= LevelStore.NUM_LEVELS_PER_CHAPTER; ++level)
		{
			if (!DataManager.IsLevelCompleted(int.Parse(chapterPrefix), level))
			{
				entireChapterCompleted = false;
			}
			else
			{
				++levelsCompleted;
			}
		}

		return entireChapterCompleted;
	}

	public static bool isEntireChapterCompletedIfThisLevelCompletes(
		string chapterPrefix,
		string completingLevel)
	{
		bool entireChapterCompleted = true;
		for (int level = 1; level <= LevelStore.NUM_LEVELS_PER_CHAPTER; ++level)
		{
			string levelName = chapterPrefix + "-" + level;
			if (!DataManager.IsLevelCompleted(int.Parse(chapterPrefix), level) &&
			    completingLevel != levelName)
			{
				entireChapterCompleted = false;
                break;
			}
		}
		return entireChapterCompleted;
	}

	public static bool hasSkipsInInventory()
	{
		return DataManager.AvailableSkips > 0;
	}

	public static void addSkipsToInventory(int numToAdd)
	{
		int numberOfSkipsOnHand = DataManager.AvailableSkips;
		int newNumberSkipsInInventory = numberOfSkipsOnHand + numToAdd;
        DataManager.AvailableSkips = newNumberSkipsInInventory;
	}

	public static void removeOneSkipFromInventory()
	{
		int numberOfSkipsOnHand = DataManager.AvailableSkips;
		int afterRemoval = numberOfSkipsOnHand - 1;
        SetHasUsedSkips();

		if (afterRemoval < 0)
		{
			DebugUtils.LogError ("Error : user now has negative skips");
			afterRemoval = 0;
		}

        DataManager.AvailableSkips = afterRemoval;
	}

	public static bool HasUsedSkips()
	{
		int prefValue = CZPlayerData.GetInt(HAS_USED_SKIPS_KEY);
		return prefValue != 0;
	}

	static void SetHasUsedSkips()
	{
		if (!HasUsedSkips())
		{
			CZPlayerData.SetInt(HAS_USED_SKIPS_KEY, 1);
		}
	}

	//-------- Pack Ownership ----------

	public static void markPlayerOwnsRemoveLevelRestrictions()
	{
		CZPlayerData.SetInt(PLAYER_OWNS_REMOVE_LEVEL_RESTRICTIONS, 1);
	}

    [Obsolete("Please use IDataTransformer.OwnLevelPack instead!")]
	public static void setPlayerOwnsPack(string packIdentifier)
	{
		LevelPackData packData = LevelPackDataManager.GetLevelPackData(packIdentifier);
        DataManager.OwnLevelPack(packData);
    }

	//check for purchasing legacy versions of the paid app - we will need to unlock that pack
	//while this LEGACY function will still return true, any packs owned should be checked here
	public static bool checkPlayerOwnsPack(string packIdentifier)
	{
		LevelPackData packToCheck = LevelPackDataManager.GetLevelPackData(packIdentifier);
		return checkPlayerOwnsPack(packToCheck);
	}

	public static bool checkPlayerOwnsPack(LevelPackIdentifier packIdentifier)
	{
		LevelPackData packToCheck = LevelPackDataManager.GetLevelPackData(packIdentifier);
		return checkPlayerOwnsPack(packToCheck);
	}

	public static bool checkPlayerOwnsPack(LevelPackData packToCheck)
	{
		bool returnValue = false;
		if (packToCheck == null)
			return returnValue;

		returnValue = DataManager.IsPackOwned(packToCheck);
		if (!returnValue)
		{
			if (packToCheck.ID == LevelPackIdentifier.CLASSIC)
			{
				returnValue = LEGACY_checkPlayerOwnsClassicPack () || DidPlayerPurchasePaidApp ();
				if (returnValue)
				{
                    DataManager.OwnLevelPack(packToCheck);
				}
			}

			if (packToCheck.ID == LevelPackIdentifier.NATURE)
			{
				returnValue = LEGACY_checkPlayerOwnsPack1();
                if (returnValue)
				{
                    DataManager.OwnLevelPack(packToCheck);
                }
			}
            
            //the rest of the packs check last level for unlock
            string lastLevelInPack = packToCheck.getLastLevelInPack();
            bool finalLevel = DataManager.IsLevelOwned(lastLevelInPack);
            if (finalLevel)
            {
                returnValue = true;
                if (returnValue)
                {
                    DataManager.OwnLevelPack(packToCheck);
                }
            }

			// at this point, if they aren't returning true, we should check the server to see if they have purchased any packs	
			if ((ColorZenGameEngine.Instance.Store != null) && ColorZenGameEngine.Instance.Store.IsPurchased(packToCheck))
			{
				returnValue = true;
				DataManager.OwnLevelPack(packToCheck);
			}     
		}
        
		return returnValue;
	}

	public static bool checkPlayerOwnsRemoveLevelRestrictions()
	{
		return CZPlayerData.GetInt(PLAYER_OWNS_REMOVE_LEVEL_RESTRICTIONS) != 0;
	}

	//-----------------------LEGACY------------------------------
	// these functions where the internal PlayerPref flag has been turned off should be unlocked
	public static bool LEGACY_checkPlayerOwnsClassicPack()
	{
		return CZPlayerData.GetInt(PLAYER_OWNS_CLASSIC_PACK) != 0;
    }

	public static bool LEGACY_checkPlayerOwnsPack1()
	{
		return CZPlayerData.GetInt(PLAYER_OWNS_PACK_1) != 0;
    }
	//-----------------------END LEGACY------------------------------
	

	//-------- End Pack Ownership ----------

	public static void setChapterScreenPackToOrientOn(string chapterPackId)
	{
		CZPlayerData.SetString(CHAPTER_PACK_TO_ORIENT_ON, chapterPackId);
	}

	public static string getChapterScreenPackToOrientOn()
	{
		return CZPlayerData.GetString(CHAPTER_PACK_TO_ORIENT_ON);
	}

	//-------- Chapter Mastery ----------

	public static void setHaveShownMasteryForChapter(int chapterNumber)
	{
		CZPlayerData.SetInt(HAS_SHOWN_CHAPTER_MASTERY_PREFIX+chapterNumber.ToString(), 1);
	}

	public static bool checkHaveShownMasteryForChapter(int chapterNumber)
	{
		return CZPlayerData.GetInt(HAS_SHOWN_CHAPTER_MASTERY_PREFIX+chapterNumber.ToString()) != 0;
	}

	//-------- End Chapter Mastery----------
	

	//-------- Pack ID Visual Cuing----------
	
	public static void setHasSeenChapterPack(int packId)
	{
		CZPlayerData.SetInt(PLAYER_HAS_SEEN_LEVEL_PACK_PREFIX+packId.ToString(), 1);
	}
	
	public static bool checkHaveShownChapterPack(int packId)
	{
		return CZPlayerData.GetInt(PLAYER_HAS_SEEN_LEVEL_PACK_PREFIX+packId.ToString()) != 0;
	}
	
	//-------- End Pack ID Visual Cuing----------
	

	//-------- ID Visual Cuing----------
	
	public static void setHasSeenChapterUnlock(int chapterId)
	{
        CZPlayerData.SetInt(PLAYER_HAS_SEEN_CHAPTER_UNLOCK_PREFIX+chapterId.ToString(), 1);
	}
	
	public static bool checkHaveShownChapterUnlock(int chapterId)
	{
		return CZPlayerData.GetInt(PLAYER_HAS_SEEN_CHAPTER_UNLOCK_PREFIX+chapterId.ToString()) != 0;
	}

	//-------- End Chapter Mastery ----------

	//-------- Level Completion ID----------

	public static void incrementLevelsCompletedSinceLastRewardAd()
	{
		setLevelsCompletedSinceLastRewardAd(
			getLevelsCompletedSinceLastRewardsAd()+1);
	}

	public static void setLevelsCompletedSinceLastRewardAd(
		int iNumberOfLevelsCompletedSinceLastRewardsAd)
	{
		CZPlayerData.SetInt (LEVELS_COMPLETED_SINCE_LAST_REWARDS_AD, 
		                      iNumberOfLevelsCompletedSinceLastRewardsAd);
	}

	public static int getLevelsCompletedSinceLastRewardsAd()
	{
		return CZPlayerData.GetInt (LEVELS_COMPLETED_SINCE_LAST_REWARDS_AD);
	}

	public static void setSprintReferralAwarded()
	{
		CZPlayerData.SetInt(SPRINT_REFERRAL_AWARDED, 1);
	}

	public static bool checkSprintReferralAwarded()
	{
		return CZPlayerData.GetInt(SPRINT_REFERRAL_AWARDED) == 1;
	}

	public static void ClearAllData()
	{
		CZPlayerData.DeleteAll();
    }

	public static void awardSkipsForAdWatch()
	{
		addSkipsToInventory(NUM_SKIPS_TO_AWARD_FOR_AD_WATCH);
	}

	public static bool checkHaveMoreLevelsToGain()
	{
		string nextLevelToGainViaAds = getNextLevelToGainViaAds();

		if (nextLevelToGainViaAds == string.Empty)
		{
			return false;
		}
		return true;
	}

	public static string awardOwnershipOfLevelsForAdWatch(ref List<string> rewardedLevels)
	{
		if (!checkHaveMoreLevelsToGain())
		{
			DebugUtils.LogError("Have no more levels to gain, can not award levels for watching ad");
			return string.Empty;
		}

		unlockLevelsForAdReward(ref rewardedLevels);
		string resultOfTransitionLevel = string.Empty;
		resultOfTransitionLevel = determineLevelToTransitionTo();
		setNextUnownedLevel();
		
		return resultOfTransitionLevel;
	}

	public static void awardOwnershipOfLevelsForSprintReferral()
	{
		if (!checkHaveMoreLevelsToGain())
		{
			DebugUtils.LogError("Have no more levels to gain, can not award levels for sprint referral");
			return;
		}
		
		List<string> rewardedLevels = new List<string>();
		unlockLevelsForAdReward(ref rewardedLevels);
		setNextUnownedLevel();
		unlockLevelsForAdReward(ref rewardedLevels);
		setNextUnownedLevel();
		setSprintReferralAwarded();
	}

	static string determineLevelToTransitionTo()
	{
		string resultOfTransitionLevel = string.Empty;
		// always start off with current level scene
		int levelId = CZPlayerData.GetInt(NEXT_UNOWNED_LEVEL_LEVEL_ID);
		int chapterId = CZPlayerData.GetInt(NEXT_UNOWNED_LEVEL_CHAPTER_ID);

		resultOfTransitionLevel = chapterId+"-"+levelId;
		if (!DataManager.IsLevelUnlocked(chapterId, levelId))
		{
			// if the current level isn't unlocked, it means we just granted player ownership
			// of the chapter for the first time and we would jump to whatever chapter was selected last
			// we don't want this, so by passing back an empty string we will transition, as per design doc,
			// to the most recent completed level screen
			// this will indicate a chapter completion
			resultOfTransitionLevel = string.Empty;
		}

		return resultOfTransitionLevel;
	}

	static void unlockLevelsForAdReward(ref List<string> rewardedLevels)
	{
		int levelId = CZPlayerData.GetInt(NEXT_UNOWNED_LEVEL_LEVEL_ID);
		int chapterId = CZPlayerData.GetInt(NEXT_UNOWNED_LEVEL_CHAPTER_ID);

		string lastLevelOfTransition = string.Empty;

		for (int i = levelId; i < levelId+NUM_LEVELS_UNLOCKED_BY_AD_WATCH; ++i)
		{
			if (i < 0 || i > LevelStore.NUM_LEVELS_PER_CHAPTER)
			{
				DebugUtils.LogError("awardOwnershipOfLevelsForAdWatch : levelId : "+i+" is invalid, aborting");
				break;
			}

			lastLevelOfTransition = chapterId+"-"+i;

			if (DataManager.IsLevelOwned(chapterId, i))
			{
				DebugUtils.LogError("Trying to gain ownership of "+lastLevelOfTransition+" but already own it, aborting");
				break;
			}

			if (i == 1)
			{
				// only own it for the first level
				DataManager.OwnChapter(chapterId);
			}

			// animate them in in levelnames order
			rewardedLevels.Add(lastLevelOfTransition);

			// gain ownership
			DataManager.OwnLevel(chapterId, i);
		}

		// level id of first, lastleveloftransition
		lastLevelOfTransition = chapterId+"-"+levelId;

		// if the previous level in the levelname list has been completed, 
		// we will completely unlock the first one as well
		string priorLevel = string.Empty;
		int priorLevelId;
		int priorChapterId;
		if (levelId > 1)
		{
			priorLevelId = levelId-1;
			priorChapterId = chapterId;
		}
		else
		{
			priorChapterId = chapterId-1;
			priorLevelId = LevelStore.NUM_LEVELS_PER_CHAPTER;	
		}
		
		priorLevel = priorChapterId.ToString()+"-"+priorLevelId.ToString();
		if (DataManager.IsLevelCompleted(priorChapterId, priorLevelId))
		{
			DataManager.UnlockLevel(chapterId, levelId);
			
			if (levelId == 1)
			{
				DataManager.UnlockChapter (chapterId);
                
                //if we've just unlocked a chapter, server sync
                ColorZenMobileGameEngine engine = ColorZenGameEngine.Instance
                    as ColorZenMobileGameEngine;
                
                engine.DataIntegrityHandler.SendSyncRequest();
			}
		}
		
		// only need to check once, just use last level in transition
		LevelPackData lpdNextLevelState = 
			LevelPackDataManager.GetLevelPackDataByLevelName(lastLevelOfTransition);
		
		if (lpdNextLevelState.getFirstLevelInPack() == lastLevelOfTransition)
		{
			DataManager.UnlockChapter(
				System.Convert.ToInt32(lpdNextLevelState.getFirstChapterInPack()));
			DataManager.UnlockLevel(
				lpdNextLevelState.getFirstLevelInPack());
		}
	}

	static void setNextUnownedLevel()
	{
		int levelId = CZPlayerData.GetInt(NEXT_UNOWNED_LEVEL_LEVEL_ID);
		int chapterId = CZPlayerData.GetInt(NEXT_UNOWNED_LEVEL_CHAPTER_ID);

		int nextLevelId = NEXT_UNOWNED_LEVEL_UNAVAILABLE;
		int nextChapterId = NEXT_UNOWNED_LEVEL_UNAVAILABLE;

		nextLevelId = levelId+NUM_LEVELS_UNLOCKED_BY_AD_WATCH;
		nextChapterId = chapterId;

		// check to see if the last level in this chapter was already owned, 
		// if so, then next level to check will be the second level in 
		// the next sorted pack

		LevelPackData lastPackAccessed = LevelPackDataManager.GetLevelPackDataByChapterPrefix(chapterId.ToString());
		LevelPackData lpdCurrentPackOfInterest = LevelPackDataManager.getNextHighestPriorityUnOwnedLevelPack();
		string lastLevelInPackAccessed = lastPackAccessed.getLastLevelInPack();
		bool chapterLevelPackInfoSync = DataManager.IsLevelOwned(lastLevelInPackAccessed);
		if (chapterLevelPackInfoSync && 
		    lastPackAccessed.ID != lpdCurrentPackOfInterest.ID)
		{
			nextLevelId = 1;
			nextChapterId = int.Parse(lpdCurrentPackOfInterest.getFirstChapterInPack());
		}
		else if (nextLevelId > LevelStore.NUM_LEVELS_PER_CHAPTER)
		{
			nextLevelId = nextLevelId % LevelStore.NUM_LEVELS_PER_CHAPTER;
			nextChapterId = chapterId + 1;
		}

		// loop while we are going from the current level pack since it would've made a
		// huge jump

		// reverting because during QA testing we realized we shouldn't be jumping beyond
		// our sorted trip into the current level pack, probably not the way things will
		// actually go into the future
        
		while((
			LevelPackDataManager.isSampleLevelPackChapter(nextChapterId.ToString()) || 
			checkPlayerOwnsPack(LevelPackDataManager.GetLevelPackDataByChapterPrefix(nextChapterId.ToString()))) 
			&& nextChapterId <= LevelStore.TotalChapters)
		{
			nextChapterId = nextChapterId + 1;
		}
		
		// if they try to bump the next chapter, we are done, this means reset it to unavailable
		// and on call, no more skipping will be available
		if (nextChapterId > LevelStore.TotalChapters)
		{
			nextLevelId = NEXT_UNOWNED_LEVEL_UNAVAILABLE;
			nextChapterId = NEXT_UNOWNED_LEVEL_UNAVAILABLE;
		}
		
		// now add those value to persistent data
		CZPlayerData.SetInt(NEXT_UNOWNED_LEVEL_LEVEL_ID, nextLevelId);
		CZPlayerData.SetInt(NEXT_UNOWNED_LEVEL_CHAPTER_ID, nextChapterId);
	}

	public static string getNextLevelToGainViaAds()
	{
		int levelId = CZPlayerData.GetInt(NEXT_UNOWNED_LEVEL_LEVEL_ID);
		int chapterId = CZPlayerData.GetInt(NEXT_UNOWNED_LEVEL_CHAPTER_ID);

		string nextLevelToGainViaAds = string.Empty;
		if (chapterId == NEXT_UNOWNED_LEVEL_UNAVAILABLE || levelId == NEXT_UNOWNED_LEVEL_UNAVAILABLE)
		{
			nextLevelToGainViaAds = string.Empty;
		}
		else
		{
			nextLevelToGainViaAds = chapterId+"-"+levelId;
		}
		return nextLevelToGainViaAds;
	}

	static void updateNextAdSupportedLevelAgainstPurchases()
	{
		/// edge condition handling
		checkForUninitedNextLevelToUnlockData();

		int levelId = CZPlayerData.GetInt(NEXT_UNOWNED_LEVEL_LEVEL_ID);
		int chapterId = CZPlayerData.GetInt(NEXT_UNOWNED_LEVEL_CHAPTER_ID);

		LevelPackData[] sortedPacks = LevelPackDataManager.getPrioritySortedLevelPacks();

		// see if [chapterId] has been unlocked, if so and we don't own this, 
		// we have the latest feed out of it
		string lastLevelInCurrentLevelsList = chapterId+"-"+levelId;
		if (chapterId != NEXT_UNOWNED_LEVEL_UNAVAILABLE && levelId != NEXT_UNOWNED_LEVEL_UNAVAILABLE)
		{
			LevelPackData lpdCurrentLevelProgress = 
				LevelPackDataManager.GetLevelPackDataByLevelName(lastLevelInCurrentLevelsList);
			bool owned = checkPlayerOwnsPack(lpdCurrentLevelProgress);
			if (!owned)
			{
				return;
			}
		}

		// we should only be here if we have a pack and we have unlocked it
		// we need to recalc where we are
		// let's get the first one in the sorted list we don't own
		LevelPackData unownedPack = null;

		foreach (LevelPackData lpd in sortedPacks)
		{
			if (checkPlayerOwnsPack(lpd) || lpd.PackUpsellPriority == -1)
			{
				continue;
			}
			else
			{
				unownedPack = lpd;
				break;
			}
		}

		// if we don't have an unowned pack left, we won't be awarding anymore skips,
		// we are done. Now the chapterId and levelId are both set to the unavailable state
		// no skips will be possible
		int newLevelId = NEXT_UNOWNED_LEVEL_UNAVAILABLE;
		int newChapterId = NEXT_UNOWNED_LEVEL_UNAVAILABLE;
		if (unownedPack == null)
		{
			newChapterId = NEXT_UNOWNED_LEVEL_UNAVAILABLE;
			newLevelId = NEXT_UNOWNED_LEVEL_UNAVAILABLE;
		}
		else
		{
			// we have a new chapter id, get the local data for reference to the
			// first level in the chapter for this unowned pack
			// as a side bonus, we get the chapter number as well
			newChapterId = System.Convert.ToInt32(unownedPack.getFirstChapterInPack());
			
			// adjust out chapter and level ids, 
			// set levelId to 1 and chapter id to the new value
			newLevelId = 1;
			
			// now we check this candidate level against its pack state
			// let's increment up to the first unowned level of the current pack
			string nextLevelToTest = newChapterId+"-"+newLevelId;
			bool owned = false;
			bool candidatesRanOut = false;
			do
			{
				// we have to jump sequentially to the first unowned level in the
				// current level pack
				owned = DataManager.IsLevelOwned(nextLevelToTest);
				if (owned)
				{
					// if we have ownership, awesome, just jump to the next level in the sequence
					nextLevelToTest = LevelPackDataManager.GetNextLevelWithoutChangingPacks(nextLevelToTest);
				}
				else
				{
					// if we don't, then we have arrived to out new chapter level destination
					newChapterId = System.Convert.ToInt32(LevelPackDataManager.GetChapterPrefixBySceneName(nextLevelToTest));
					newLevelId = System.Convert.ToInt32(LevelPackDataManager.GetLevelNumberBySceneName(nextLevelToTest));
				}

				if (nextLevelToTest == "Home")
				{
					// dang, we need to jump to a new pack, but didn't have any levels left,
					// we are done :(
					DebugUtils.LogError("We tried to jump to a level pack but didn't have any more levels to own in it : setting to out of levels for ad watching");
					candidatesRanOut = true;
					newLevelId = NEXT_UNOWNED_LEVEL_UNAVAILABLE;
					newChapterId = NEXT_UNOWNED_LEVEL_UNAVAILABLE;
				}
			} while (owned && !candidatesRanOut); // level by level test to see if we are still in the
			// purchased current level progress pack
		}
		
		// now add those value to persistent data
		CZPlayerData.SetInt(NEXT_UNOWNED_LEVEL_LEVEL_ID, newLevelId);
		CZPlayerData.SetInt(NEXT_UNOWNED_LEVEL_CHAPTER_ID, newChapterId);
	}

	static void checkForUninitedNextLevelToUnlockData()
	{
		if (CZPlayerData.GetInt(NEXT_UNOWNED_LEVEL_LEVEL_ID) == 0 &&
		    CZPlayerData.GetInt(NEXT_UNOWNED_LEVEL_CHAPTER_ID) == 0)
		{
			CZPlayerData.SetInt(NEXT_UNOWNED_LEVEL_CHAPTER_ID, 2);
            CZPlayerData.SetInt(NEXT_UNOWNED_LEVEL_LEVEL_ID, 11);
		}
	}
    
	public static int CountUniqueCompletedLevels()
	{
        int countCompleted = 0;
        for (int c = 1; c <= LevelStore.TotalChapters; ++c)
        {
            for (int l = 1; l <= 20; ++l)
            {
                if (DataManager.IsLevelCompleted(c, l))
                {
                    ++countCompleted;
                }
            }
        }
        return countCompleted;
    }

	static void DEBUG_unlockUsefulLevels()
	{
		for(int i = 1;i<=20;i++) {
			DataManager.UnlockLevel(1, 1);
		}
		DataManager.UnlockChapter (2);
		for(int i = 1;i<=10;i++) {
			DataManager.UnlockLevel(2, 1);
		}

        DataManager.UnlockLevel(2, 20);
		
		DataManager.OwnChapter (3);
        DataManager.OwnLevel(3, 19);
        DataManager.OwnLevel(3, 20);
		DataManager.UnlockChapter (3);
		DataManager.UnlockLevel(3, 19);
		
		DataManager.OwnChapter (6);
		DataManager.OwnLevel(6, 20);
		DataManager.UnlockChapter (6);
		DataManager.UnlockLevel(6, 20);
        
		DataManager.OwnChapter (11);
        DataManager.OwnLevel(11, 20);
		DataManager.UnlockChapter (11);
		DataManager.UnlockLevel(11, 20);
		
		
		DataManager.OwnChapter (18);
		DataManager.OwnLevel(18, 20);
		DataManager.UnlockChapter (18);
		DataManager.UnlockLevel(18, 20);
	}

    static void DEBUG_testfivefifteen()
    {
        DataManager.OwnChapter(1);
        DataManager.OwnChapter(2);
        DataManager.OwnChapter(3);
        DataManager.OwnChapter(4);
        DataManager.OwnChapter(5);

        DataManager.UnlockChapter(1);
        DataManager.UnlockChapter(2);
        DataManager.UnlockChapter(3);
        DataManager.UnlockChapter(4);
        DataManager.UnlockChapter(5);
        
        for(int j = 0; j< 5; j++) {
			for (int i = 1; i <= 20; i++) {
				DataManager.OwnLevel (j, i);
                DataManager.UnlockLevel (j, i);
			}
		}
        
		for(int i = 1; i <= 15; i++) {
            DataManager.OwnLevel (5, i);
            DataManager.UnlockLevel(5, i);
        }

        CZPlayerData.SetInt(NEXT_UNOWNED_LEVEL_LEVEL_ID, 16);
        CZPlayerData.SetInt(NEXT_UNOWNED_LEVEL_CHAPTER_ID, 5);
        
    }

    static void DEBUG_testserenitysixtwo()
    {
        DataManager.OwnChapter (13);
        DataManager.UnlockChapter (13);
        DataManager.OwnLevel(13, 1);
        DataManager.UnlockLevel (13, 1);
        
        DataManager.OwnChapter (18);
    	DataManager.UnlockChapter(18);
        DataManager.OwnLevel(18, 1);
		DataManager.OwnLevel(18, 2);
		DataManager.UnlockLevel (18, 1);
		DataManager.UnlockLevel (18, 2);
    }

    [System.Diagnostics.Conditional("FORCE_OUTPUT")]
    [System.Diagnostics.Conditional("DEBUG_BUILD")]
    static void debugPDM(string message)
    {
    }

    [System.Diagnostics.Conditional("FORCE_OUTPUT")]
    [System.Diagnostics.Conditional("DEBUG_BUILD")]
    static void debugPDMAdReward(string message)
    {
    }
}

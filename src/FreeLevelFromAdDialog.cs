/*
 * Tells the player which levels an ad rewarded. The constructor reduces the rewarded scene names
 * to lists of distinct chapter prefixes and pack codes. ShowDialog walks every child by name: it
 * hooks text objects for placeholder replacement, sets pack icons, and picks the single-chapter or
 * multi-chapter layout. It also hides the get-another button when the ad was a Rewards ad.
 * Afterwards it adds an orientation manager in level scenes and unpauses the game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Belvono.Utilities.Extensions;
using DaltaRa.Unity.Ext;

public class FreeLevelFromAdDialog : BaseDialogController {
	private const string PREFAB_NAME = "EarnedFreeLevelsFromAdsDialog";
	private const string DISABLE_IF_REWARDS_AD = "*EarnedFreeLevelsFromAdsDialogGetAnotherButton";
	/// <summary>
	/// The names in these three lists include the leading "*". List.Contains compares exactly, so
	/// they match only children with exactly these names.
	/// </summary>
	private static readonly List<string> DYNAMIC_ENABLED_OBJS;
	private static readonly List<string> ICON_REPLACEMENT_OBJS;
	private static readonly List<string> TEXT_REPLACEMENT_OBJS;
	
	private List<string> rewardedLevelIdentifiers;
	private List<string> rewardedPackIdentifiers;
	private List<string> rewardedChapterIdentifiers;
	private AdTypes sourceAdType;
	
	public FreeLevelFromAdDialog(AdTypes _sourceAdType, List<string> _levelsRewarded) : base(PREFAB_NAME) {
		// Each list keeps distinct values in the order first seen. Several levels from one chapter
		// and pack collapse to one entry each, and index 0 belongs to the first rewarded level.
		sourceAdType = _sourceAdType;
		rewardedLevelIdentifiers = _levelsRewarded;
		rewardedPackIdentifiers = new List<string>();
		rewardedChapterIdentifiers = new List<string>();
		
		for (int i = 0; i < _levelsRewarded.Count; i++) {
			string sceneName = _levelsRewarded[i];
			string chapterPrefix = LevelPackDataManager.GetChapterPrefixBySceneName(sceneName);
			LevelPackData packData = LevelPackDataManager.GetLevelPackDataByLevelName(sceneName);
			if (!rewardedChapterIdentifiers.Contains(chapterPrefix)) {
				rewardedChapterIdentifiers.Add(chapterPrefix);
			}
			if (!rewardedPackIdentifiers.Contains(packData.IdentifierCode)) {
				rewardedPackIdentifiers.Add(packData.IdentifierCode);
			}
		}
	}
	
	static FreeLevelFromAdDialog() {
		List<string> InitList = new List<string>();
		InitList.Add("*EarnedFreeLevelsInSingleChapter");
		InitList.Add("*EarnedFreeLevelsInMultipleChapter");
		DYNAMIC_ENABLED_OBJS = InitList;
		
		InitList = new List<string>();
		InitList.Add("*LevelPackIcon");
		InitList.Add("*LevelPackIconTop");
		InitList.Add("*LevelPackIconBottom");
		ICON_REPLACEMENT_OBJS = InitList;
		
		InitList = new List<string>();
		InitList.Add("*EarnedFreeLevelsFromAdsDialogTitleText");
		InitList.Add("*LevelPackNameText");
		InitList.Add("*ChapterNumberText");
		InitList.Add("*EarnedFreeLevelsInMultipleChapterBottomDescriptionText");
		InitList.Add("*EarnedFreeLevelsInMultipleChapterTopDescriptionText");
		TEXT_REPLACEMENT_OBJS = InitList;
	}
	
	private bool IsMultiChapterReward() {
		bool isMultiChapter = false;
		// True when the levels span more than one pack or more than one chapter. Two levels from
		// the same chapter and pack give false and the single-chapter layout.
		isMultiChapter = rewardedPackIdentifiers.Count > 1 || rewardedChapterIdentifiers.Count > 1;
		return isMultiChapter;
	}
	
	public override void ShowDialog() {
		base.ShowDialog();
		
		List<GameObject> allElements = dialogObject.GetAllChildrenRecursive();
		for (int i = 0; i < allElements.Count; i++) {
			GameObject current = allElements[i];
			// Each child is tested against the lists in this order, and only the first match is
			// acted on.
			if (TEXT_REPLACEMENT_OBJS.Contains(current.name)) {
				current.GetComponent<LocalizableText>().OnLocalizedTextReady += HandleOnLocalizedTextReady;
			} else if (ICON_REPLACEMENT_OBJS.Contains(current.name)) {
				SetIcon(current.GetComponent<tk2dSprite>());
			} else if (DYNAMIC_ENABLED_OBJS.Contains(current.name)) {
				bool shouldBe = shouldShowDynamicGameObject(current.name);
				current.SetActive(shouldBe);
			} else if(current.name == DISABLE_IF_REWARDS_AD && sourceAdType == AdTypes.Rewards) {
				// Before the button is hidden, the DisableIfNoAdsAvailable on its parent is
				// disabled, so that component's Update no longer runs.
				DisableIfNoAdsAvailable disableIfNoAdsOwner = current.GetParent().GetComponent<DisableIfNoAdsAvailable>();
				if (disableIfNoAdsOwner != null) {
					disableIfNoAdsOwner.enabled = false;
				}
				current.SetActive(false);
			}
		}

		// The orientation manager is added only in scenes whose name contains a hyphen, the same
		// test BundleOfferDialog uses.
		if (Application.loadedLevelName.Contains("-")) {
			//add orientation manager
			dialogObject.AddComponent<UIScreenOrientationManager>();
		}

		//force pause menu to update - in case this dialog sequence stack
		PauseMenuController.unpauseGame();
	}
	
	private void SetIcon(tk2dSprite iconToSet) {
		// Only the first rewarded pack supplies the icon, even when the reward spans several
		// packs.
		LevelPackData packData = LevelPackDataManager.GetLevelPackData(rewardedPackIdentifiers[0]);
		iconToSet.SetSprite(packData.IconName);
	}
	
	/**Update all text fields with correct display values*/
	private void HandleOnLocalizedTextReady(object sender, EventArgs e) {
		// Each text detaches the handler on its first ready event, so the replacements happen
		// once. The chapter number and pack name come from index 0 of their lists, and #PACK_NAME#
		// gets the pack's identifier code.
		LocalizableText localizable = sender as LocalizableText;
		if(localizable != null) {
			localizable.OnLocalizedTextReady -= this.HandleOnLocalizedTextReady;
			int replacementChapterNumber = LevelPackDataManager.GetPlayerFacingChapterNumberByChapterPrefix(rewardedChapterIdentifiers[0]);
			if (localizable.gameObject.name == "*EarnedFreeLevelsFromAdsDialogTitleText") {
				// Only the title text has every "5" replaced by the count of rewarded levels. For
				// example, three levels turn a 5 into a 3.
				localizable.DisplayedFont.text = localizable.DisplayedFont.text.Replace("5", rewardedLevelIdentifiers.Count.ToString());
			}
			
			localizable.DisplayedFont.text = localizable.DisplayedFont.text.Replace("#REWARDED_CHAPTER#", replacementChapterNumber.ToString());
			localizable.DisplayedFont.text = localizable.DisplayedFont.text.Replace("#PACK_NAME#", rewardedPackIdentifiers[0]);
		}
	}
	
	/**decides which of the dynamic elements is shown/hidden*/
	private bool shouldShowDynamicGameObject(string dynamicGameObjectName) {
		// Index 0 names the single-chapter layout and index 1 the multi-chapter one. Any other
		// name gives false.
		bool shouldShow = false;
		
		if(dynamicGameObjectName == DYNAMIC_ENABLED_OBJS[0]) {
			shouldShow = !IsMultiChapterReward();
		} else if(dynamicGameObjectName == DYNAMIC_ENABLED_OBJS[1]) {
			shouldShow = IsMultiChapterReward();
		}
		
		return shouldShow;
	}
}

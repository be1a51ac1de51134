/*
 * Level select screen that, on Start, walks its children as rows of level buttons and restyles
 * each one from the player's saved progress. Each button's bare level number is rewritten into a
 * chapter-qualified "chapter-level" string. The level is then shown as locked or as unlocked but
 * not completed, turned into a purchase button if it is not owned, and marked if it was the last
 * one played.
 */
using UnityEngine;

public class LevelSelectScreen : MonoBehaviour {

	public static Color NotMasteredColor = Color.grey;
	private static Color LockedColor = new Color(0.2f,0.2f,0.2f,1);
	private static Color LockedNumColor = new Color(0.35f,0.35f,0.35f,1);
	/// <summary>
	/// Unowned levels reuse the locked color.
	/// </summary>
	private static Color UnownedColor = LockedColor;
	public int levelsPerRow = 5;
	public int levelCount = 20;
	// Use this for initialization
	void Start () {
		updateButtonUI ();
	}

    protected void updateButtonUI()
	{
		var lastLevel = PlayerDataManager.getLastPlayedLevel();
        // Every child is treated as a row and every grandchild as a button; children without a
        // LevelSelectButton are skipped.
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject row = transform.GetChild(i).gameObject;
            for (int j = 0; j < row.transform.childCount; j++)
            {
                GameObject kButtonGO = row.transform.GetChild(j).gameObject;

                LevelSelectButton lsBtn = kButtonGO.GetComponent<LevelSelectButton>();
				if (lsBtn != null)
				{
					var curChapter = PlayerDataManager.CurrentChapter;
					// LevelToLoad must still hold a bare number here. For chapter 2 a value "7"
					// becomes "2-7", and running this pass again would make int.Parse throw
					// FormatException, so it must run only once per button.
					var curLevel = int.Parse(lsBtn.LevelToLoad); //The level parameter is also level to load, which is added into the URD as the current level stat.
					var chapterLevelString = curChapter+"-"+lsBtn.LevelToLoad;
					lsBtn.LevelToLoad = chapterLevelString;

					// Locked and not-completed are exclusive, but the ownership check below runs
					// on its own. An unowned level therefore also gets the unowned styling, which
					// resets the sprite and collider after any locked styling.
					if (!PlayerDataManager.DataManager.IsLevelUnlocked(curChapter, curLevel))
					{
						setButtonToLocked(kButtonGO);
					}
					else if (!PlayerDataManager.DataManager.IsLevelCompleted(curChapter, curLevel))
					{
						setButtonToUnlockedButNotCompleted(kButtonGO);
					}
					if( !PlayerDataManager.DataManager.IsLevelOwned(curChapter,curLevel) ) {
						setButtonToUnowned(kButtonGO);
					}

					// lastLevel is compared in the same "chapter-level" form, so the marker
					// appears only in the matching chapter. Destroy in setButtonToUnowned is
					// deferred, so setButtonToLastPlayed still finds the LevelSelectButton during
					// this pass.
					if (chapterLevelString == lastLevel)
					{
						setButtonToLastPlayed(kButtonGO);
					}
				}
            }
        }
	}

	/// <summary>
	/// Set a button in the UI (currently just assumes level select toggle button) to locked
	/// </summary>
	/// <param name="kButtonGO">K button GO.</param>
	protected void setButtonToLocked(GameObject kButtonGO)
	{
        LevelSelectButton lsBtn = kButtonGO.GetComponent<LevelSelectButton>();
        kButtonGO.GetComponent<tk2dSprite>().color = LockedColor;
		GameObject kButtonNumGO = lsBtn.LevelSelectNumber;
		kButtonNumGO.GetComponent<tk2dSprite>().color = LockedNumColor;
		tk2dSprite[] kButtonNumComps = kButtonNumGO.GetComponentsInChildren<tk2dSprite>();
        foreach (tk2dSprite comp in kButtonNumComps)
        {
            comp.color = LockedNumColor;
        }
        kButtonGO.GetComponent<tk2dSprite>().SetSprite("CircleButtonLocked");
		// Disabling the collider stops taps from reaching the button.
		kButtonGO.collider.enabled = false;
		lsBtn.LevelSelectNumber.SetActive (true);
	}

	/// <summary>
	/// Sets a button (assumes create level) to be poppable if more levels are available
	/// </summary>
	/// <param name="kButtonGO"></param>
	protected void setButtonToUnowned(GameObject kButtonGO)
	{
		kButtonGO.GetComponent<tk2dSprite>().color = UnownedColor;
		LevelSelectButton lsBtn = kButtonGO.GetComponent<LevelSelectButton>();
		lsBtn.GetComponent<tk2dSprite>().SetSprite("CircleButtonUnowned");
		lsBtn.LevelSelectNumber.SetActive(false);
		// Removing LevelSelectButton stops a tap from loading the level, while re-enabling the
		// collider lets the button receive taps for buying.
		GameObject.Destroy(lsBtn);
		kButtonGO.collider.enabled = true;
		LevelPackData lpData = LevelPackDataManager.GetLevelPackDataByChapterPrefix(PlayerDataManager.CurrentChapter.ToString());
		// With an active free deal no store button is added, and the tk2dButton is disabled
		// instead.
		if(!lpData.HasFreeActiveDeal)
        {
            var kBuyAction = kButtonGO.AddComponent<CZStoreButton>();
			kBuyAction.productName = ColorZenGameEngine.Instance.Store.packIdToProductId[lpData.IdentifierCode];
            // targetScale is the length of the scale vector, e.g. a scale of (1,1,1) gives about
            // 1.732.
            kBuyAction.targetScale = kButtonGO.transform.localScale.magnitude;
            kBuyAction.buttonDownSprite = "CircleButtonUnowned";
            kBuyAction.buttonUpSprite = "CircleButtonUnowned";
            kBuyAction.buttonPressedSprite = "CircleButtonUnowned";
            kBuyAction.onSuccessfulPurchaseReloadScene = true;
            kBuyAction.onSuccessfulPurchaseLoadSceneSpecified = "LevelPackUI";
        } else {
        	kButtonGO.GetComponent<tk2dButton>().enabled = false;
        }

	}

	/// <summary>
	/// Sets the button to the last played.
	/// </summary>
	/// <returns>The button to last played.</returns>
	/// <param name="kButtonGO">K button GO.</param>
	protected void setButtonToLastPlayed(GameObject kButtonGO)
	{
		LevelSelectButton lsBtn = kButtonGO.GetComponent<LevelSelectButton>();
		lsBtn.LevelLastPlayed.SetActive(true);
	}

	/// <summary>
	/// Sets a button to be in unlocked but not completed state
	/// </summary>
	/// <param name="kButtonGO"></param>
	protected void setButtonToUnlockedButNotCompleted(GameObject kButtonGO)
	{
		kButtonGO.GetComponent<tk2dSprite>().color = NotMasteredColor;
	}
}

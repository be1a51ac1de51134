/*
 * On Awake, gives each chapter button the chapter number parsed from the level pack's chapter
 * prefix at the same index.
 */
using UnityEngine;

public class ChapterButtonConfigurer : MonoBehaviour 
{
	public GameObject[] chapterButtons;
	public ChapterParentController chapterController;
	
	void Awake()
	{
		LevelPackData levelPack = LevelPackDataManager.GetLevelPackData(chapterController.chapterPackIdentifier);
		int numChapterButtonsAvailable = chapterButtons.Length;

		var chapters = levelPack.ParsedChapterPrefixes;
		// Indexes prefixes by button index, so the pack needs at least as many integer prefixes as
		// buttons; buttons without the selector component still consume an index.
		for (int i = 0; i < numChapterButtonsAvailable; i++)
		{
			tk2dChapterSceneSelectorButton button = chapterButtons[i].GetComponent<tk2dChapterSceneSelectorButton>();
			if (button != null)
			{
                button.chapterNumber = int.Parse(chapters[i]);
			}
		}
	}
}

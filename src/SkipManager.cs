using UnityEngine;

public class SkipManager {
	
	public static string GetNextLevelToSkipTo() {
		string result = string.Empty;
		
		GameObject go = GameObject.Find("/SceneManager");
		if(go != null) {
			// Find out which scene we are currently in and what scene to go to based on the victory condition of the current scene. (This is exactly how the skipping works via the Arrow Pad on the level scene.)
			ShapeManager sm = go.GetComponent<ShapeManager>();
			
			// Try passing the level first!
			string nextLevel = sm.optionalVictoryLevel;
			string nextLevelFound = string.Empty;
			if(string.IsNullOrEmpty(nextLevel)) {
				// So we wan to level, figure out what top level we can pass to next.
				if(Application.loadedLevel + 1 < Application.levelCount) {
					string curLevel = Application.loadedLevelName;
					nextLevelFound = LevelPackDataManager.GetNextLevelWithoutChangingPacks(curLevel);
				}
			} else {
				nextLevelFound = nextLevel;
			}
			
			if(!string.IsNullOrEmpty(nextLevelFound)) {
				// Could be Home, or could be a specific level.
				if(nextLevelFound == "Home") {
					result = nextLevelFound;
				} else {
					bool isUnlocked = PlayerDataManager.isLevelUnlockable(nextLevelFound);
					result = isUnlocked ? nextLevelFound : string.Empty;
				}
			}
		}
		
		return result;
	}
	
	public static bool CanSkipToNextLevel(bool ignoreInventoryCheck = false) {
		bool canSkip = false;
		
		if(!ignoreInventoryCheck && !PlayerDataManager.hasSkipsInInventory()) {
			// If not, return false.
			return canSkip;
		}
		
		string level = GetNextLevelToSkipTo();
		if(!string.IsNullOrEmpty(level) && level != "Home") {
			// Screw it! Actually, let's load the save data and be reliable.
			int chapter, subLevel;
			string[] levelComponents = level.Split('-');
			chapter = int.Parse(levelComponents[0]);
			subLevel = int.Parse(levelComponents[1]);
			if(PlayerDataManager.DataManager.IsLevelCompleted(chapter, subLevel) || PlayerDataManager.DataManager.IsLevelUnlocked(chapter, subLevel) || (chapter == 1 && subLevel <= 5)) {
				// Already unlocked, so not a candidate!
				canSkip = false;
			} else {
				// Not unlocked, so yes we can skip to the next level!
				canSkip = true;
			}
		}
		
		return canSkip;
	}
	
	public static void TrySkipToNextLevel() {
		if(CanSkipToNextLevel()) {
			string nextLevel = GetNextLevelToSkipTo();
			
			// Skip the level on the save data.
			string curLevel = Application.loadedLevelName;
			int chapter, subLevel;
			string[] levelComponents = curLevel.Split('-');
			chapter = int.Parse(levelComponents[0]);
			subLevel = int.Parse(levelComponents[1]);
			PlayerDataManager.DataManager.SkipLevel(chapter, subLevel);
			
			// Remove one skip from our inventory [after actually confirming our data got signed correctly and is cool]!
			PlayerDataManager.removeOneSkipFromInventory();
			
			// Unlock the chapters, however, if we are the first level in a Chapter.
			curLevel = nextLevel; // We're going to go to this level, so look at that for info now, rather than the level we actually skipped.
			try {
				levelComponents = curLevel.Split('-');
				chapter = int.Parse(levelComponents[0]);
				subLevel = int.Parse(levelComponents[1]);
			} catch {
				chapter = -1;
				subLevel = -1;
			}
			
			if(subLevel == 1) {
				// Yup, we skipped to the first level in the chapter, unlock it!
				PlayerDataManager.DataManager.UnlockChapter(chapter);
				PlayerDataManager.CurrentChapter = chapter;
			}
			
			if(StatLogger.getInstance() != null) {
				StatLogger.getInstance().logLevelSkipped(Application.loadedLevelName);
			}
			
			// Load the next level.
			CZLoadLevel.loadLevel(nextLevel, -1);
		}
	}
}

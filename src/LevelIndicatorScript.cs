/*
 * Shows the current chapter and level as digit sprites. Start maps the saved chapter to its
 * player-facing number, then takes the level digits from the part of the loaded scene name after
 * the first '-'. GetDigitImageName turns each digit into a sprite name.
 */
using UnityEngine;
using System;

public class LevelIndicatorScript : MonoBehaviour {

	public tk2dSprite chapterNumber;
	public tk2dSprite levelDigitOneNumber;
	public tk2dSprite levelDigitTwoNumber;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start() {
		// chapter number sprite
		if (this.chapterNumber != null) {
			// A chapter number above 9 has no own sprite and comes out as "Zero".
			int chapterNumber = LevelPackDataManager.GetPlayerFacingChapterNumberByChapterPrefix(PlayerDataManager.CurrentChapter.ToString());
			this.chapterNumber.SetSprite(GetDigitImageName(chapterNumber));
		}
		
		// level number sprites
		try {
			// For a scene named "3-12", the split gives "3" and "12", so the digits shown are 1
			// and 2. A name with no '-' throws here and is caught below.
			string [] levelTokenArray = Application.loadedLevelName.Split(new char[]{'-'});
			string levelOfChapter = levelTokenArray[1];
			char[] levelNumberArray = levelOfChapter.ToCharArray();
			int digitOneNumber = int.Parse(levelNumberArray[0].ToString());
			if (this.levelDigitOneNumber != null) {
				this.levelDigitOneNumber.SetSprite(GetDigitImageName(digitOneNumber));
			}
			if (levelNumberArray.Length > 1) {
				int digitTwoNumber = int.Parse(levelNumberArray[1].ToString());
				if (this.levelDigitTwoNumber != null) {
					this.levelDigitTwoNumber.SetSprite(GetDigitImageName(digitTwoNumber));
				}
			}
			else {
				if (this.levelDigitTwoNumber != null) {
					this.levelDigitTwoNumber.renderer.enabled = false;
				}
			}
		}
		catch (Exception) {
			// Any index or parse failure hides both level digits but leaves the chapter sprite as
			// set.
			if (this.levelDigitOneNumber != null) {
				this.levelDigitOneNumber.renderer.enabled = false;
			}
			if (this.levelDigitTwoNumber != null) {
				this.levelDigitTwoNumber.renderer.enabled = false;
			}
		}
		
	}

	/// <summary>
	/// Gets the digit image name.
	/// </summary>
	/// <returns>The digit image name.</returns>
	/// <param name="digit">Digit.</param>
	private string GetDigitImageName(int digit) {
		// Any value outside 0 to 9 also maps to "Zero".
		switch (digit) {
		case 1:
			return "One";
		case 2:
			return "Two";
		case 3:
			return "Three";
		case 4:
			return "Four";
		case 5:
			return "Five";
		case 6:
			return "Six";
		case 7:
			return "Seven";
		case 8:
			return "Eight";
		case 9:
			return "Nine";
		case 0:
			return "Zero";
		default:
			return "Zero";
		}
	}
}

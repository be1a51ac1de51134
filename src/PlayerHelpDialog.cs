/*
 * Shows a tutorial overlay that points at the level's border walls. On show it moves each
 * "*<Dir>WallOrientator" child onto the level border whose name contains that direction, and tints
 * the bottom wall with the border colour. After the intro animation plus one second, it waits for
 * a tap; a tap plays the out animation and hides the dialog once that animation ends. While the
 * dialog is shown, orientation changes reposition the walls. ShouldShowDialog decides whether the
 * help is due.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DaltaRa.Unity.Ext;

public class PlayerHelpDialog : BaseDialogController {
	private const int BASE_FAILS_REQUIRED = 1;
	private const string PREFAB_NAME = "InGameBorderColorTutorialAnimation";
	private const string ANIM_IN_KEY = "CameraBorderTutorialAnimation_01Beginning",
						 ATTENTION_STATE_KEY = "CameraBorderTutorialAnimation_02Middle",
						 ANIM_OUT_KEY = "CameraBorderTutorialAnimation_03End";
	private const string pointerPrefix = "*",
						 WallSuffix = "Wall",
						 OrientatorSuffix = "Orientator";
	
	private enum WallDirection { Top, Bottom, Left, Right };
	private LevelFailCounter failCounter;
	private Color borderColor;
	List<GameObject> levelBorders;
	
	public PlayerHelpDialog(List<GameObject> _levelBorders, Color _borderColor, LevelFailCounter _failCounter) : base(PREFAB_NAME) {
		borderColor = _borderColor;
		failCounter = _failCounter;
		levelBorders = _levelBorders;
	}
	
	public override void ShowDialog () {
		base.ShowDialog();
		CameraScreenOrientationManager.OnOrientationChange += this.HandleOrientationChange;
		Dictionary<WallDirection, GameObject> walls = GetWallOrientators();
		PositionWallsDynamically(walls);
		ColorDynamicWalls();
		
		//register tap-to-dismiss callback
		float animTime = dialogObject.animation[ANIM_IN_KEY].length;
		// One second is added to the intro's length before taps are accepted, so a 1.5 s intro
		// allows dismissal at 2.5 s.
		animTime ++;
		ColorZenGameEngine.Instance.StartCoroutine(ListenToInput(animTime));
	}
	
	public bool ShouldShowDialog() {
		// Scene "1-3" always shows the help. In chapter 1 of the CLASSIC pack, levels numbered up
		// to 11 show it after one consecutive fail and later levels after two. All other levels
		// never show it.
		bool shouldShow = false;
		string levelName = Application.loadedLevelName;
		int levelNum = LevelPackDataManager.GetLevelNumberIntBySceneName(levelName);
		int chapterPrefixInt = LevelPackDataManager.GetChapterPrefixIntBySceneName(levelName);
		LevelPackData packData = LevelPackDataManager.GetLevelPackDataByChapterPrefix(chapterPrefixInt.ToString());
		
		//always show on 1-3 since it is in a weird position
		if (levelName == "1-3") {
			shouldShow = true;
		}
		
		//show help on game over if chapter 1 of main
		if (chapterPrefixInt == 1 && packData.ID == LevelPackIdentifier.CLASSIC) {
			int numFailsRequired = BASE_FAILS_REQUIRED;
			if (levelNum > 11) {
				numFailsRequired++;
			}
			if (failCounter.GetConsecutiveFails() >= numFailsRequired) {
				shouldShow = true;
			}
		}
		
		return shouldShow;
	}
	
	private void PositionWallsDynamically(Dictionary<WallDirection, GameObject> wallsToOrient) {
		foreach (GameObject wallElement in levelBorders) {
			foreach(WallDirection direction in wallsToOrient.Keys) {
				// Matching is by substring, so a border named with "Left" moves the Left
				// orientator. A name containing two direction words would move both.
				if (wallElement.name.Contains(direction.ToString())) {
					wallsToOrient[direction].transform.position = wallElement.transform.position;
				}
			}
		}
	}
	
	private void ColorDynamicWalls() {
		GameObject movableWall = GetDialogBottomWall();
		if (movableWall != null && movableWall.renderer != null) {
			// sharedMaterial is the material asset itself, so the colour changes for every
			// renderer that uses it, not just this wall.
			movableWall.renderer.sharedMaterial.SetColor("_Color", borderColor);
		}
	}
	
	private Dictionary<WallDirection, GameObject> GetWallOrientators() {
		Dictionary<WallDirection, GameObject> foundObjs = new Dictionary<WallDirection, GameObject>();
		
		// Walks the enum from Top to Right by integer value, building names such as
		// "*TopWallOrientator". Directions with no matching child are left out of the dictionary.
		for (int i = (int)WallDirection.Top; i <= (int)WallDirection.Right; i++) {
			WallDirection enumValue = (WallDirection)i;
			string objName = pointerPrefix + enumValue.ToString() + "" + WallSuffix + OrientatorSuffix;
			GameObject obj = dialogObject.FindChild(objName);
			
			if (obj != null) {
				foundObjs.Add(enumValue, obj);
			}
		}
		return foundObjs;
	}
	
	private GameObject GetDialogBottomWall() {
		GameObject foundObj = null;
		// Builds "BottomWall" and looks for it inside "*BottomWallOrientator".
		string wallName = WallDirection.Bottom + WallSuffix;
		string orientName = pointerPrefix + wallName + OrientatorSuffix;
		
		GameObject container = dialogObject.FindChild(orientName);
		foundObj = container.FindChild(wallName);
		return foundObj;
	}
	
	#region Actions
	private void AnimOutAndHide() {
		if (dialogObject != null) {
			// Hiding is delayed by the out animation's length so the animation can finish. The
			// orientation handler is removed only when the hide runs.
			float time2Wait = dialogObject.animation[ANIM_OUT_KEY].length;
			dialogObject.animation.Play(ANIM_OUT_KEY);
			ColorZenGameEngine.Instance.StartCoroutine(WaitThenHide(time2Wait));
		}
	}
	#endregion
	
	#region Coroutines
	private IEnumerator WaitThenHide(float delay) {
		yield return new WaitForSeconds(delay);
		CameraScreenOrientationManager.OnOrientationChange -= this.HandleOrientationChange;
		HideDialog();
	}
	
	private IEnumerator ListenToInput(float delay) {
		yield return new WaitForSeconds(delay);
		
		InputHandler.OnInputDownEvent += this.HandleOnInputDownEvent;
		// A touch already held when listening starts dismisses the dialog at once, without a new
		// press.
		if (Input.GetMouseButton(0)) {
			HandleOnInputDownEvent(this, System.EventArgs.Empty);
		}
	}
	#endregion
	
	#region Event Handlers
	private void HandleOnInputDownEvent (object sender, EventArgs e)
	{
		PauseMenuController.setPauseMenuEnabled(true);
		// The handler detaches itself, so the first tap alone starts the out animation.
		InputHandler.OnInputDownEvent -= this.HandleOnInputDownEvent;
		AnimOutAndHide();
	}
	
	private void HandleOrientationChange(object sender, EventArgs e) {
		Dictionary<WallDirection, GameObject> walls = GetWallOrientators();
		PositionWallsDynamically(walls);
	}
	#endregion
}

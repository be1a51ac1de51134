using UnityEngine;

public class LevelSelectScreenButtonColorChanger : MonoBehaviour {
	public GameObject LevelSelectButtons;
	public Color[] ColumnColors = new Color[5];

	#region Lifecycle

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {	
	}

	/// <summary>
	/// Start this instance and color the buttons.
	/// </summary>
	void Start() {
		updateButtonColors();
	}

	/// <summary>
	/// Destroy this instance.
	/// </summary>
	private void OnDestroy() {
	}

	#endregion

	#region Updates

	protected void updateButtonColors() {
		// color each button by its column, leaving not mastered buttons as they are.
		for (int row = 0; row < LevelSelectButtons.transform.childCount; row++) {
			GameObject kLevelRowObj = LevelSelectButtons.transform.GetChild(row).gameObject;
			for (int col = 0; col < kLevelRowObj.transform.childCount; col++) {
				Color kButtonColor = ColumnColors[col];
				GameObject btnGO = kLevelRowObj.transform.GetChild(col).gameObject;
				tk2dSprite btnSprite = btnGO.GetComponent<tk2dSprite>();
				if (btnSprite != null && btnSprite.color != LevelSelectScreen.NotMasteredColor) {
					btnSprite.color = kButtonColor;
				}
				}
			}
		}

	#endregion
}

using UnityEngine;

/// <summary>
/// This component is to be attached to a game object holding a tk2dSprite.
/// It sets that sprite to the icon of the level pack named by AssociatedLevelPackIdCode
/// ("AUTO" uses the pack of the current chapter) and hides the game object when there is no icon.
/// </summary>
public class LevelPackIconComponent : MonoBehaviour {

	public string m_sAssociatedLevelPackIdCode = string.Empty;		/// The level pack id code that we will use to grab teh icon from.

	#region Lifecycle

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start () {		
		UpdateLevelIcon();		
	}

	#endregion

	#region Updating

	/// <summary>
	/// Updates the level icon.
	/// </summary>
	protected void UpdateLevelIcon() {

		tk2dSprite uiIcon;
		string iconName;
		LevelPackData lpData;

		// grab the icon sprite.
		uiIcon = this.gameObject.GetComponent<tk2dSprite>();

		// we must have an associated level pack.
		if (m_sAssociatedLevelPackIdCode.Length > 0) {
			if (m_sAssociatedLevelPackIdCode == "AUTO") {
				lpData = LevelPackDataManager.GetLevelPackDataByChapterPrefix(PlayerDataManager.CurrentChapter.ToString());
				iconName = lpData.IconName;
			}
			else {
				lpData = LevelPackDataManager.GetLevelPackData(m_sAssociatedLevelPackIdCode);
				iconName = lpData.IconName;
			}
			if (iconName == "NONE" || iconName == string.Empty) {
				this.gameObject.SetActive(false);
			}
			else {
				uiIcon.SetSprite(iconName);
			}		
		}
		else {
			this.gameObject.SetActive(false);
		}
	}


	#endregion

	#region Public API

	/// <summary>
	/// Gets or sets the associated level pack identifier code.
	/// </summary>
	/// <value>The associated level pack identifier code.</value>
	public string AssociatedLevelPackIdCode {
		get {
			return m_sAssociatedLevelPackIdCode;
		}

		set {
			m_sAssociatedLevelPackIdCode = value;
			UpdateLevelIcon();
		}
	}

	#endregion
}

using UnityEngine;

/// <summary>
/// This component manages if the player has just completed a sample pack and needs a clue as to the fact that the full pack of
/// levels is now available.
/// 
/// Cases to address:	
/// A) A upsell will use this script to determine	a) what pack it is and if they own it	b) what the primary pack is and if they own it
/// showing and hiding on the same screen as needed.
/// </summary>
public class LevelSelectScreenPackUpsell : MonoBehaviour {

	public string packIdentifier = string.Empty; 		// the ending identifier \w from level pack data manager "CLASSIC-SAMPLE" or "CLASSIC"

	#region Lifecycle

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {	
	}

	/// <summary>
	/// Start this instance and decide whether the upsell is shown.
	/// </summary>
	void Start() {
		determineVisiblityOfUpsell();
	}

	/// <summary>
	/// Determines the visiblity of upsell 
	/// case: it is the levelpack upsell and the player doesn't own it  : show upsell
	/// case: it is the levelpack upsell and the player does own it     : dont show upsell
	/// case: it it the different levelpack than what you own   	    : dont show upsell
	/// </summary>
	private void determineVisiblityOfUpsell() {
		bool doWeShowUpsell = false;
		int originalLevel = PlayerDataManager.CurrentChapter;		
		LevelPackData currentPack = LevelPackDataManager.GetLevelPackDataByChapterPrefix(originalLevel.ToString());
		string fullPackIdentifier = currentPack.IdentifierCode;
		if (currentPack.isSamplePack()) {
			fullPackIdentifier = currentPack.SamplePackParent;
		}

		if (fullPackIdentifier != packIdentifier || 
			    (fullPackIdentifier == packIdentifier && PlayerDataManager.checkPlayerOwnsPack(currentPack))) { 
			// case: dont show upsell
			doWeShowUpsell = false;
		}
		else if (fullPackIdentifier == packIdentifier && !PlayerDataManager.checkPlayerOwnsPack(currentPack)) {
			// case: show upsell
			doWeShowUpsell = true;
		}
		
		// Special hard-coded case: If 2-11 is not uploaded yet, don't show classic chapter upsell
		if (packIdentifier == "CLASSIC" && fullPackIdentifier == packIdentifier && PlayerDataManager.CurrentChapter == 2) {
			if (!PlayerDataManager.DataManager.IsLevelOwned("2-11")) {
				doWeShowUpsell = false;
			}
		}
		
		// make the determination if we should show teh upsell or not.
		this.gameObject.SetActive(doWeShowUpsell);
	}

	#endregion

	#region Teardown

	/// <summary>
	/// Destroy this instance.
	/// </summary>
	void OnDestroy() {
	}

	#endregion
}

/*
 * Deactivates its GameObject in Start when PlayerDataManager reports that there are no more levels
 * to gain.
 */
using UnityEngine;

public class DisableIfAllLevelsOwned : MonoBehaviour {

	void Awake () {

	}
	
	void Start () {
		determineIfLevelsAvailable();
	}

	private void determineIfLevelsAvailable() { 
		if (!PlayerDataManager.checkHaveMoreLevelsToGain()) {
			this.gameObject.SetActive(false);
		}
	}
	
	void OnDestroy() {

	}
}

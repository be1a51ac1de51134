/*
 * On Start, chooses between the default scrim and the skip-upsell scrim and activates only the
 * chosen one. Either object may be left unset.
 */
using UnityEngine;

public class FailScrimController : MonoBehaviour {

	public GameObject defaultScrimState = null;
	public GameObject skipUpsellState = null;

	public int numFailsForUpsell = 3;

	private ShapeManager shapeManager = null;

	// Use this for initialization
	void Start () {
		// Without a ShapeManager or a FailCounter, the default state is kept.
		shapeManager = FindObjectOfType(typeof(ShapeManager)) as ShapeManager;
		
		FailScrimState state = FailScrimState.DEFAULT;
		if (shapeManager != null && shapeManager.FailCounter != null) {
			//if they can skip and they are on last attempt
			if ( SkipManager.CanSkipToNextLevel(true) && 
				shapeManager.FailCounter.GetConsecutiveFails() >= numFailsForUpsell-1) {
				// The threshold is one below numFailsForUpsell. With the default of 3, two
				// consecutive fails are enough, provided a skip to the next level is possible.
				state = FailScrimState.SKIP_UPSELL;
			}
		}
		SetState(state);
	}
	
	private void SetState(FailScrimState state) {
		if (defaultScrimState != null) {
			defaultScrimState.SetActive(state == FailScrimState.DEFAULT);
		}
		if (skipUpsellState != null) {
			skipUpsellState.SetActive(state == FailScrimState.SKIP_UPSELL);
		}
	}
}

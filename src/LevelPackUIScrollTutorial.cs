using UnityEngine;
using System.Collections;

public class LevelPackUIScrollTutorial : MonoBehaviour {
	public GameObject kScrollTutorialGO;		/// The visual icon we are going to turn on.

	#region Lifecycle

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {
		checkIfWeShouldShowTutorial();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		StartCoroutine(setupEventHandlersSoon());
	}

	/// <summary>
	/// Raises the destroy event.
	/// Calling this here will hopefully remove all the event handlers before we go back a screen and the scroller tries to fire off event.
	/// </summary>
	void OnDestroy() {
		removeEventHandlers();
	}

	#endregion

	#region APIs

	/// <summary>
	/// Checks if we should show the tutorial.
	/// </summary>
	protected void checkIfWeShouldShowTutorial() {
		if (PlayerDataManager.DataManager.HasCompletedScrollTutorial == false) {
			this.kScrollTutorialGO.SetActive(true);			
		}
		else {
			this.kScrollTutorialGO.SetActive(false);					
		}
	}

	#endregion

	#region Event Handling

	/// <summary>
	/// Setups the event handlers soon coroutine. Needed as the scroller gets available after this script starts so we have to delay setting thte event handlers up.
	/// </summary>
	/// <returns>The event handlers soon.</returns>
	protected IEnumerator setupEventHandlersSoon() {
		yield return new WaitForSeconds(1.0f);
		setupEventHandlers();
	} 

	/// <summary>
	/// Setups the event handlers.
	/// </summary>
	protected void setupEventHandlers() {

		if (getListSnapperInScene () != null) {
			getListSnapperInScene().OnItemEntered += new System.EventHandler<System.EventArgs>(HandleSnapperOnItemEntered);
		}		
	}

	/// <summary>
	/// Removes the event handlers.
	/// </summary>
	protected void removeEventHandlers() {
		if (getListSnapperInScene () != null) {
			getListSnapperInScene().OnItemEntered -= new System.EventHandler<System.EventArgs>(HandleSnapperOnItemEntered);
		}		
	}

	/// <summary>
	/// Gets a reference to the list snapper in scene.
	/// </summary>
	/// <returns>The list snapper in the scene.</returns>
	protected ListSnapper getListSnapperInScene() {
		return FindObjectOfType(typeof(ListSnapper)) as ListSnapper;
	}

	#endregion

	#region Event Handling

	/// <summary>
	/// Handles the snapper on item entered.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="e">E.</param>
	private void HandleSnapperOnItemEntered(object sender, System.EventArgs e) {
		
		// Turn off the tutorial.
		this.kScrollTutorialGO.SetActive(false);
		
		// lets record that we did see the tutorial for this level select screen setting things up for next time 
		// we display the tutorial to the player.
		PlayerDataManager.SetHasCompletedLevelPackUIScrollTutorial();
	}
	
	#endregion
}

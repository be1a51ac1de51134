using UnityEngine;

public class TrackIdleTime : MonoBehaviour {
	public float idleTimerRecentInteraction; 	// how long before go into idle mode after non-user input
	public float idleTimeUnattended;				// how long when unattended
	public string demoSceneName; 
	
	private float timeSinceLastInteraction;
	private bool hadRecentInteraction;
	
	// Awake is called when the script instance is being loaded.
	private void Awake() {
	
	}
	
	// Start is called just before any of the Update methods is called the first time.
	private void Start () {
		InputHandler.OnInputDownEvent += HandleInputHandlerOnInputDownEvent;
		CZButton.CZButtonPressedEvent += HandleCZButtonCZButtonDownEvent;
	}
	
	// This function is called when the MonoBehaviour will be destroyed.
	private void OnDestroy() {
		InputHandler.OnInputDownEvent -= HandleInputHandlerOnInputDownEvent;
		CZButton.CZButtonPressedEvent -= HandleCZButtonCZButtonDownEvent;
	}
	
	// Update is called every frame, if the MonoBehaviour is enabled.
	private void Update () {
		timeSinceLastInteraction += Time.deltaTime;
		if (timeSinceLastInteraction > (hadRecentInteraction ? idleTimerRecentInteraction : idleTimeUnattended)) {
			triggerIdleMode();
		}
	}
	
	private void triggerIdleMode() {
		hadRecentInteraction = false;
		timeSinceLastInteraction = 0;
		CZLoadLevel.loadLevel(demoSceneName,-1); 	
	}
	
	private void UserInputReceived() {
		hadRecentInteraction = true;
		timeSinceLastInteraction = 0;
	}
	
	private void HandleInputHandlerOnInputDownEvent(object sender, System.EventArgs e) {
		UserInputReceived();
	}

	private void HandleCZButtonCZButtonDownEvent(object sender, System.EventArgs e) {
		UserInputReceived();
	}
}

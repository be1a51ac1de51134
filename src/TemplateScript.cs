using UnityEngine;

public class TemplateScript : MonoBehaviour {
	// Awake is called when the script instance is being loaded.
	private void Awake() {
		
	}
	
	// Start is called just before any of the Update methods is called the first time.
	private void Start() {
		
	}
	
	// This function is called when the MonoBehaviour will be destroyed.
	private void OnDestroy() {
		
	}
	
	// Update is called every frame, if the MonoBehaviour is enabled.
	private void Update() {
		
	}
}

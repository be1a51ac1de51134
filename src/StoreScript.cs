using UnityEngine;

public class StoreScript : MonoBehaviour {	
	
	// Start is called once before the first execution of Update after the MonoBehaviour is created
	private void Start() {
		
	}
}

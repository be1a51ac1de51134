/*
 * A Unity component with empty Awake and Start callbacks, so it adds no behaviour.
 */
using UnityEngine;

public class ShieldManager : MonoBehaviour {
	void Awake () {
	
	}
	
	void Start () {
	}
	
}

/*
 * Loads the "Home" scene through CZLoadLevel, with -1 as the second argument,
 * m_fTimeUntilLoadingHomeScene seconds after Start (1.5 by default).
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class LAGLogoLoaderComponent : MonoBehaviour {
	public float m_fTimeUntilLoadingHomeScene = 1.5f;
	
	/// LIFECYCLE ////////////////////////////////
	void Awake () {
	}

	// Use this for initialization
	void Start () {
		StartCoroutine(loadHomeSceneSoon());
	}
	
	void OnDestroy() {
	}
	
	// COROUTINES
	protected IEnumerator loadHomeSceneSoon() {
		yield return new WaitForSeconds(m_fTimeUntilLoadingHomeScene);
		CZLoadLevel.loadLevel("Home", -1);
	}
}

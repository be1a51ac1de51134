/*
 * Activates the target GameObject m_fTurnOnDelay seconds after Start; the wait runs as a coroutine
 * on this component, so it only finishes while this object stays active.
 */
using UnityEngine;
using System.Collections;

public class DelayedActivation : MonoBehaviour {
	public GameObject m_kTurnOnThisGameObject = null;
	public float m_fTurnOnDelay = 3.0f;
	
	void Awake()
	{
	}
	
	void Start()
	{
		StartCoroutine(turnOnGameObject());
	}

	void OnDestroy()
	{
	}
	
	protected IEnumerator turnOnGameObject()
	{	
		yield return new WaitForSeconds(m_fTurnOnDelay);
		m_kTurnOnThisGameObject.SetActive(true);
	}
}

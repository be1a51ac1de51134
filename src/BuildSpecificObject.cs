/*
 * Deactivates its GameObject in Awake unless ShowOnAndroid is set; the decision is made once and
 * not checked again later.
 */
using UnityEngine;
using Data;

public class BuildSpecificObject : MonoBehaviour 
{		
	public bool ShowOnAndroid = false;
	public bool ShowOnIOS = false;
	public bool ShowOnAmazon = false;
	
	public BuildSpecificObject()
	{
	}
	
	void Awake()
	{
		updateVisibility();
	}
	
	void Start()
	{
	}
	
	void OnDestroy()
	{
	}
	
	protected void updateVisibility()
	{
		bool visible = true;

		if (!ShowOnAndroid)
		{
			visible = false;
		}
		
		gameObject.SetActive(visible);
	}
}

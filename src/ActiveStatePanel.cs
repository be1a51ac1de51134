/*
 * Shows one of two GameObjects depending on whether every ConditionChecker in conditions passes.
 * Start subscribes to Updated on each condition that also implements IDynamicData, then evaluates
 * once. Each later Updated event evaluates again, and OnDestroy removes the same handlers.
 */
using UnityEngine;
using Data;

public class ActiveStatePanel : MonoBehaviour 
{
	public GameObject enableState;
	public GameObject disableState;
	public ConditionChecker[] conditions;
	
	/// <summary>
	/// Guards Start so the Updated handlers are added at most once per component.
	/// </summary>
	private bool isRegistered = false;

	public ActiveStatePanel()
	{
	}
	
	/// <summary>
	/// Reading this property also refreshes both panel objects as a side effect, not just the
	/// result.
	/// </summary>
	public bool MeetsCondition
	{
		get
		{
			return CheckPanelState();
		}
	}	
	
	// Use this for initialization
	void Start () 
	{
		if (!isRegistered)
		{
			foreach (ConditionChecker updatingCondition in conditions)
			{
				IDynamicData dynamicCondition = updatingCondition as IDynamicData;
				if (dynamicCondition != null)
				{
					dynamicCondition.Updated += updatingCondition_Updated;
				}
			}
			isRegistered = true;
		}
		CheckPanelState();
	}
	
	void OnDestroy()
	{
		foreach (ConditionChecker updatingCondition in conditions)
		{
			IDynamicData dynamicCondition = updatingCondition as IDynamicData;
			if (dynamicCondition != null)
			{
				dynamicCondition.Updated -= updatingCondition_Updated;
			}
		}
	}
	
	private bool CheckPanelState()
	{
		// Starts true, so an empty conditions array enables enableState; once one condition fails,
		// && skips calling MeetsCondition on the remaining ones.
		bool meetsCondition = true;
		
		foreach (ConditionChecker condition in conditions)
		{
			meetsCondition =  (meetsCondition && condition.MeetsCondition());
		}
		
		SetPanelState(meetsCondition);
		
		return meetsCondition;
	}
	
	private void SetPanelState(bool enablePanel)
	{
		if (enableState != null)
		{
			enableState.SetActive(enablePanel);
		}
		if (disableState != null)
		{
			disableState.SetActive(!enablePanel);
		}
	}
	
	private void updatingCondition_Updated (object sender, System.EventArgs e)
	{
		CheckPanelState();
	}
}

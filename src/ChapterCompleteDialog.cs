/*
 * A dialog that, given a network reachability result, turns on its background and shows the online
 * state when the network is reachable and the offline state otherwise.
 */
using UnityEngine;

public class ChapterCompleteDialog : MonoBehaviour 
{
	public GameObject background;
	public GameObject offlineState;
	public GameObject onlineState;
	
	public void Awake()
	{
	}
	
	private void HandleNetworkReachableResult(bool result)
	{
		// turn on the background
		if (background != null)
		{
			background.SetActive(true);
		}
		
		if (offlineState != null)
		{
			offlineState.SetActive(!result);
		}
		
		if (onlineState != null)
		{
			onlineState.SetActive(result);
		}
	}
}

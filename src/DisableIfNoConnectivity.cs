/*
 * Deactivates its GameObject if the engine's connectivity check reports that the network is
 * unreachable. Start subscribes to the result event before starting the check. The handler
 * detaches itself on the first result, and OnDestroy detaches it in case no result came.
 */
using UnityEngine;

public class DisableIfNoConnectivity : MonoBehaviour
{
	private ColorZenMobileGameEngine engine = null;

	void Start ()
	{
		engine = ColorZenGameEngine.Instance as ColorZenMobileGameEngine;
		engine.NetworkReachableResult += HandleNetworkReachableResult;
		engine.StartCoroutine(engine.CheckInternetConnectivity());
	}

	void OnDestroy ()
	{
		if (engine != null) engine.NetworkReachableResult -= HandleNetworkReachableResult;
	}

	private void HandleNetworkReachableResult (bool isReachable)
	{
		engine.NetworkReachableResult -= HandleNetworkReachableResult;
		if (!isReachable) {
			this.gameObject.SetActive(false);
		}
	}
}

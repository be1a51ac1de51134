using UnityEngine;
using Debug=UnityEngine.Debug;


public static class UrbanAirshipInitializer
{
	public static void Initialize()
	{
		Debug.Log("Initializing UrbanAirship...");
	}
}

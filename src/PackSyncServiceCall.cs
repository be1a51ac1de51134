using UnityEngine;
using Serialization;

public class PackSyncServiceCall
{
	// these enumerations are sent as the platform id in the data. The ordinals must be the self-same ordinal-values that are used on the server, or the
	// platform will be mismatched.
	public enum CZPlatformId
	{
		UNITY_EDITOR,
		IOS,
		ANDROID,
		AMAZON
	}

	public const string METHOD_KEY = "method";
	public const string DATA_KEY = "data";
	
	// class consts;
	protected const string ERROR_CODE_KEY = "error";
	protected const string ERROR_MSG_KEY = "error_message";
	
	protected const string PLATFORM_ID_KEY = "pid";
	protected const string DEVICE_ID_KEY = "did";
	protected const string GAME_ID_KEY = "gid";
	protected const string ID_STATUS_KEY = "status";
	protected const string PACK_OWNERSHIP_KEY = "ownership_flags";
	protected const string SKIPS_AWARDED_KEY = "skips_awarded";
	protected const string CREATION_TIME_KEY = "created";

	public static int GetPlatformId ()
	{
		CZPlatformId platform = CZPlatformId.ANDROID;
		
		#if UNITY_EDITOR
		platform = CZPlatformId.UNITY_EDITOR;
		#elif UNITY_IPHONE
		platform = CZPlatformId.IOS;
		#elif UNITY_ANDROID
		platform = CZPlatformId.ANDROID;
		#else
		Debug.LogWarning("Could not determine platform!");
		#endif

		return (int)platform;
	}
}

using UnityEngine;
using System.Collections;
using Serialization;

// This is an actual give and take. We're going to SEND the
// pack ownership flags we know the user has ownership over. As a return value
// we're going to get the updated pack ownership flags. SO, based on this object
// the service call's "response" should have actual pack ownership information in it.

public class PackSyncRequest : PackSyncServiceCall
{
	// consts
	private const string METHOD_NAME = "playerId.update";

	// data
	private string deviceIdentifier;
	private string gameIdentifier;
	private uint packOwnershipFlag;
	private int platformId;

	public PackSyncRequest (string deviceId, string gameId, uint packOwnershipFlag)
	{
		deviceIdentifier = deviceId;
		gameIdentifier = gameId;
		this.packOwnershipFlag = packOwnershipFlag;
		
		platformId = GetPlatformId();
	}

	public string GetMethodName ()
	{
		return PackSyncRequest.METHOD_NAME;
	}
	
	public string ToJson ()
	{
		Hashtable data = new Hashtable ();
		data[GAME_ID_KEY] = gameIdentifier;
		data[DEVICE_ID_KEY] = deviceIdentifier;
		data[PLATFORM_ID_KEY] = platformId.ToString ();

		//Returns player ownership flags that are populated client side
		data[PACK_OWNERSHIP_KEY] = packOwnershipFlag.ToString ();

		string jsonData = MiniJSON.jsonEncode (data);
		
		return jsonData;
	}
}

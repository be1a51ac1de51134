/*
 * Builds the payload for the "playerId.remove" service call, holding the game, device and platform
 * ids, with the platform fixed at construction. It uses the same JSON keys as the sync request but
 * sends no ownership flag.
 */
using UnityEngine;
using System.Collections;
using Serialization;

public class RemovePlayerRequest : PackSyncServiceCall
{
	// consts
	private const string METHOD_NAME = "playerId.remove";

	// data
	private int platId;
	private string devId;
	private string gameId;

	public RemovePlayerRequest (string deviceId, string gameId)
	{
		this.platId = PackSyncServiceCall.GetPlatformId();
		this.devId = deviceId;	
		this.gameId = gameId;	
	}

	public string ToJson ()
	{
		Hashtable data = new Hashtable ();
		data[GAME_ID_KEY] = gameId;
		data[DEVICE_ID_KEY] = this.devId;
		data[PLATFORM_ID_KEY] = this.platId.ToString ();
		
		string jsonData = MiniJSON.jsonEncode (data);
		
		return jsonData;
	}

	public string GetMethodName ()
	{
		return RemovePlayerRequest.METHOD_NAME;
	}
}

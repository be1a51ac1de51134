using UnityEngine;
using System.Collections;
using Serialization;

// This is an actual give and take. We're going to SEND the
// pack ownership flags we know the user has ownership over. As a return value
// we're going to get the updated pack ownership flags. SO, based on this object
// the services call's "response" should have actual pack ownership information in it.

public class PackSyncResponse : PackSyncServiceCall
{
	// consts
	public enum IdentifierStatus
	{
		EXSISTING_PLAYER,
		DEVICE_ID_CHANGED,
		GAME_ID_CHANGED,
		NEW_PLAYER,
		UNKNOWN
	}

	// local vars
	private int errorCode;
	private string errorMessage;
	private int platformId;
	private string gameIdentifier;
	private string deviceIdentifier;
	private int identifierStatus;
	private uint packOwnershipFlag = 0;
	private int skipsAwarded = 0;
	private ulong playerCreationTime = 0;
	
	public PackSyncResponse (string jsonData)
	{
		SetDefaultValues ();
		Hashtable response = MiniJSON.jsonDecode (jsonData) as Hashtable;

		try
		{
			string strErrorCode = response[ERROR_CODE_KEY] as string;
			if(strErrorCode == null)
			{
				strErrorCode = System.Convert.ToString(response[ERROR_CODE_KEY]);
			}
			errorCode = int.Parse(strErrorCode);
			errorMessage = (string)response[ERROR_MSG_KEY];
			
			// assume it worked.
			if (errorCode == 0)
			{
				Hashtable data = (Hashtable)response[DATA_KEY];

				platformId = int.Parse ((string)data[PLATFORM_ID_KEY]);
				deviceIdentifier = (string)data[DEVICE_ID_KEY];
				gameIdentifier = (string)data[GAME_ID_KEY];
				identifierStatus = int.Parse ((string)data[ID_STATUS_KEY]);

				// this is the important data being collected in this service
				// as we're going to push up the current pack ownership flag and
				// from that we are actually going to get an updated flag.
				packOwnershipFlag = uint.Parse ( (string)data[PACK_OWNERSHIP_KEY]);
				skipsAwarded = int.Parse ( (string)data[SKIPS_AWARDED_KEY]);

				playerCreationTime = uint.Parse((string)data[CREATION_TIME_KEY]);
			}
			else
			{
				Debug.LogError ("Server returned error with sync request: " + jsonData);
			}
		}
		catch (System.Exception e)
		{
			Debug.LogError ("Exception while parsing sync response: " + e.Message);
			Debug.LogError ("Server response: " + jsonData);
			
			// ensure no data is parsed if errors returned.
			SetDefaultValues ();
			errorCode = -1;
		}
	}

	public uint GetPackOwnershipFlags ()
	{
		return packOwnershipFlag;
	}
	
	public int GetSkipsAwarded ()
	{
		return skipsAwarded;
	}

	public int ErrorCode {
		get {
				return errorCode;
		}
	}

	public IdentifierStatus IdStatus
	{
		get
		{
			IdentifierStatus status = IdentifierStatus.UNKNOWN;
			try
			{
				status = (IdentifierStatus)identifierStatus;
			}
			catch (System.Exception)
			{
				// Ignore.
			}

			return status;
		}
	}
	
	private void SetDefaultValues ()
	{
		gameIdentifier = string.Empty;
		deviceIdentifier = string.Empty;
		errorCode = 0;
		errorMessage = string.Empty;
		packOwnershipFlag = 0;
		skipsAwarded = 0;
		
		playerCreationTime = 0;
	}
}

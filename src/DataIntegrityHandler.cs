/*
 * Synchronizes pack ownership with a remote service. SendSyncRequest encodes the packs the player
 * owns as a bit flag and posts it with the device and game identifiers. The post runs as a
 * coroutine on the supplied MonoBehaviour and is retried on failure. A successful reply carries
 * the server's flag and a skip count: HandleServerResponse decides whether to notify the player,
 * adds the skips and grants every pack whose bit is set. Each sync pushes a load-time stamp that
 * is popped only when an attempt succeeds or the retries run out. A separate debug coroutine posts
 * a remove request to the development endpoint.
 */
using UnityEngine;
using System.Collections;

// This handler will communicate with the 
// backend service collection. This is
// being used to verify user purchases and coereve
// a method of data syncronization.
public class DataIntegrityHandler
{
	private const string LIVE_TOGA_URL = "https://live.sync-service.example/services/mobile/";
	private const string DEV_TOGA_URL = "http://dev.sync-service.example/services/mobile/";
	
	// consts
	private const float REATTEMPT_SLEEP = 3.0f;	// how long to wait before re-attempting an operation
	/// <summary>
	/// With a value of 3, a sync makes up to four attempts, with retryCount 3, 2, 1 and 0, each
	/// retry after a REATTEMPT_SLEEP pause; only the attempt holding 0 reports failure.
	/// </summary>
	private const int REATTEMPT_COUNT = 3;	// how many times to re-attempt an operation

	// data
	private MonoBehaviour gameEngine;
	private string deviceIdentifier;
	private string gameIdentifier;
	
	public DataIntegrityHandler (string uniqueDeviceId,  string uniqueGameId, MonoBehaviour gameEngine)
	{
		this.gameEngine = gameEngine;

		// A null or empty device id is sent as "0", so the request always carries a device value;
		// the game id is kept as given, even if null.
		if (string.IsNullOrEmpty(uniqueDeviceId))
		{
			deviceIdentifier = "0";
		}
		else
		{
			deviceIdentifier = uniqueDeviceId;
		}
		
		gameIdentifier = uniqueGameId;
	}

	public void Initialize ()
	{
		SendSyncRequest ();
	}
	
	public void SendSyncRequest ()
	{
		Log ("Sending data sync request");

		// Pushed here and popped in SendSyncWebRequest only on success or after the last retry, so
		// one stamp stays open across all retries of this sync.
		ColorZenGameEngine.Instance.LoadTimeTracker.PushNewTimeStamp();

		uint flag = CreatePackOwnershipFlag ();

		// Let init() Patch server know about what packs the player has, and who "this" player is
		PackSyncRequest request = new PackSyncRequest(deviceIdentifier, gameIdentifier, flag);

		// this will return data about the current ownership state.
		gameEngine.StartCoroutine (SendSyncWebRequest(request, REATTEMPT_COUNT));
	}
	
	public void DEBUG_SendRemoveRequest ()
	{
	}
	
	private void AwardPacksForOwnershipFlags (uint flagToParse)
	{
		Log ("About to award packs set in flag: " + flagToParse);
		
		// Walks every single-bit value below ENUM_END (1, 2, 4, ...), and each set bit's enum name
		// is the pack identifier; for flag 5, the packs named by enum values 1 and 4 are granted.
		for (uint flag = 1; flag < (uint)PackOwnershipFlags.ENUM_END; flag <<= 1)
		{
			if ((flagToParse & flag) == flag)
			{
				string packIdentifier = ((PackOwnershipFlags)flag).ToString ();
				
				Log ("Ownership flag for: " + packIdentifier + " is set! Rewarding");
				
				PlayerDataManager.GainOwnershipOfPack (packIdentifier);
			}
		}
	}
	
	private uint CreatePackOwnershipFlag ()
	{
		uint flag = 0;
		
		// Inverse of AwardPacksForOwnershipFlags: owning the packs named by enum values 2 and 8
		// gives a flag of 10.
		for (uint loopFlag = 1; loopFlag < (uint)PackOwnershipFlags.ENUM_END; loopFlag <<= 1)
		{
			string packIdentifier = ((PackOwnershipFlags)loopFlag).ToString ();
			
			if(PlayerDataManager.checkPlayerOwnsPack(packIdentifier))
			{
				flag |= loopFlag;
			}
		}
		
		Log ("Client ownership flag: " + flag);
		
		return flag;
	}
	
	private IEnumerator DEBUG_SendRemoveRequest (RemovePlayerRequest toSend)
	{
		WWWForm htmlForm = new WWWForm();
		string methodName = toSend.GetMethodName ();
		string requestData = toSend.ToJson();

		htmlForm.AddField(PackSyncServiceCall.METHOD_KEY, methodName);
		htmlForm.AddField(PackSyncServiceCall.DATA_KEY, requestData);
		
		// Remove requests go to the development endpoint, while sync requests use the live one.
		WWW request = new WWW (DEV_TOGA_URL, htmlForm);
		
		yield return request;
		
		if (request.error == null)
		{
			// Any non-empty reply counts as success here; the body is not parsed before the local
			// game identifier and debug id are cleared.
			if (!string.IsNullOrEmpty (request.text))
			{
				Log ("REMOVE RESULT: " + request.text);

				PlayerDataManager.DEBUG_ClearGameIdentifier ();
				EditorNativeUtils.SetDebugId(string.Empty);
			}
			else
			{
				Log ("Remove request - Server response empty!");
			}
		}
		else
		{
			Log ("Remove request - Web Request Error: " + request.error);
		}
		
	   	yield return null;
	}
	
	private IEnumerator SendSyncWebRequest (PackSyncRequest toSend, int retryCount)
	{
		WWWForm htmlForm = new WWWForm();
		PackSyncResponse response = null;
		string methodName = toSend.GetMethodName ();
		string requestData = toSend.ToJson();

		htmlForm.AddField(PackSyncServiceCall.METHOD_KEY, methodName);
		htmlForm.AddField(PackSyncServiceCall.DATA_KEY, requestData);
		
		WWW request = new WWW (LIVE_TOGA_URL, htmlForm);
		
		yield return request;
		
		Log ("Sync Returned");
		
		// An attempt succeeds only when the transport reports no error, the body is non-empty and
		// it parses with ErrorCode 0; PackSyncResponse sets ErrorCode to -1 when parsing throws,
		// so malformed replies are retried too.
		if (request.error == null)
		{
			if (!string.IsNullOrEmpty (request.text))
			{
				Log ("Server Response: " + request.text);
				response = new PackSyncResponse(request.text);
			}
			else
			{
				Log ("Server response empty!");
			}
		}
		else
		{
			Log ("Web Request Error: " + request.error);
		}
		
		if (response != null && response.ErrorCode == 0)
		{
			HandleServerResponse (response);
			
			StatLogger.getInstance().logDataSyncRequestSuccess(response.IdStatus.ToString());
			
			Log("Sync response sucessfully parsed");

			ColorZenGameEngine.Instance.LoadTimeTracker.LogTimeDt("Data Integrity Sync", true);
			ColorZenGameEngine.Instance.LoadTimeTracker.PopTimeStamp();
		}
		else
		{
			if (retryCount > 0)
			{
				Log ("Re-attempting sync call");

				yield return new WaitForSeconds (REATTEMPT_SLEEP);
				retryCount --;
				// Each retry is a fresh coroutine on the host with the same request object and one
				// fewer retry left, while this coroutine simply ends.
				gameEngine.StartCoroutine (SendSyncWebRequest(toSend, retryCount));
			}
			else
			{
				Log ("Failed to get a successful response to a sync call.");

				StatLogger.getInstance().logDataSyncRequestFailed();

				ColorZenGameEngine.Instance.LoadTimeTracker.LogTimeDt("Data Integrity Sync Failure", true);
				ColorZenGameEngine.Instance.LoadTimeTracker.PopTimeStamp();
			}
		}
		
		yield return null;
	}

	private void HandleServerResponse (PackSyncResponse response)
	{
		uint flag = response.GetPackOwnershipFlags ();
		
		Log ("Server Ownership flag: " + flag);

		int skipsAwarded = response.GetSkipsAwarded ();
		// Notification is decided before any pack is granted because checkForUnownedPacksToAward
		// compares against current ownership; after AwardPacksForOwnershipFlags every flagged pack
		// would read as owned and no pack notice would appear.
		DetermineUserNotification (flag, skipsAwarded);
		
		PlayerDataManager.addSkipsToInventory (skipsAwarded);

		AwardPacksForOwnershipFlags(flag);
	}

	private void DetermineUserNotification (uint ownershipFlags, int skipsAwarded)
	{
		bool packsAwarded = checkForUnownedPacksToAward(ownershipFlags);
		
		// A reply that only repeats packs the player already owns and awards zero skips shows
		// nothing.
		if (packsAwarded || skipsAwarded > 0)
		{
			Log ("Going to notify user of awards : " + packsAwarded + " : " + skipsAwarded);
			CZGui.Instance.showCustomerSupportNotification (packsAwarded, skipsAwarded);
		}
		 
	}

	private bool checkForUnownedPacksToAward (uint flagToParse)
	{
		bool awardParsed = false;
		
		for (uint flag = 1; flag < (uint)PackOwnershipFlags.ENUM_END; flag <<= 1)
		{
			if ((flagToParse & flag) == flag)
			{
				// check if the player does not own a pack that we should award them.
				// if so, they are getting the pack.
				LevelStore store = ColorZenGameEngine.Instance.Store;
				string packIdentifier = ((PackOwnershipFlags)flag).ToString ();
				// A pack counts as owned if either the player data or the store reports it; the
				// loop stops at the first flagged pack that neither knows.
				bool alreadyOwned = PlayerDataManager.checkPlayerOwnsPack(packIdentifier) || store.IsPackPurchased(packIdentifier);
				if (!alreadyOwned)
				{
					Log ("Pack should be awarded based on server sync flag: " + flagToParse);
					awardParsed = true;
					break;
				}
			}
		}
		
		return awardParsed;
	}

	private void Log (string message)
	{
	}
}

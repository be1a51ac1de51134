/// <summary>
/// Copies store ownership into player data: each owned level pack whose levels aren't yet marked
/// owned is granted ownership. If the engine's store reports the "UnlockLevels" purchase, level
/// restrictions are lifted as well. The store step is skipped when there is no store, and the debug
/// logging does nothing.
/// </summary>
public static class CheckAndMarkPurchases
{
	public static void checkForAndMarkOwnedPurchases()
	{
		bool ownsRemovePackLocks = false;
		debugCheckAndMark("Check and Mark purchases");
		foreach(LevelPackData item in LevelPackDataManager.LevelPacks)
		{
			if( PlayerDataManager.checkPlayerOwnsPack( item ) && !PlayerDataManager.LevelsInPackAreOwned( item.IdentifierCode ) )
			{
				debugCheckAndMark("checkForAndMarkOwnedPurchases : owns : " + item.ID);
				PlayerDataManager.GainOwnershipOfPack( item.IdentifierCode );
			}
			else
			{
				debugCheckAndMark("checkForAndMarkOwnedPurchases : does not own : " + item.ID);
			}
		}
		
		LevelStore store = ColorZenGameEngine.Instance.Store;
		if( store != null )
		{
			ownsRemovePackLocks = store.IsPurchased("UnlockLevels");
			if(ownsRemovePackLocks)
			{
				debugCheckAndMark("own remove locks");
				PlayerDataManager.GainOwnershipOfRemoveLevelRestrictions();
			}
		}
	}

	public static void debugCheckAndMark(string message)
	{
	}
}

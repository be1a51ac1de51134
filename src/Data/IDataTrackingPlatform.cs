/*
 * Adds int reads and writes that take a SyncOptions rule.
 */
namespace Data
{
	public interface IDataTrackingPlatform : IGameDataPlatform
	{
		int GetInt(string key, SyncOptions syncOption);

		void SetInt(string key, int newValue, SyncOptions syncOption);
	}
}

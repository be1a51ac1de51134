/*
 * Three sync choices, with Highest as the zero default.
 */
namespace Data
{
	public enum SyncOptions : byte
	{
		Highest,
		Lowest,
		Latest
	}
}

/*
 * The outcome of a finished request, with Success as the zero default.
 */
namespace DaltaRa.Network
{
	/// <summary>
	/// These are the various states that our requests can be in when a request completes.  Use them!
	/// </summary>
	public enum RequestState
	{
		Success,
		Fail,
		Cancelled
	}
}

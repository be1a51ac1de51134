/*
 * Four ad outcomes, with Completed as the zero default.
 */
namespace DaltaRa.Ads
{
	public enum ResultType
	{
		Completed,
		Canceled,
		NoContent,
		Failed
	}
}

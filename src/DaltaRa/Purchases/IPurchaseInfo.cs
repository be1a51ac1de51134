/*
 * Adds a price to product identity; the price is a string, not a number.
 */
namespace DaltaRa.Purchases
{
	public interface IPurchaseInfo : IProductInfo
	{
		string price { get; }
	}
}

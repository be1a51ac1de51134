/*
 * Read-only product identity, made up of a store ID and a product name.
 */
namespace DaltaRa.Purchases
{
	public interface IProductInfo
	{
		string ProductID { get; }

		string ProductName { get; }
	}
}

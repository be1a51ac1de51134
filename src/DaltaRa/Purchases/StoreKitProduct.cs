/*
 * Plain holder for a store product's identifier, price text and currency symbol.
 */
using System.Runtime.CompilerServices;

namespace DaltaRa.Purchases {
	public class StoreKitProduct
	{
		public string currencySymbol;
		public string productIdentifier;
		public string price;

		public StoreKitProduct ()
		{
		}
	}
}

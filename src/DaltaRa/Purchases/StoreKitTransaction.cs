/*
 * Plain holder carrying only a store transaction's product identifier.
 */
using System.Runtime.CompilerServices;

namespace DaltaRa.Purchases {
	public class StoreKitTransaction
	{
		public string productIdentifier;
	}
}

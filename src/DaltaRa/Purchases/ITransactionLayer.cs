/*
 * Contract for the store layer. InitializeService takes the product IDs to handle, and the store
 * list and inventory come back through events. Purchase and RestorePurchases return nothing, so
 * their outcome arrives only as events, with PurchaseComplete for purchases.
 */
using System;

/// <summary>
/// An interface for the purchase callbacks.
/// </summary>
namespace DaltaRa.Purchases
{
	public interface ITransactionLayer
	{
		/// <summary>
		/// An event to let our level packs know that the store list has been loaded so that we can update
		/// the locked status and the price.
		/// </summary>
		event EventHandler<StoreListEventArgs> StoreListLoaded;

		/// <summary>
		/// An event to let our level packs know that the inventory has been loaded so that we can update
		/// the locked status.
		/// </summary>
		event EventHandler<InventoryEventArgs> InventoryLoaded;

		/// <summary>
		/// An event to let our level packs know that a purchase has been completed so that we can update the
		/// locked state and the purchased state.
		/// </summary>
		event EventHandler<InventoryEventArgs> PurchaseComplete;

		string[] ProductIDs { get; }

		void Purchase(string productID);

		/// <summary>
		/// Returns an IPurchaseInfo, so callers get the product ID, name and price string together.
		/// </summary>
		IPurchaseInfo GetPurchaseInfo(string productID);

		void RestorePurchases ();

		void InitializeService(string[] productIDs);
	}
}

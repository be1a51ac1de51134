/*
 * Pairs a StoreKit transaction with a product name supplied by the caller and exposes both through
 * the IProductInfo shape. The product ID is not stored separately but read from the transaction
 * each time it is asked for, so it always matches the wrapped transaction. Subclasses may set the
 * name, while only this class can set the transaction.
 */
using System;

using DaltaRa.Purchases;

namespace DaltaRa.Purchases
{
    /// <summary>
    /// An Encapsulation for accessing Product information from an iOS purchase
    /// An Apple Purchase (IAP) object is about 9 key values long, this is just a holder object to return all
    /// fields. If we need access to the raw Apple Object we can add a dirty get.
    /// </summary>
    public class AppleProductInfo : IProductInfo
    {
        /// <summary>
        /// Constructor. Copies all the internal data from the IAP into the native AppleProductInfo Object, as the IAP does not contain the
        /// product name :(
        /// </summary>
        /// <param name="purchaseData">The IAP for the item being purchased.</param>
        /// <param name="productName">Human readable product name.</param>
        public AppleProductInfo(StoreKitTransaction purchaseData, string productName)
        {
            this.PurchaseData = purchaseData;
            this.ProductName = productName;
        }

        /// <summary>
        /// Apple Objective C Information about the purchase being made
        /// </summary>
        public StoreKitTransaction PurchaseData { get; private set; }

        /// <summary>
        /// Human readable product name
        /// </summary>
        public string ProductName { get; protected set; }

        /// <summary>
        /// Get the Product ID for this product.
        /// </summary>
        public string ProductID
        {
            get
            {
                // A null transaction makes this getter throw NullReferenceException.
                return this.PurchaseData.productIdentifier;
            }
        }


    }
}

/*
 * Google Play transaction layer built around a public key given at construction and kept in a
 * readonly field. Like the Apple layer, it reads the Products text asset from Resources at
 * construction, indexes each Product node by its ID and exposes the IDs through ProductIDs.
 * Purchase lookups come from purchaseLibrary, which starts empty, so GetPurchaseInfo returns null
 * until entries exist.
 */
using System.Collections.Generic;
using UnityEngine;
using DaltaRa.XML;
using System;

namespace DaltaRa.Purchases
{
    public class GoogleStoreManager: ITransactionLayer
    {
        //RSA Public Key for use with this Google Store.
        private readonly string GOOGLE_PUBLIC_KEY = null;

        //Previously described XML holder to get the raw data from the XML file (we reuse XML instead of ScriptableObjects so we
        //can share with the server via MetaConfig.Json in the future :)
        private Dictionary<string, XMLNode> localProductLibrary;

        //Purchase data is stored here
        private Dictionary<string, IPurchaseInfo> purchaseLibrary;

        /// <summary>
        /// Constructor. Requires RSA Public Key as a string upon creation. Loads all the initial information from the local XML file.
        /// </summary>
        public GoogleStoreManager(string publicKey)
        {
            // Because the field is readonly, the constructor can overwrite the null initializer,
            // and no later code can change it.
            this.GOOGLE_PUBLIC_KEY = publicKey;
            // Created before LoadProducts, so a LoadProducts override can already use it and
            // GetPurchaseInfo never sees null.
            this.purchaseLibrary = new Dictionary<string, IPurchaseInfo>();
            LoadProducts();
        }

        /// <summary>
        /// Event raised when the store is fully initialized and we have a successful callback from it, this provides all Product information in the form of
        /// an IList (which is base class for IEnumerable) so can be iterated with foreach. NOTE: All lists are GUARANTEED non null.
        /// </summary>
        public event EventHandler<StoreListEventArgs> StoreListLoaded;

        /// <summary>
        /// This event is raised when an inventory request is successfully made. All items owned by this user are responded through this list.
        /// This Event is raised on Init of the service if the user already owns some items. If the service does not have any items owned, it will not raise the event.
        /// This event is also raised as a response to a restorePurchases call. It will also raise an event if there are no items, its up to the client to test for
        /// validity.
        /// </summary>
        public event EventHandler<InventoryEventArgs> InventoryLoaded;

        /// <summary>
        /// This event is raised when a purchase is recieved complete. IList will be populated with the item or items purchased.
        /// This may raise after PurchaseComplete when error is NONE and the item is already owned to indicate that the item is owned.
        /// </summary>
        public event EventHandler<InventoryEventArgs> PurchaseComplete;

        /// <summary>
        /// The product IDs loaded from the local product library.
        /// </summary>
        public string[] ProductIDs
        {
            // Assigned only by LoadProducts, and only when the catalog asset exists; otherwise
            // null.
            get;
            protected set;
        }

        ////
        ////Begin Interface implementation
        ////

        /// <summary>
        /// Loads purchases on Google Play.
        /// </summary>
        public void RestorePurchases()
        {
        }

        /// <summary>
        /// This Method returns an IPurchaseInfo object identical to what is actually sent (post resolution) via the storeListLoaded event.
        /// If the productID not currently resolved as a successful product from the initial initialize, it will return null.
        /// </summary>
        /// <param name="productID">the product ID (must match the info in the Products.XML document</param>
        /// <returns>an IPurchaseinfo type with successfully resolved productInfo</returns>
        public IPurchaseInfo GetPurchaseInfo(string productID)
        {
            IPurchaseInfo info;
            // Unknown IDs give null rather than KeyNotFoundException; a null productID makes
            // TryGetValue throw ArgumentNullException.
            if (this.purchaseLibrary.TryGetValue(productID, out info) == false)
            {
                info = null;
            }
            return info;
        }

        /// <summary>
        /// Process a purchase with Google Play.
        /// </summary>
        /// <param name="productID"></param>
        public void Purchase(string productID)
        {
        }

        /// <summary>
        /// Load the products.
        /// </summary>
        /// <param name="productIDs"></param>
        public void InitializeService(string[] productIDs)
        {
        }


        //////
        ////////
        ////////End of Interface Implementation
        ////////
        //////

        /// <summary>
        /// Implementation of single-responsibility for loading product data.
        /// </summary>
        protected virtual void LoadProducts()
        {
            //Name and ID for an individual product
            string name, productIDs;
            //Node for iterative loading
            XMLNode productNode;
            //Parser for raw XML
            XMLParser parser = new XMLParser();
            //Final structured root node
            XMLNode root = null;
            //Text doc for loading the product library from file
            TextAsset productLibrary = Resources.Load("Products") as TextAsset;
            //local string holder []
            string content = productLibrary != null ? productLibrary.ToString() : null;

            //Defensive
            this.localProductLibrary = new Dictionary<string, XMLNode>();

            // Resources.Load returns null for a missing asset, and the as-cast also gives null for
            // an asset that is not a TextAsset; either way the catalog stays empty.
            if (productLibrary != null)
            {
                //Do the raw XML parsing stuff
                root = parser.Parse(content);

                //Get all the nodes for all the products
                XMLNodeList products = root.GetNodeList("Products>0>Product");

                // Requires the root to hold a Products element whose first entry has Product
                // children; otherwise products is null and reading Count throws
                // NullReferenceException.
                for (int i = 0; i < products.Count; i++)
                {
                    //Get each raw product
                    productNode = (XMLNode)products[i];

                    //Access its unique identifiers, the store ID and Product Name...
                    name = productNode.GetValue("@NAME");
                    // The ID must be present and unique across the file, because a null or
                    // repeated ID makes the Add below throw.
                    productIDs = productNode.GetValue("@ID");

                    //... and load that data into the Dictionary
                    this.localProductLibrary.Add(productIDs, productNode);
                }
                // One key per node means the copied keys fill the array exactly, e.g. three
                // Product nodes give a three-element array. The order follows dictionary
                // enumeration, not necessarily file order.
                this.ProductIDs = new string[products.Count];
                this.localProductLibrary.Keys.CopyTo(this.ProductIDs, 0);

                //clean up
                parser = null;
                root = null;
            }

        }
    }
}

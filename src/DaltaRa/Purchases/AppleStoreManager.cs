/*
 * Apple-side transaction layer that, at construction, reads the "Products" text asset from
 * Resources, parses it as XML, indexes each Product node by its ID and publishes those IDs through
 * ProductIDs. Purchase lookups go through purchaseLibrary, which starts empty, so GetPurchaseInfo
 * returns null until entries are added. The three events follow the ITransactionLayer contract
 * shared with the other stores.
 */
using System.Collections.Generic;
using UnityEngine;
using DaltaRa.XML;
using System;

namespace DaltaRa.Purchases
{
    public class AppleStoreManager: ITransactionLayer
    {
        //Previously described XML holder to get the raw data from the XML file (we reuse XML instead of ScriptableObjects so we
        //can share with the server via MetaConfig.Json in the future :)
        private Dictionary<string, XMLNode> localProductLibrary;

        //Purchase data is stored here
        private Dictionary<string, IPurchaseInfo> purchaseLibrary;

        /// <summary>
        /// Constructor. Loads all the initial information from the local XML file.
        /// </summary>
        public AppleStoreManager()
        {
            // purchaseLibrary exists before LoadProducts runs, so a LoadProducts override may
            // already read it, and GetPurchaseInfo never meets a null dictionary.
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
            // Set only by LoadProducts in this class; outside readers see it as read-only.
            get;
            protected set;
        }

        ////
        ////Begin Interface implementation
        ////

        /// <summary>
        /// Restores purchases on iOS.
        /// </summary>
        public void RestorePurchases()
        {
        }

        /// <summary>
        /// Simple method to make one purchase of a single item.
        /// </summary>
        /// <param name="productID">the identifier string of the item being purchased</param>
        public void Purchase(string productID)
        {
            // Forwards with a count of one.
            this.Purchase(productID, 1);
        }

        /// <summary>
        /// Purchases the given number of an item.
        /// </summary>
        /// <param name="productID">the identifier string of the item being purchased</param>
        /// <param name="numToBuy">the number of products to be purchased</param>
        public void Purchase(string productID, int numToBuy)
        {
        }

        /// <summary>
        /// Gets the IPurchaseInfo for the given product ID, or null if the product is not known.
        /// </summary>
        /// <param name="productID">the identifier string of the item</param>
        /// <returns>the IPurchaseInfo for the product, or null</returns>
        public IPurchaseInfo GetPurchaseInfo(string productID)
        {
            IPurchaseInfo info;
            // Unknown IDs yield null instead of KeyNotFoundException; a null productID makes
            // TryGetValue throw ArgumentNullException.
            if (this.purchaseLibrary.TryGetValue(productID, out info) == false)
            {
                info = null;
            }
            return info;
        }

        /// <summary>
        /// Begins the service initialization. This should be called once.
        /// </summary>
        /// <param name="productIDs">the array of product IDs</param>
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

            // With no Products text asset the library stays empty and ProductIDs is never
            // assigned, so it stays null on a fresh instance.
            if (productLibrary != null)
            {
                //Do the raw XML parsing stuff
                root = parser.Parse(content);

                //Get all the nodes for all the products
                XMLNodeList products = root.GetNodeList("Products>0>Product");

                // The loop relies on the root holding a Products element whose first entry has
                // Product children. If the path fails, GetNodeList gives null and reading Count
                // here throws NullReferenceException.
                for (int i = 0; i < products.Count; i++)
                {
                    //Get each raw product
                    productNode = (XMLNode)products[i];

                    //Access its unique identifiers, the store ID and Product Name...
                    name = productNode.GetValue("@NAME");
                    // Values are looked up under "@" keys as the parser stored them. A node
                    // without an ID gives null and a repeated ID duplicates a key, and either one
                    // makes the Add below throw, so IDs in the file must be present and unique.
                    productIDs = productNode.GetValue("@ID");

                    //... and load that data into the Dictionary
                    localProductLibrary.Add(productIDs, productNode);
                }
                // Every node added exactly one key, so the key count equals products.Count and the
                // copy fills the array exactly. The order follows dictionary enumeration, which
                // the Dictionary contract does not tie to file order.
                this.ProductIDs = new string[products.Count];
                localProductLibrary.Keys.CopyTo(this.ProductIDs, 0);

                //clean up
                parser = null;
                root = null;
            }

        }
    }
}

/*
 * Test store that answers every call synchronously on the calling thread, always with success and
 * with no network or platform plugin. The constructor loads the same Products XML catalog as the
 * real stores. InitializeService then reports an empty inventory, wraps each requested ID in a
 * PurchaseInfo, records it for GetPurchaseInfo and reports the list. Purchase reports the single
 * requested item as bought, and RestorePurchases reports every catalog ID as owned. Product names
 * are not copied at creation but looked up in the catalog each time ProductName is read, through
 * the store reference each holder keeps.
 */
using System;
using System.Collections.Generic;
using DaltaRa.XML;
using DaltaRa.Network;
using UnityEngine;

namespace DaltaRa.Purchases
{
    /// <summary>
    /// ITransactionLayer implementation suitable for testing and debugging in-development games. This TransactionLayer works in the editor as well as all streaming platforms.
    /// </summary>
    public class FauxStoreManager: ITransactionLayer
    {
        //Previously described XML holder to get the raw data from the XML file (we reuse XML instead of ScriptableObjects so we
        //can share with the server via MetaConfig.Json in the future :)
        private Dictionary<string, XMLNode> localProductLibrary;

        //Purchase data is stored here
        private Dictionary<string, IPurchaseInfo> purchaseLibrary;

        /// <summary>
        /// Constructor. Loads all the initial information from the local XML file.
        /// </summary>
        public FauxStoreManager()
        {
            // LoadProducts is virtual and runs before purchaseLibrary is created, so an override
            // must not touch purchaseLibrary; the next line then starts it empty.
            LoadProducts();
            purchaseLibrary = new Dictionary<string, IPurchaseInfo>();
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
        /// Get the list of ProductIDs from the serialized data
        /// </summary>
        public string[] ProductIDs
        {
            // Null until LoadProducts finds a catalog; holds the catalog IDs, not the IDs later
            // passed to InitializeService.
            get;
            protected set;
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
            // Only IDs passed to the latest InitializeService are found; catalog IDs that were
            // never initialized, and unknown IDs, give null.
            if (purchaseLibrary.TryGetValue(productID, out info) == false)
            {
                info = null;
            }
            return info;
        }

        //////
        ////////Implementation of interface
        //////

        /// <summary>
        /// Restore all purchases synchronously. Use this if your users can restore their purchases and
        /// that information should be available on this device. Valid for all store associated purchases
        /// </summary>
        public void RestorePurchases()
        {
            InventoryEventArgs args;

            List<IProductInfo> purchases = new List<IProductInfo>();

            // Without a catalog ProductIDs is null and this foreach throws NullReferenceException.
            // Otherwise every catalog product is reported as owned, whether or not it was ever
            // purchased.
            foreach (string ID in this.ProductIDs)
            { 
                purchases.Add(new ProductInfo(this, ID));
            }

            args = new InventoryEventArgs(RequestState.Success, purchases);

            // Raising an event with no subscribers would throw NullReferenceException, hence the
            // check.
            if (this.InventoryLoaded != null)
            {
                this.InventoryLoaded.Invoke(this, args);
            }

        }

        /// <summary>
        /// Simple method to make one purchase of a single item. 
        /// </summary>
        /// <param name="productID"> the product ID (must match the info in the Products.XML document</param>
        public void Purchase(string productID)
        {
            // The ID is not checked against the catalog here. An unknown ID is noticed only when a
            // handler reads ProductName, which throws KeyNotFoundException. With no handler
            // nothing happens at all.
            if (this.PurchaseComplete != null)
            {
                // Purchase("pack2") delivers a one-element inventory whose ProductID is "pack2".
                InventoryEventArgs args = new InventoryEventArgs(RequestState.Success, new IProductInfo[] {new ProductInfo(this, productID)});

                this.PurchaseComplete.Invoke(this, args);
            }
        }

        /// <summary>
        /// set up the transaction layer with all payment and product infrastructures
        /// </summary>
        /// <param name="productIDs">the raw IDs string to be sent to your store</param>
        public void InitializeService(string[] productIDs)
        {
            //Return an empty inventory loaded every time we load a store.
            this.purchaseLibrary = new Dictionary<string,IPurchaseInfo>();

            // The dictionary was just replaced, so entries from any earlier call are gone.
            // Handlers of this event run before any product is recorded, so GetPurchaseInfo
            // returns null for every ID while they run.
            if (this.InventoryLoaded != null)
            {
                List<IProductInfo> inventory = new List<IProductInfo>();
                InventoryEventArgs invEvent = new InventoryEventArgs(RequestState.Success, inventory);
                this.InventoryLoaded.Invoke(this, invEvent);
            }

            //Return a complete products loaded immediately after store is initialized, we assert the store is valid here because we assume there's no issue;
            //return a populated list to close out this initialization
            List<IPurchaseInfo> completePurchaseList = new List<IPurchaseInfo>();

            // A null productIDs array throws NullReferenceException here. A repeated ID such as
            // ["a","a"] throws ArgumentException at the second Add, after the first is already
            // recorded, and StoreListLoaded is then never raised.
            foreach(string item in productIDs)
            {
                IPurchaseInfo purchaseInfo = new PurchaseInfo(this, item);
                completePurchaseList.Add(purchaseInfo);
                // IDs are not checked against the catalog, so ProductName later throws
                // KeyNotFoundException for any ID missing from Products.
                this.purchaseLibrary.Add(item, purchaseInfo);
            }
            // StoreListLoaded fires last, after every requested ID is in purchaseLibrary, so its
            // handlers can use GetPurchaseInfo.
            if (this.StoreListLoaded != null)
            {
                StoreListEventArgs newStoreEvent = new StoreListEventArgs(RequestState.Success, completePurchaseList);
                this.StoreListLoaded.Invoke(this, newStoreEvent);
            }
        }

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

            // With no Products text asset the catalog stays empty and ProductIDs stays null.
            if (productLibrary != null)
            {
                //Do the raw XML parsing stuff
                root = parser.Parse(content);

                //Get all the nodes for all the products
                XMLNodeList products = root.GetNodeList("Products>0>Product");

                // If "Products>0>Product" resolves to nothing, products is null and reading Count
                // throws NullReferenceException.
                for (int i = 0; i < products.Count; i++)
                {
                    //Get each raw product
                    productNode = (XMLNode)products[i];

                    //Access its unique identifiers, the store ID and Product Name...
                    name = productNode.GetValue("@NAME");
                    // A repeated or missing ID makes the Add below throw, since Dictionary keys
                    // must be unique and non-null.
                    productIDs = productNode.GetValue("@ID");

                    //... and load that data into the Dictionary
                    this.localProductLibrary.Add(productIDs, productNode);
                }
                // Each node adds one key, so the key count equals products.Count and the array is
                // filled exactly; the order follows dictionary enumeration.
                this.ProductIDs = new string[products.Count];
                this.localProductLibrary.Keys.CopyTo(this.ProductIDs, 0);

                //clean up
                parser = null;
                root = null;
            }

        }



        //Holder class
        private class PurchaseInfo: IProductInfo, IPurchaseInfo
        {
            /// <summary>
            /// Returned by InitializeService and GetPurchaseInfo; it keeps the store reference so
            /// the name is resolved lazily from the catalog.
            /// </summary>
            public PurchaseInfo(FauxStoreManager store, string id)
            {
                this.ProductID = id;
                this.Store = store;
            }

            /// <summary>
            /// Product ID
            /// </summary>
            public string ProductID
            {
                get;
                private set;
            }

            public FauxStoreManager Store
            {
                get;
                private set;
            }


            /// <summary>
            /// "Price" simply returns $1 on the faux store
            /// </summary>
            public string price
            {
                get
                {
                    // Every product reports the same fixed price string.
                    return "$1.00";
                }
            }
            
            /// <summary>
            /// Human readable Product Name
            /// </summary>
            public string ProductName
            {
                get
                {
                    // Nested classes may read the store's private catalog. An ID absent from it
                    // throws KeyNotFoundException, and a node with no NAME gives null.
                    return this.Store.localProductLibrary[ProductID].GetValue("@NAME");
                }
            }

        }

        //Holder class
        private class ProductInfo: IProductInfo
        {
            /// <summary>
            /// ProductInfo is the lighter holder sent in inventory and purchase events; it carries
            /// no price and resolves its name the same way as PurchaseInfo.
            /// </summary>
            public ProductInfo(FauxStoreManager store, string id)
            {
                this.ProductID = id;
                this.Store = store;
            }

            /// <summary>
            /// Product ID
            /// </summary>
            public string ProductID
            {
                get;
                private set;
            }

            public FauxStoreManager Store
            {
                get;
                private set;
            }

            /// <summary>
            /// Human readable Product Name
            /// </summary>
            public string ProductName
            {
                get
                {
                    return this.Store.localProductLibrary[ProductID].GetValue("@NAME");
                }
            }

        }
    }
}

/*
 * Holds a store item's price and store IDs, taken from values or from an XML node, and classifies
 * the item into a PurchaseOptions value by matching substrings of StoreID.
 */
using DaltaRa.XML;

namespace Monetization
{
	public class ItemPurchaseInfo
	{
		public ItemPurchaseInfo(string localPrice, string generalID, string amazonID)
		{
			Price = localPrice;
			StoreID = generalID;
			AmazonStoreID = amazonID;
		}

		public ItemPurchaseInfo(XMLNode purchaseNode)
		{
			// Price is taken from the USD attribute of the node.
			Price = purchaseNode.GetValue("@USD");
			StoreID = purchaseNode.GetValue("@StoreID");
			AmazonStoreID = purchaseNode.GetValue("@AmazonStoreID");
		}

		public string Price { get; private set; }
		public string StoreID { get; private set; }
		public string AmazonStoreID { get; private set; }

		private PurchaseOptions ConvertPurchaseData()
		{
			PurchaseOptions option;

			// Checks run in this order and the first case-sensitive substring found wins, so an ID
			// containing none of these fragments maps to None.
			if (StoreID.Contains("levelpackbundle"))
			{
				option = PurchaseOptions.LevelPackBundle;
			}
			else if (StoreID.Contains("levelpackclassic"))
			{
				option = PurchaseOptions.ClassicPack;
			} 
			else if (StoreID.Contains("levelpack1"))
			{
				option = PurchaseOptions.NaturePack;
			}
			else if (StoreID.Contains("levelpack2"))
			{
				option = PurchaseOptions.SerenityPack;
			}
			else if (StoreID.Contains("levelpack3"))
			{
				option = PurchaseOptions.ReflectionsPack;
			}
			else if (StoreID.Contains("levelpack4"))
			{
				option = PurchaseOptions.SeasonsPack;
			}
			else if (StoreID.Contains("levelskippack10"))
			{
				option = PurchaseOptions.SkipsSmall;
			}
			else if (StoreID.Contains("levelskippack60"))
			{
				option = PurchaseOptions.SkipsLarge;
			}
			else
			{
				option = PurchaseOptions.None;
			}

			return option;
		}

		public PurchaseOptions PurchaseType {
			get {
				// Recomputed from StoreID on every read rather than stored.
				return ConvertPurchaseData(); 
			}
		}
	}
}

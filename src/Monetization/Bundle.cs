/*
 * Builds a purchasable bundle from an XML node, reading its ID, original cost, active flag, the
 * level packs it lists and its purchase info, and exposes pack and level totals.
 */
using System.Collections.Generic;
using DaltaRa.XML;

namespace Monetization
{
	public class Bundle
	{
		public Bundle(XMLNode bundleData)
		{
			PacksInBundle = new List<LevelPackData>();
			BundleID = bundleData.GetValue("@IDENTIFIER_CODE");
			OriginalCost = bundleData.GetValue("@OriginalCost");
			bool active;
			// An absent or unparsable Active attribute leaves the bundle inactive.
			bool.TryParse(bundleData.GetValue("@Active"), out active);
			Active = active;

			XMLNodeList packNodes = bundleData["LEVEL_PACK"] as XMLNodeList;

			for (int i = 0; i < packNodes.Count; i++)
			{
				XMLNode pack = packNodes[i] as XMLNode;
				LevelPackIdentifier packIdentifier = LevelPackData.StringToPackId(pack.GetValue("@IDENTIFIER_CODE"));
				PacksInBundle.Add(LevelPackDataManager.GetLevelPackData(packIdentifier));
			}

			XMLNodeList infoNodeList = bundleData["PurchaseInfo"] as XMLNodeList;
			// Only the first PurchaseInfo node is read; PurchaseInfo stays null when that node is
			// null.
			XMLNode purchaseInfo = infoNodeList[0] as XMLNode;

			if (purchaseInfo != null)
			{
				PurchaseInfo = new ItemPurchaseInfo(purchaseInfo);
			}
		}

		public string BundleID { get; private set; }
		public string OriginalCost { get; private set; }
		public bool Active { get; private set; }
		public ItemPurchaseInfo PurchaseInfo { get; private set; }
		public List<LevelPackData> PacksInBundle { get; private set; }

		public int PackCount {
			get {
				return PacksInBundle.Count;
			}
		}

		public int LevelCount {
			get {
				int count = 0;

				foreach (LevelPackData pack in PacksInBundle)
				{
					// Levels are chapters times levels per chapter, so packs of 3×12 and 2×10 give
					// 56.
					count += (pack.ChapterCount * pack.LevelsPerChapter);
				}

				return count;
			}
		}
	}
}

/*
 * Holds one pack's price data within a promotion, read from a LEVEL_PACK XML node. As soon as it
 * is built, it links itself into that pack's data as the pack's current deal.
 */
using UnityEngine;
using DaltaRa.XML;

namespace Promotions
{
    public class PackDealInfo
    {
        public PackDealInfo(XMLNode dataSet, Promotion tiedPromo)
        {
            PackID = LevelPackData.StringToPackId(dataSet.GetValue("@IDENTIFIER_CODE"));
            Promo = tiedPromo;
            Price = dataSet.GetValue("@Price");
            OldPrice = dataSet.GetValue("@OldPrice");

            // Null becomes an empty string, so text replacement with OldPrice always gets a
            // string.
            if (string.IsNullOrEmpty(OldPrice))
            {
                OldPrice = string.Empty;
            }

            LevelPackData packInfo = LevelPackDataManager.GetLevelPackData(PackID);
            if (packInfo != null)
            {
                // This is set whether or not the owning promotion is active; when several deals
                // name the same pack, the last one constructed wins.
                packInfo.CurrentDeal = this;
            }
        }

        public LevelPackIdentifier PackID
        {
            get;
            private set;
        }

        public Promotion Promo
        {
            get;
            private set;
        }

        public string Price
        {
            get;
            private set;
        }

        public string OldPrice
        {
            get;
            private set;
        }

        /// <summary>
        /// If the pack for this deal is free, this is true
        /// </summary>
        public bool IsFreeDeal
        { 
            get
            {
                // A missing or empty Price attribute makes the deal free.
                return string.IsNullOrEmpty(Price);
            }
        }
    }
}

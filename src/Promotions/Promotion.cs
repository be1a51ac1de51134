/*
 * Parses one promotion from a settings XML node and decides at each read whether it is live.
 * PopulateData fills ids, flags, URLs, UTC start and end times, version range, markets and pack
 * deals, falling back to defaults field by field and to SetDefaultValues when an exception
 * escapes. Active combines the time window with DealIsAvailableForUser, which checks the version
 * range, the new-users rule and, outside the editor, the current store. The deal list drives
 * OfferingSale, IsPackAffected and the callers that read prices.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DaltaRa.XML;
using DaltaRa.Purchases;

namespace Promotions
{
    /// <summary>
    /// Holds the data of a single promotion as read from the game settings.
    /// </summary>
    public class Promotion
    {
        const string PROMO_RESOURCE_PATH = "Promotions";

        PromotionId promoId;
        List<PackDealInfo> affectedPacks;
        Color[] levelSelectColors;
        string interstitialResourceId;
        string identifierID;

        [Obsolete("This is kept for backwards compatibility 1.6.2 and below")]
        bool isDisabled;

        DateTime promoStart;
        DateTime promoEnd;
        IDictionary<PromotionUI, string> promotionUrls;

        public Promotion()
        {
            SetDefaultValues();
        }

        public Promotion(XMLNode data)
        {
            SetDefaultValues();
            PopulateData(data);
        }

        public event EventHandler PromotionUpdatedEvent;

        public bool NewUsersOnly
        {
            get;
            private set;
        }

        public Stores AvailableOn
        {
            get;
            private set;
        }

        public string MinVersion
        {
            get;
            private set;
        }

        public string MaxVersion
        {
            get;
            private set;
        }

        public string ResourceId
        {
            get
            {
                // Example: an interstitial id of "sale1" gives "Promotions/sale1"; the default
                // empty id gives "Promotions/".
                return PROMO_RESOURCE_PATH + "/" + interstitialResourceId;
            }
        }

        public PromotionId PromoId
        {
            get
            {
                return promoId;
            }
        }

        public string UniquePromotionCode
        {
            get
            {
                return identifierID;
            }
        }

        /// <summary>
        /// True if any of the pack deals in this promotion is not free.
        /// </summary>
        public bool OfferingSale
        {
            get
            {
                // An empty deal list gives false, so a promotion with no packs counts as not
                // offering a sale.
                List<PackDealInfo> deals = getAffectedPacks();
                bool offeringSale = deals.Exists((dealInfo) => {
                    return !dealInfo.IsFreeDeal;
                });
                return offeringSale;
            }
        }

        public bool Active
        {
            get
            {
                bool isActive;
                DateTime now = DateTime.UtcNow;
                // Both bounds are strict, so the promotion is inactive at exactly its start or end
                // instant. An unparsed instance keeps MinValue for both and is never active.
                isActive = now > promoStart && now < promoEnd;
                isActive = isActive && DealIsAvailableForUser();
                return isActive;
            }
        }

        public TimeSpan TimeLeft
        {
            get
            {
                // This becomes negative once the end time has passed.
                TimeSpan timeLeft = promoEnd - DateTime.UtcNow;
                return timeLeft;
            }
        }

        [Obsolete("This is kept for backwards compatibility 1.6.2 and below")]
        public bool Disabled
        {
            get
            {
                return isDisabled;
            }
        }

        public void PopulateData(XMLNode data)
        {
            string fieldValue = string.Empty;
            try
            {
                identifierID = data.GetValue("@IDENTIFIER_CODE");
                try
                {
                    // A null or unknown code throws inside this try, from ToUpper or Enum.Parse,
                    // and falls back to NONE without aborting the rest of the parse.
                    promoId = (PromotionId)Enum.Parse(typeof(PromotionId), identifierID.ToUpper());
                }
                catch
                {
                    promoId = PromotionId.NONE;
                }

                fieldValue = data.GetValue("@NewUsersOnly");
                DateTime parsedTime;
                bool newUsersOnly;
                // A missing or unparseable value restricts the promotion to new users.
                if (!bool.TryParse(fieldValue, out newUsersOnly))
                {
                    NewUsersOnly = true;
                }
                else
                {
                    NewUsersOnly = newUsersOnly;
                }

                fieldValue = data.GetValue("@DISABLED");
                // TryParse writes false into isDisabled on failure, so the assignment below is
                // what makes an unparsed flag read as disabled.
                if (!bool.TryParse(fieldValue, out isDisabled))
                {
                    isDisabled = true;
                }

                XMLNodeList nodeList = data.GetNodeList("URL");
                // URLs are rebuilt on each parse. Only the types "panel" and "dialog" are kept,
                // and a repeated type overwrites the earlier URL.
                promotionUrls = new SortedDictionary<PromotionUI, string>();
                if (nodeList != null)
                {
                    string urlType, url;
                    foreach (XMLNode urlNode in nodeList)
                    {
                        urlType = urlNode.GetValue("@type");
                        url = urlNode.GetValue("@url");
                        if (urlType.Equals("panel"))
                        {
                            promotionUrls[PromotionUI.Panel] = url;
                        }
                        else if (urlType.Equals("dialog"))
                        {
                            promotionUrls[PromotionUI.Dialog] = url;
                        }
                    }
                }

                fieldValue = data.GetValue("@START_TIME");
                // A time without an offset is taken as UTC, and any offset is converted to UTC,
                // matching the DateTime.UtcNow comparisons in Active and TimeLeft.
                if (!DateTime.TryParse(fieldValue, null, System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal, out parsedTime))
                {
                    // A missing start time makes the promotion start at the moment of parsing.
                    promoStart = DateTime.UtcNow;
                }
                else
                {
                    promoStart = parsedTime;
                }

                fieldValue = data.GetValue("@END_TIME");
                if (!DateTime.TryParse(fieldValue, null, System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal, out parsedTime))
                {
                    // A missing end time is set to the moment of parsing, so such a promotion is
                    // already over by the time Active is read.
                    promoEnd = DateTime.UtcNow;
                }
                else
                {
                    promoEnd = parsedTime;
                }

                fieldValue = data.GetValue("@MinVersion");
                if (string.IsNullOrEmpty(fieldValue))
                {
                    // The default bounds, 0.0.0 to 99.99.99, keep a missing limit from restricting
                    // versions.
                    fieldValue = "0.0.0";
                }
                MinVersion = fieldValue;

                fieldValue = data.GetValue("@MaxVersion");
                if (string.IsNullOrEmpty(fieldValue))
                {
                    fieldValue = "99.99.99";
                }
                MaxVersion = fieldValue;

                fieldValue = data.GetValue("@Markets");
                AvailableOn = StoresExtensions.ConvertToStoresEnum(fieldValue);

                interstitialResourceId = data.GetValue("@INTERSTITIAL_RESOURCE_ID");

                // The deals are read once the dates, versions and markets are known, since a pack
                // takes a deal only from a promotion that is live.
                nodeList = data.GetNodeList("LEVEL_PACK");
                if (nodeList != null)
                {
                    PackDealInfo dealInfo;
                    foreach (XMLNode packNode in nodeList)
                    {
                        // Each PackDealInfo also registers itself on its pack's data, so building
                        // a deal has an effect beyond this list. Deals are appended to the
                        // existing list, which only SetDefaultValues clears.
                        dealInfo = new PackDealInfo(packNode, this);
                        affectedPacks.Add(dealInfo);
                    }
                }

                if (PromotionUpdatedEvent != null)
                {
                    // Listeners get null event args and are notified only when parsing completed
                    // without an exception.
                    PromotionUpdatedEvent(this, null);
                }
            }
            catch (Exception ex)
            {
                // Resetting sets start and end to DateTime.MinValue and empties the deals, so a
                // failed parse leaves an inactive promotion. NewUsersOnly, versions, markets and
                // the identifier code keep whatever was read before the failure.
                SetDefaultValues();
                DebugUtils.LogError("Failed to parse promo node: " + ex.Message);
            }
        }

        public string GetURL(PromotionUI promoUI)
        {
            string url;
            // A promotion with no URL of the requested type returns an empty string rather than
            // null.
            if (!promotionUrls.TryGetValue(promoUI, out url))
            {
                url = string.Empty;
            }
            return url;
        }

        public bool IsPackAffected(LevelPackIdentifier packId)
        {
            bool isAffected = false;
            if (affectedPacks != null)
            {
                isAffected = affectedPacks.Exists((deal) => {
                    return deal.PackID == packId;
                });
            }
            return isAffected;
        }

        public static PromotionId ParsePromoId(string fieldToConvert)
        {
            PromotionId parsedId = PromotionId.NONE;
            try
            {
                // Same parse as in PopulateData: a null string throws from ToUpper and an unknown
                // name throws from Enum.Parse, and both give NONE.
                parsedId = (PromotionId)Enum.Parse(typeof(PromotionId), fieldToConvert.ToUpper());
            }
            catch (Exception)
            {
                parsedId = PromotionId.NONE;
            }
            return parsedId;
        }

        private void SetDefaultValues()
        {
            affectedPacks = new List<PackDealInfo>();
            interstitialResourceId = string.Empty;
            promoId = PromotionId.NONE;
            isDisabled = true;
            promoStart = DateTime.MinValue;
            promoEnd = DateTime.MinValue;
            levelSelectColors = new Color[5];
            promotionUrls = new SortedDictionary<PromotionUI, string>();
        }

        public List<PackDealInfo> getAffectedPacks()
        {
            // Returns the internal list itself, so callers that change it change this promotion's
            // deals.
            return affectedPacks;
        }

        private bool DealIsAvailableForUser()
        {
            bool isAvailable = VersionIsAllowed();
            if (isAvailable)
            {
                if (NewUsersOnly)
                {
                    DateTime firstPlaySession = CZPlayerData.FirstPlaySession;
                    DateTime promoStartUtc = TimeZone.CurrentTimeZone.ToUniversalTime(promoStart);
                    // A user qualifies only if their first play session is at or after the
                    // promotion start, so players who began before it are excluded.
                    isAvailable = firstPlaySession >= promoStartUtc;
                }
                else
                {
                    isAvailable = true;
                }
            }

            if (!Application.isEditor)
            {
                // In the editor the store check is skipped, so promotions limited to other markets
                // still show there.
                isAvailable = isAvailable && StoresExtensions.HasStore(AvailableOn, LevelStore.CurrentStore);
            }
            return isAvailable;
        }

        private bool VersionIsAllowed()
        {
            TrackedBundleVersionInfo currentVersion = ColorZenGameEngine.CurrentVersion;
            // Uses the comparison operators between the version strings and the current version
            // value; both bounds are inclusive.
            return MinVersion <= currentVersion && currentVersion <= MaxVersion;
        }
    }
}

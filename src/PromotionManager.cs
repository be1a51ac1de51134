/*
 * Owns the list of promotions read from the game settings XML and answers queries about them.
 * HandleGameSettingsUpdated appends one Promotion per PROMO node. The query methods filter that
 * list on each promotion's Active state, which is recomputed from the clock on every read, so
 * results can change between calls while the list itself stays the same. PickBestActivePromo
 * builds on GetActivePromotions to prefer a sale over a free offer.
 */
using UnityEngine;
using System.Collections.Generic;
using DaltaRa.XML;
using Promotions;

public class PromotionManager {

    List<Promotion> promoCollection;

    public PromotionManager()
    {
        promoCollection = new List<Promotion>();
    }

    public Promotion GetPromotion(PromotionId promoId)
    {
        // Find returns the first promotion with a matching id, or null when none matches; inactive
        // promotions are returned too.
        Promotion foundPromo = promoCollection.Find((promo)=>{
            return (promo.PromoId == promoId);
        });
        return foundPromo;
    }

    public bool isPromotionRunning(PromotionId promoId)
    {
        bool isRunning = promoCollection.Exists((promo)=>{
           return (promo.PromoId == promoId && promo.Active);
        });
        return isRunning;
    }

    /// <summary>
    /// Checks if this pack ID is a current active promotion or not.
    /// </summary>
    /// <param name="packId"></param>
    /// <returns></returns>
    public bool HasActivePromotion(LevelPackIdentifier packId)
    {
        bool hasActivePromo = false;

        foreach(Promotion promo in promoCollection)
        {
            // The OR accumulates over all promotions without stopping early, so the result is true
            // if any active promotion lists the pack.
            hasActivePromo |= promo.Active && promo.IsPackAffected(packId);
        }

        return hasActivePromo;
    }

    /// <summary>
    /// Gets all currently active promotions
    /// </summary>
    /// <returns></returns>
    public List<Promotion> GetActivePromotions()
    {
        // A new list is built on each call, so callers can keep or change it without touching the
        // collection.
        List<Promotion> activePromos = new List<Promotion>();

        foreach(Promotion promo in promoCollection)
        {
            if (promo.Active)
            {
                activePromos.Add(promo);
            }
        }

        return activePromos;
    }

    /// <summary>
    /// Gets the best deal that's currently active. This returns the promo offering
    /// a sale if one exists, otherwise it will return the first active promotion.
    /// </summary>
    /// <returns></returns>
    public Promotion PickBestActivePromo()
    {
        List<Promotion> activePromos = GetActivePromotions();
        Promotion bestPromo = null;

        foreach(Promotion promo in activePromos)
        {
            // Active is read again for each candidate because it depends on the current time,
            // which can pass a promotion's end between the two reads.
            if (promo.Active)
            {
                if (bestPromo != null)
                {
                    // Example: active promotions [free A, sale B, sale C] pick A first, then B
                    // replaces it as a sale, and C is ignored because B already offers a sale.
                    // With no sale at all, the first active promotion is kept; an empty list
                    // yields null.
                    if (promo.OfferingSale && bestPromo.OfferingSale == false)
                    {
                        bestPromo = promo;
                    }
                }
                else
                {
                    bestPromo = promo;
                }
            }
        }
        return bestPromo;
    }

    [System.Obsolete("This is kept for backwards compatibility 1.6.2 and below")]
    public List<Promotion> GetActiveSamsungPromotions(LevelPackIdentifier packId)
    {
        List<Promotion> activePromos = new List<Promotion>();

        foreach(Promotion promo in promoCollection)
        {
            // Unlike the overload below, this also requires the obsolete Disabled flag to be set.
            if (promo.Active && promo.IsPackAffected(packId) && promo.Disabled)
            {
                activePromos.Add(promo);
            }
        }

        return activePromos;
    }

    public List<Promotion> GetActivePromotions(LevelPackIdentifier packId)
    {
        List<Promotion> activePromos = new List<Promotion>();

        foreach(Promotion promo in promoCollection)
        {
            if (promo.Active && promo.IsPackAffected(packId))
            {
                activePromos.Add(promo);
            }
        }

        return activePromos;
    }
                

    public void HandleGameSettingsUpdated(XMLNode gameSettingsXml)
    {
        XMLNodeList promoXMLnodeList = gameSettingsXml.GetNodeList("PROMOTIONS>0>PROMO");
        // A null node list leaves the collection unchanged.
        if (promoXMLnodeList != null)
        {
            foreach (XMLNode node in promoXMLnodeList)
            {
                Promotion promo = new Promotion();
                // The promotion is added before parsing, so a node that fails to parse still stays
                // in the list with default values, whose MinValue start and end keep it inactive.
                // Each call appends, so earlier promotions remain and GetPromotion returns the
                // earliest one with a given id.
                promoCollection.Add(promo);
                promo.PopulateData(node);
            }
        }
    }
}

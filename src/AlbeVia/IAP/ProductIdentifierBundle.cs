/*
 * Serializable record that maps one internal product id to optional per-store product ids and a
 * Unity Purchasing product type. Each store getter returns its own id when one is set.
 */
using System;
using UnityEngine;

namespace AlbeVia.IAP {
  [Serializable]
  public class ProductIdentifierBundle {
    public string InternalId;
    public string IosPlatformProductId;
    public string GooglePlatformProductId;
    public string AmazonPlatformProductId;
    public UnityEngine.Purchasing.ProductType productType;

    /// <summary>
    /// A null or empty platform id falls back to InternalId, so a product sold under one id in
    /// every store needs only InternalId set. IosId and AmazonId follow the same rule.
    /// </summary>
    public string GoogleId { get {
        if (string.IsNullOrEmpty(GooglePlatformProductId)) {
          return InternalId;
        }
        return GooglePlatformProductId;
      }
    }

    public string IosId { get {
        if (string.IsNullOrEmpty(IosPlatformProductId)) {
          return InternalId;
        }
        return IosPlatformProductId;
      }
    }

    public string AmazonId { get {
        if (string.IsNullOrEmpty(AmazonPlatformProductId)) {
          return InternalId;
        }
        return AmazonPlatformProductId;
      }
    }
  }
}

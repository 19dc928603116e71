// The test side of the Google billing stand-in (not part of Prime31's plug-in): what the store
// knows and what the player owns. Only calls made here let a purchase complete; no file, setting
// or date does.
using System;
using System.Collections.Generic;

namespace Prime31
{
    public static class GoogleIABStandIn
    {
        internal static readonly List<GooglePurchase> s_Owned = new List<GooglePurchase>();
        internal static readonly List<string> s_Completions = new List<string>();
        internal static readonly Dictionary<string, string> s_Prices = new Dictionary<string, string>();
        private static int s_Orders;

        /// <summary>Whether the device offers billing (GoogleIAB.init answers); true by default.</summary>
        public static bool BillingSupported = true;

        /// <summary>Lets the next purchase of the SKU complete as paid, once.</summary>
        public static void CompleteNextPurchase(string sku)
        {
            s_Completions.Add(sku);
        }

        /// <summary>Puts an earlier purchase into the player's inventory (found by a restore).</summary>
        public static GooglePurchase AddOwned(string sku, DateTime purchaseTimeUtc)
        {
            var purchase = new GooglePurchase
            {
                productId = sku,
                orderId = string.Format("GPA.0000-0000-{0:D4}", ++s_Orders),
                purchaseToken = Guid.NewGuid().ToString("N"),
                purchaseTime = (long)(purchaseTimeUtc - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds,
                purchaseState = GooglePurchase.GooglePurchaseState.Purchased
            };
            s_Owned.Add(purchase);
            return purchase;
        }

        /// <summary>The price the store shows for the SKU; without one the price is empty.</summary>
        public static void SetPrice(string sku, string price)
        {
            s_Prices[sku] = price;
        }

        /// <summary>The purchases the player owns and has not consumed.</summary>
        public static IList<GooglePurchase> Owned
        {
            get { return s_Owned.AsReadOnly(); }
        }

        internal static GooglePurchase FindOwned(string sku)
        {
            return s_Owned.Find(p => p.productId == sku);
        }

        /// <summary>Forgets owned items, allowed purchases and prices (between tests).</summary>
        public static void Reset()
        {
            s_Owned.Clear();
            s_Completions.Clear();
            s_Prices.Clear();
            BillingSupported = true;
        }
    }
}

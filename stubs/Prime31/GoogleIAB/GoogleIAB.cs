// Stands in for Prime31's Google In-App Billing plug-in (the calls and the answer events).
// There is no store here and nobody pays: a purchase ends cancelled unless a test's own call to
// GoogleIABStandIn.CompleteNextPurchase allowed it; the inventory holds only what such a
// purchase or GoogleIABStandIn.AddOwned put there. Answers come at once, inside the call.
using System;
using System.Collections.Generic;

namespace Prime31
{
    public static class GoogleIAB
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string> purchaseFailedEvent;
        public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        private static bool s_Initialized;

        /// <summary>Binds the billing service; answers billingSupported or billingNotSupported.</summary>
        public static void init()
        {
            s_Initialized = GoogleIABStandIn.BillingSupported;
            if (s_Initialized)
            {
                if (billingSupportedEvent != null) billingSupportedEvent();
            }
            else if (billingNotSupportedEvent != null)
            {
                billingNotSupportedEvent("Billing service unavailable on device");
            }
        }

        /// <summary>
        /// Answers the purchases the player owns and the store data of the asked SKUs (every SKU
        /// the game asks for is taken as a product of the store).
        /// </summary>
        public static void queryInventory(string[] skus)
        {
            if (!s_Initialized)
            {
                if (queryInventoryFailedEvent != null) queryInventoryFailedEvent("Billing service is not initialized");
                return;
            }

            var purchases = new List<GooglePurchase>(GoogleIABStandIn.s_Owned);
            var items = new List<GoogleSkuInfo>();
            foreach (var sku in skus ?? new string[0])
            {
                string price;
                GoogleIABStandIn.s_Prices.TryGetValue(sku, out price);
                items.Add(new GoogleSkuInfo { productId = sku, price = price ?? string.Empty });
            }
            if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, items);
        }

        public static void purchaseProduct(string sku)
        {
            string error = null;
            if (!s_Initialized) error = "Billing service is not initialized";
            else if (GoogleIABStandIn.FindOwned(sku) != null) error = "Item Already Owned";
            else if (!GoogleIABStandIn.s_Completions.Remove(sku)) error = "User canceled";

            if (error != null)
            {
                if (purchaseFailedEvent != null) purchaseFailedEvent(error);
                return;
            }

            var purchase = GoogleIABStandIn.AddOwned(sku, DateTime.UtcNow);
            if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
        }

        /// <summary>Uses up an owned purchase, so the product can be bought again.</summary>
        public static void consumeProduct(string sku)
        {
            var purchase = GoogleIABStandIn.FindOwned(sku);
            if (purchase == null)
            {
                if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent("Item not owned: " + sku);
                return;
            }

            GoogleIABStandIn.s_Owned.Remove(purchase);
            if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
        }
    }
}

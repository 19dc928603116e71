/*
 * Adds this game's purchase handling to the shared IAP manager. Google store callbacks and the
 * base class's OnPurchased hook both lead to item grants, ad disabling, tracking and events. Store
 * purchases and restores have their Unix-millisecond timestamps converted and are then sent to
 * TrackingManager. OnPurchased goes through PerformPurchase, which grants the item, consumes
 * consumables and raises PurchaseSucceededEvent. Purchases start in PurchaseItem, optionally
 * behind a parental gate, and need a store connection first. A SKU is acted on only when it is in
 * both the base class's itemDataTable and IAPItemDatabase.
 */
using System.Collections.Generic;
using elbeRo.Audio;
using elbeRo.EventSystems;
using elbeRo.Platform.IAP;
using elbeRo.Singleton;
using CYVATRA.Ads;
using CYVATRA.UI.Dialogues;
using CYVATRA.Events.IAP;
using CYVATRA.Platform.Tracking;
using UnityEngine;
using System;
using System.Xml;
using SpilGames.Unity;
using Prime31;

namespace CYVATRA.Platform.IAP
{
    public class IAPManager : AbstractIAPManager<IAPManager>
    {
        public static bool IsRestoring;

        /// <summary>
        /// Reads and writes merge the local and cloud values with OR. A true on either side reads
        /// as true, and the write resolver keeps true whenever the cloud value is true.
        /// </summary>
        public static bool HasCoinDoubler
        {
            get { return CloudSave.GetBool("CoinDoubler", (local, cloud) => local || cloud); }

            set { CloudSave.SetBool("CoinDoubler", value, (target, cloud) => target || cloud); }
        }

        /// <summary>
        /// Runs after the base inventory handling. Every entry in Purchased state whose SKU is
        /// known to both itemDataTable and IAPItemDatabase is granted again as a restored purchase.
        /// </summary>
        protected override void HandleGoogleQueryInventorySuccessful(List<GooglePurchase> inventory, List<GoogleSkuInfo> items)
        {
            base.HandleGoogleQueryInventorySuccessful(inventory, items);

            for (int i = 0, count = inventory.Count; i < count; i++)
            {
                var inventoryItemInfo = inventory[i];

                if (inventoryItemInfo.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
                {
                    var iapItem = IAPItemDatabase.GetIAPItemBySku(inventoryItemInfo.productId);

                    if (itemDataTable.ContainsKey(inventoryItemInfo.productId) && iapItem != null)
                    {
                        iapItem.OnPurchased(true);
                    }
                }
            }
        }

        /// <summary>
        /// A null purchase skips even the base handler, and an unknown SKU skips everything after
        /// the base call. A purchase stamped at or after AdsManager.DisableAdsPatchDate turns off
        /// all ads and is then tracked as a non-restored purchase.
        /// </summary>
        protected override void HandleGooglePurchaseSuccessful(GooglePurchase purchase)
        {
            if (purchase != null)
            {
                base.HandleGooglePurchaseSuccessful(purchase);

                var iapItem = IAPItemDatabase.GetIAPItemBySku(purchase.productId);

                if(iapItem)
                {
                    // purchaseTime is milliseconds since the Unix epoch at 10,000 ticks each. For
                    // example, 1,500 ms adds 15,000,000 ticks, which is 1.5 seconds past the
                    // epoch.
                    DateTime purchaseTime = new DateTime(new DateTime(1970, 1, 1).Ticks + purchase.purchaseTime * TimeSpan.TicksPerMillisecond);

                    if(purchaseTime.CompareTo(AdsManager.DisableAdsPatchDate) >= 0)
                    {
                        AdsManager.AllAdsDisabled = true;
                    }

                    // Falls back to a fresh GUID when the store gives no order id, so tracking
                    // never gets an empty transaction id.
                    string actualTransactionId = string.IsNullOrEmpty(purchase.orderId) ? Guid.NewGuid().ToString() : purchase.orderId;

                    Debug.Log(string.Format("new purchase {0}({1}): date ({2}), disable ads? {3}", iapItem.name, iapItem.Sku, purchaseTime.ToString("yyyy-MM-ddTHH\\:mm\\:ss.fffffffzzz"), AdsManager.AllAdsDisabled));

                    TrackingManager.Instance.TrackPurchaseEvent(iapItem, false, actualTransactionId , purchaseTime.ToString("yyyy-MM-ddTHH\\:mm\\:ss.fffffffzzz"), purchase.purchaseToken);
                }
            }
        }

        /// <summary>
        /// Same steps as HandleGooglePurchaseSuccessful but tracked as a restore, which
        /// TrackingManager reports with the purchase date instead of the token.
        /// </summary>
        protected override void HandleGooglePurchaseRestored(GooglePurchase purchase)
        {
            if (purchase != null)
            {
                base.HandleGooglePurchaseRestored(purchase);

                var iapItem = IAPItemDatabase.GetIAPItemBySku(purchase.productId);

                if (iapItem)
                {
                    DateTime purchaseTime = new DateTime(new DateTime(1970, 1, 1).Ticks + purchase.purchaseTime * TimeSpan.TicksPerMillisecond);

                    if (purchaseTime.CompareTo(AdsManager.DisableAdsPatchDate) >= 0)
                    {
                        AdsManager.AllAdsDisabled = true;
                    }

                    string actualTransactionId = string.IsNullOrEmpty(purchase.orderId) ? Guid.NewGuid().ToString() : purchase.orderId;

                    Debug.Log(string.Format("restored purchase {0}({1}): date ({2}), disable ads? {3}", iapItem.name, iapItem.Sku, purchaseTime.ToString("yyyy-MM-ddTHH\\:mm\\:ss.fffffffzzz"), AdsManager.AllAdsDisabled));

                    TrackingManager.Instance.TrackPurchaseEvent(iapItem, true, actualTransactionId, purchaseTime.ToString("yyyy-MM-ddTHH\\:mm\\:ss.fffffffzzz"), purchase.purchaseToken);
                }
            }
        }

		protected override String[] GetArrayOfItemSkus()
		{
			return IAPItemDatabase.GetArrayOfItemSkus();
		}

        /// <summary>
        /// Handles consuming coins..
        /// </summary>
        /// <param name="sku"></param>
        protected override void OnConsumeSuccessful(string sku)
        {
            // Every successful consume also disables ads, on top of the PerformPurchase path.
            base.OnConsumeSuccessful(sku);
            AdsManager.AllAdsDisabled = true;
        }

        protected override void OnPurchased(string sku, bool restored = false)
        {
            PerformPurchase(sku, restored);
        }

        protected override void OnPurchaseCanceled(string error)
        {
            base.OnPurchaseCanceled(error);

            DateTime utcNow = TimeZoneInfo.ConvertTimeToUtc(DateTime.Now);
            string timeString2014 = XmlConvert.ToString(utcNow, XmlDateTimeSerializationMode.Utc);

            // The failure is reported against lastClickedSKU because this callback carries only
            // the error text.
            Spil.Instance.TrackIAPFailedEvent(error, lastClickedSKU);

            IAPItemSettings iapItem = IAPItemDatabase.GetIAPItemBySku(lastClickedSKU);

            // The cancel event is raised only for a SKU known to both itemDataTable and
            // IAPItemDatabase.
            if (itemDataTable.ContainsKey(lastClickedSKU) && iapItem != null)
            {
                EventSystem.Instance.SendEvent<PurchaseCanceledEvent>(@event => @event.Item = iapItem);
            }
        }

        /// <summary>
        /// Begins the purchase, but shows a gate before it.
        /// </summary>
        public void PurchaseItemParentalGate(string sku, System.Action parentalGateClosed = null, bool saveParentalGate = true)
        {
            // An empty save id is passed when saveParentalGate is false; otherwise it is
            // "Purchase_" plus the SKU, e.g. "Purchase_coins" for SKU "coins". Inside the gate's
            // final callback, PurchaseItem runs before the optional parentalGateClosed.
            var parentalGateSaveId = saveParentalGate ? "Purchase_" + sku : string.Empty;
            MonoBehaviourSingleton<UIParentalGate>.Instance.ShowIOS(parentalGateSaveId, false, null, null, () =>
            {
                PurchaseItem(sku);

                if (parentalGateClosed != null) parentalGateClosed();
            });
        }

        /// <summary>
        /// Makes the purchase.
        /// </summary>
        /// <param name="sku"></param>
        public override void PurchaseItem(string sku)
        {
            // TryConnect runs on every attempt. Without a connection the base purchase never
            // starts, and an error dialogue with the IAP.NoConnection key is shown instead.
            TryConnect();
            if (IsConnected)
            {
                base.PurchaseItem(sku);
            } else {
                MonoBehaviourSingleton<CYVATRA.LevelEditor.UI.Dialogues.ErrorMessageDialogue>.Instance.Show("IAP.NoConnection", "OK", null, false, null, null);
            }
        }

        /// <summary>
        /// The item's OnPurchased runs first, and consumables then go to ConsumeItem. Only
        /// non-restored purchases disable ads, record the first payment and play the sound, while
        /// PurchaseSucceededEvent carries the restored flag either way. SKUs missing from either
        /// table are only logged.
        /// </summary>
        private void PerformPurchase(string sku, bool restored = false)
        {
            var iapItem = IAPItemDatabase.GetIAPItemBySku(sku);

            if (itemDataTable.ContainsKey(sku) && iapItem != null)
            {
                iapItem.OnPurchased(restored);

                if (iapItem.IsConsumable)
                {
                    ConsumeItem(sku);
                }

                if (!restored)
                {
                    AdsManager.AllAdsDisabled = true;
                    TrackingManager.Instance.TryTrackFirstTimePurchase(iapItem.Sku);
                    AudioManager.Play("score", (Transform)null);
                }

                EventSystem.Instance.SendEvent<PurchaseSucceededEvent>(@event =>
                {
                    @event.Item = iapItem;
                    @event.Restored = restored;
                });
            }
            else
            {
                Debug.LogError(sku + " is not a valid IAP item");
            }
        }

        protected override void ShowProgress(string title, string message)
        {
        }

        protected override void HideProgress()
        {
        }
    }
}

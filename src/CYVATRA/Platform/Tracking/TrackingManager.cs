/*
 * Reports IAP purchases and restores to the Spil SDK. It also keeps a cloud-saved flag recording
 * whether the player has paid before.
 */
using elbeRo.Platform;
using elbeRo.Platform.IAP;
using elbeRo.Singleton;
using CYVATRA.Platform.IAP;
using SpilGames.Unity;
using UnityEngine;
using Prime31;

namespace CYVATRA.Platform.Tracking
{
    public class TrackingManager : AbstractSingleton<TrackingManager>
    {
        /// <summary>
        /// Fresh purchases send the SKU, transaction id and purchase token, while restores send the
        /// SKU, transaction id and purchase date. The log masks a non-empty token as ***.
        /// </summary>
        public void TrackPurchaseEvent(IAPItemSettings iapItem, bool restored, string transactionId, string purchaseDate = "", string purchaseToken = "")
        {
            Debug.Log(string.Format("Track Purchase Event (item: {0}, restore? {1}, transaction id: {2}, purchase date: {3}, purchase token: {4}", iapItem.Sku, restored, transactionId, purchaseDate, string.IsNullOrEmpty(purchaseToken) ? string.Empty : "***"));

            if (!restored)
            {
                SpilGames.Unity.Spil.Instance.TrackIAPPurchasedEvent(iapItem.Sku, transactionId, purchaseToken, null, null);
            }
            else
            {
                SpilGames.Unity.Spil.Instance.TrackIAPRestoredEvent(iapItem.Sku, transactionId, purchaseDate);
            }
        }

        /// <summary>
        /// Writes HasPayedOnceAlready only when neither the local nor the cloud value is already
        /// true; both the read and the write merge with OR.
        /// </summary>
        public void TryTrackFirstTimePurchase(string sku)
        {
            var hasPayedOnceAlready = CloudSave.GetBool("HasPayedOnceAlready", (local, cloud) => local || cloud);
            if (!hasPayedOnceAlready)
            {
                CloudSave.SetBool("HasPayedOnceAlready", true, (target, cloud) => target || cloud);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;
using elbeRo.Singleton;
using Prime31;
using UnityEngine;

namespace elbeRo.Platform.IAP
{
    /// <summary>
    /// Base of the game's store manager over Google billing. It connects to the store, keeps the
    /// store's item data and the purchases the player owns, buys, consumes and restores, and hands
    /// each answer to the overridable handlers. T is the concrete subclass, so Instance refers to it.
    /// </summary>
    public abstract class AbstractIAPManager<T> : AbstractSingleton<T> where T : AbstractIAPManager<T>, new()
    {
        #region Events

        /// <summary>
        /// Raised when a purchase has ended: success, SKU, restored.
        /// </summary>
        public event Action<bool, string, bool> OnPurchaseFinished;

        public event Action OnPurchaseRestoreFinishedEvent;

        public event Action<string> OnPurchaseRestoreFailedEvent;

        #endregion

        #region Variables

        /// <summary>
        /// The store's data (price) of every product it knows, by SKU. Filled by each inventory query.
        /// </summary>
        protected readonly Dictionary<string, GoogleSkuInfo> itemDataTable = new Dictionary<string, GoogleSkuInfo>();

        /// <summary>
        /// The SKU of the purchase started last; a failure is put down to it.
        /// </summary>
        protected string lastClickedSKU;

        /// <summary>
        /// Owned and not consumed purchases, by SKU.
        /// </summary>
        private readonly Dictionary<string, GooglePurchase> ownedItems = new Dictionary<string, GooglePurchase>();

        private BillingSupport billingSupport;

        private bool isRestoring;

        #endregion

        #region Properties

        /// <summary>
        /// Whether TryConnect shows progress while it connects. On by default.
        /// </summary>
        public bool ShowConnectingDialogs { get; set; }

        /// <summary>
        /// True once billing is supported and the inventory has been read.
        /// </summary>
        public bool IsConnected
        {
            get { return billingSupport == BillingSupport.Yes; }
        }

        #endregion

        protected AbstractIAPManager()
        {
            ShowConnectingDialogs = true;

            GoogleIAB.billingSupportedEvent += HandleBillingSupported;
            GoogleIAB.billingNotSupportedEvent += HandleBillingNotSupported;
            GoogleIAB.queryInventorySucceededEvent += HandleQueryInventorySucceeded;
            GoogleIAB.queryInventoryFailedEvent += HandleQueryInventoryFailed;
            GoogleIAB.purchaseSucceededEvent += HandlePurchaseSucceeded;
            GoogleIAB.purchaseFailedEvent += HandlePurchaseFailed;
            GoogleIAB.consumePurchaseSucceededEvent += HandleConsumeSucceeded;
            GoogleIAB.consumePurchaseFailedEvent += HandleConsumeFailed;
        }

        #region Public methods

        /// <summary>
        /// Starts connecting unless connected or already connecting. A failed attempt may be
        /// retried by calling again.
        /// </summary>
        public void TryConnect()
        {
            if (billingSupport == BillingSupport.Yes || billingSupport == BillingSupport.Pending)
            {
                return;
            }

            billingSupport = BillingSupport.Pending;
            if (ShowConnectingDialogs)
            {
                ShowProgress("Store", "Connecting...");
            }
            GoogleIAB.init();
        }

        /// <summary>
        /// Whether the player owns the product (bought and not consumed).
        /// </summary>
        public bool HasPurchased(string sku)
        {
            return sku != null && ownedItems.ContainsKey(sku);
        }

        /// <summary>
        /// The store's price of the product; false, with an empty price, when the store gave none.
        /// </summary>
        public bool GetPrice(string sku, out string price)
        {
            GoogleSkuInfo info;
            price = sku != null && itemDataTable.TryGetValue(sku, out info) && info.price != null ? info.price : string.Empty;
            return price.Length > 0;
        }

        public virtual void PurchaseItem(string sku)
        {
            lastClickedSKU = sku;
            ShowProgress("Store", "Purchasing...");
            GoogleIAB.purchaseProduct(sku);
        }

        public void ConsumeItem(string sku)
        {
            GoogleIAB.consumeProduct(sku);
        }

        /// <summary>
        /// Reads the inventory again; each owned purchase goes to HandleGooglePurchaseRestored.
        /// Ends with OnPurchaseRestoreFinishedEvent or OnPurchaseRestoreFailedEvent.
        /// </summary>
        public void RestoreTransactions()
        {
            if (!IsConnected)
            {
                if (OnPurchaseRestoreFailedEvent != null) OnPurchaseRestoreFailedEvent("Not connected to the store");
                return;
            }

            isRestoring = true;
            GoogleIAB.queryInventory(GetArrayOfItemSkus());
        }

        #endregion

        #region Overridable handlers

        /// <summary>
        /// Keeps the store's item data and the owned purchases.
        /// </summary>
        protected virtual void HandleGoogleQueryInventorySuccessful(List<GooglePurchase> inventory, List<GoogleSkuInfo> items)
        {
            itemDataTable.Clear();
            for (int i = 0; i < items.Count; i++)
            {
                itemDataTable[items[i].productId] = items[i];
            }

            ownedItems.Clear();
            for (int i = 0; i < inventory.Count; i++)
            {
                if (inventory[i].purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
                {
                    ownedItems[inventory[i].productId] = inventory[i];
                    if (isRestoring)
                    {
                        HandleGooglePurchaseRestored(inventory[i]);
                    }
                }
            }
        }

        protected virtual void HandleGooglePurchaseSuccessful(GooglePurchase purchase)
        {
            ownedItems[purchase.productId] = purchase;
        }

        protected virtual void HandleGooglePurchaseRestored(GooglePurchase purchase)
        {
            Debug.Log("IAP: restored " + purchase.productId);
        }

        /// <summary>
        /// The SKUs of all products of the game, asked from the store.
        /// </summary>
        protected abstract string[] GetArrayOfItemSkus();

        protected virtual void OnConsumeSuccessful(string sku)
        {
            ownedItems.Remove(sku);
        }

        /// <summary>
        /// Grants the bought (or restored) product.
        /// </summary>
        protected abstract void OnPurchased(string sku, bool restored = false);

        protected virtual void OnPurchaseCanceled(string error)
        {
            Debug.Log("IAP: purchase of " + lastClickedSKU + " ended without payment: " + error);
        }

        protected virtual void ShowProgress(string title, string message)
        {
            Debug.Log("IAP: " + title + " - " + message);
        }

        protected virtual void HideProgress()
        {
        }

        #endregion

        #region Store answers

        private void HandleBillingSupported()
        {
            GoogleIAB.queryInventory(GetArrayOfItemSkus());
        }

        private void HandleBillingNotSupported(string error)
        {
            billingSupport = BillingSupport.No;
            HideProgress();
            Debug.LogWarning("IAP: billing not supported: " + error);
        }

        private void HandleQueryInventorySucceeded(List<GooglePurchase> inventory, List<GoogleSkuInfo> items)
        {
            bool restored = isRestoring;
            billingSupport = BillingSupport.Yes;
            HideProgress();
            HandleGoogleQueryInventorySuccessful(inventory, items);
            isRestoring = false;

            EventSystem.Instance.SendEvent<UpdateIAPItemsEvent>(e => { });

            if (restored && OnPurchaseRestoreFinishedEvent != null)
            {
                OnPurchaseRestoreFinishedEvent();
            }
        }

        private void HandleQueryInventoryFailed(string error)
        {
            HideProgress();
            Debug.LogWarning("IAP: inventory query failed: " + error);
            if (isRestoring)
            {
                isRestoring = false;
                if (OnPurchaseRestoreFailedEvent != null) OnPurchaseRestoreFailedEvent(error);
            }
            else
            {
                billingSupport = BillingSupport.No;
            }
        }

        private void HandlePurchaseSucceeded(GooglePurchase purchase)
        {
            HideProgress();
            HandleGooglePurchaseSuccessful(purchase);
            OnPurchased(purchase.productId, false);

            if (OnPurchaseFinished != null)
            {
                OnPurchaseFinished(true, purchase.productId, false);
            }
        }

        private void HandlePurchaseFailed(string error)
        {
            HideProgress();
            OnPurchaseCanceled(error);

            if (OnPurchaseFinished != null)
            {
                OnPurchaseFinished(false, lastClickedSKU, false);
            }
        }

        private void HandleConsumeSucceeded(GooglePurchase purchase)
        {
            OnConsumeSuccessful(purchase.productId);
        }

        private void HandleConsumeFailed(string error)
        {
            Debug.LogWarning("IAP: consume failed: " + error);
        }

        #endregion
    }
}

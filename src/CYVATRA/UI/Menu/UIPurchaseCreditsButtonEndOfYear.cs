/*
 * Same purchase behaviour as the plain coin button, written standalone, plus a previous-price line
 * built from a second SKU. UpdateData writes the current price and then the localized old-price
 * text. After that it shows either the doubler state or the coin count. It reruns on
 * CoinDoublerBoughtEvent while the button is enabled. Clicks purchase through the parental gate
 * with true as the last argument.
 */
using elbeRo.EventSystems;
using elbeRo.Extensions;
using elbeRo.Legacy.NGUIExtensions.UI;
using elbeRo.Localization;
using elbeRo.Singleton;
using CYVATRA.Attributes;
using CYVATRA.Events;
using CYVATRA.Platform.IAP;
using CYVATRA.Platform.IAP.Components;
using UnityEngine;

namespace CYVATRA.UI.Menu
{
    /// <summary>
    /// UI component of a coin purchase button that also shows the previous price.
    /// </summary>
    [AddComponentMenu("CYVATRA/UI/UIPurchaseCreditsButtonEndOfYear")]
    public sealed class UIPurchaseCreditsButtonEndOfYear : UIBase
    {
        #region Unity Inspector Variables

        [SerializeField]
        private bool coindoubler;
        [SerializeField]
        private UISprite cddoneSprite;
        [SerializeField]
        private UILabel creditsLabel;
        [SerializeField]
        private UILabel priceLabel;
        /// <summary>
        /// Shows the localized prefix plus the price of oldSku, or stays empty.
        /// </summary>
        [SerializeField]
        private UILabel oldPriceLabel;
        [SerializeField]
        [Sku]
        private string sku;
        /// <summary>
        /// Used only to look up a price for display; clicks purchase sku.
        /// </summary>
        [SerializeField]
        [Sku]
        private string oldSku;

        #endregion

        #region Member Properties
        /// <summary>
        /// Write-only override of the price text; the next UpdateData overwrites it.
        /// </summary>
        public string FormattedPrice
        {
            set
            {
                this.priceLabel.text = value;
            }
        }
        #endregion

        #region Unity Methods
        /// <inheritdoc />
        protected override void Awake()
        {
            base.Awake();
        }

        /// <inheritdoc />
        protected override void OnEnable()
        {
            base.OnEnable();

            var eventSystem = AbstractSingleton<EventSystem>.Instance;
            // The listener exists only while the button is enabled; OnDisable removes the same
            // delegate.
            eventSystem.AddListener<CoinDoublerBoughtEvent>(this.HandleCoinDoublerBoughtEvent);
        }

        /// <inheritdoc />
        protected override void OnDisable()
        {
            var eventSystem = AbstractSingleton<EventSystem>.Instance;
            eventSystem.RemoveListener<CoinDoublerBoughtEvent>(this.HandleCoinDoublerBoughtEvent);

            base.OnDisable();
        }
        #endregion

        private void OnClick()
        {
            var iap = AbstractSingleton<IAPManager>.Instance;
            // Buying the doubler is blocked once it is owned, while coin packs skip this check.
            if (!this.coindoubler || !IAPManager.HasCoinDoubler)
            {
                iap.PurchaseItemParentalGate(this.sku, null, true);
            }
        }

        private void HandleCoinDoublerBoughtEvent(CoinDoublerBoughtEvent ev)
        {
            UpdateData();
        }

        public void UpdateData()
        {
            var price = string.Empty;
            var iap = AbstractSingleton<IAPManager>.Instance;
            iap.GetPrice(this.sku, out price);

            this.priceLabel.text = price;

            // The prefix comes from a localization key; e.g. with an old price of 4.99 the label
            // reads the prefix, a space, then 4.99.
            var previousPriceTierAmount = Localizer.Get("previous_price_tier_amount_txt");
            var oldPrice = string.Empty;
            iap.GetPrice(this.oldSku, out oldPrice);

            // An empty old price gives an empty label rather than a prefix with nothing after it.
            this.oldPriceLabel.text = string.IsNullOrEmpty(oldPrice) ? string.Empty : (previousPriceTierAmount + " " + oldPrice);

            if (this.coindoubler)
            {
                var hasCoinDoubler = IAPManager.HasCoinDoubler;
                // When the doubler is owned, both price labels are hidden and the done sprite is
                // shown.
                NGUITools.SetActive(this.priceLabel.gameObject, !hasCoinDoubler);
                NGUITools.SetActive(this.oldPriceLabel.gameObject, !hasCoinDoubler);
                NGUITools.SetActive(this.cddoneSprite.gameObject, hasCoinDoubler);
            }
            else
            {
                // Coin packs force the credits label on and show the pack's coin count.
                NGUITools.SetActive(this.creditsLabel.gameObject, true);
                this.creditsLabel.text = GetCoinPackValue(this.sku).IntToStringCulture();
            }
        }

        /// <summary>
        /// Returns 0 when the SKU is not in the database or its item has no CoinPackComponent.
        /// </summary>
        private int GetCoinPackValue(string sku)
        {
            var item = IAPItemDatabase.GetIAPItemBySku(sku);
            if (item != null)
            {
                var coinPack = item.GetComponent<CoinPackComponent>();
                if (coinPack != null)
                {
                    return coinPack.CoinValue;
                }
            }

            return 0;
        }
    }
}

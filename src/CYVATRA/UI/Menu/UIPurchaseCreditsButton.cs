/*
 * Binds one store SKU to a button. UpdateData fills the price label and then either the coin-pack
 * value or the coin-doubler state. A click starts a purchase through the parental gate. While
 * enabled, the button listens for CoinDoublerBoughtEvent and refreshes, so a doubler button
 * switches to its done state once the doubler is bought. OnClick and UpdateData are virtual so
 * that the offer subclass can extend them.
 */
using elbeRo.EventSystems;
using elbeRo.Extensions;
using elbeRo.Legacy.NGUIExtensions.UI;
using elbeRo.Singleton;
using CYVATRA.Attributes;
using CYVATRA.Events;
using CYVATRA.Platform.IAP;
using CYVATRA.Platform.IAP.Components;
using UnityEngine;

namespace CYVATRA.UI.Menu
{
    /// <summary>
    /// UI component of a button that purchases a coin pack or the coin doubler.
    /// </summary>
    [AddComponentMenu("CYVATRA/UI/UIPurchaseCreditsButton")]
    public class UIPurchaseCreditsButton : UIBase
    {
        #region Unity Inspector Variables

        /// <summary>
        /// When true, the button stands for the coin doubler and hides its price once the doubler
        /// is owned.
        /// </summary>
        [SerializeField]
        private bool coindoubler;
        [SerializeField]
        private UISprite cddoneSprite;
        [SerializeField]
        private UISprite cdpriceBand;
        [SerializeField]
        private UILabel creditsLabel;
        [SerializeField]
        protected UILabel priceLabel;
        /// <summary>
        /// Store identifier used for the price lookup, the coin value and the purchase.
        /// </summary>
        [Sku]
        [SerializeField]
        protected string sku;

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
            // Added here and removed in OnDisable, so disabled buttons do not refresh.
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

        protected virtual void OnClick()
        {
            var iap = AbstractSingleton<IAPManager>.Instance;
            // Coin packs are not checked; the doubler is offered only while it is not owned.
            if (!this.coindoubler || !IAPManager.HasCoinDoubler)
            {
                // Passes false as the last argument, whereas the end-of-year button passes true.
                iap.PurchaseItemParentalGate(this.sku, null, false);
            }
        }

        private void HandleCoinDoublerBoughtEvent(CoinDoublerBoughtEvent @event)
        {
            UpdateData();
        }

        public virtual void UpdateData()
        {
            var price = string.Empty;
            var iap = AbstractSingleton<IAPManager>.Instance;
            // The return value is ignored, so the label shows whatever GetPrice writes to price.
            iap.GetPrice(this.sku, out price);

            this.priceLabel.text = price;

            if (this.coindoubler)
            {
                var hasCoinDoubler = IAPManager.HasCoinDoubler;
                // When the doubler is owned, the price band and price are hidden and the done
                // sprite is shown; when it is not owned, the reverse.
                NGUITools.SetActive(this.cdpriceBand.gameObject, !hasCoinDoubler);
                NGUITools.SetActive(this.priceLabel.gameObject, !hasCoinDoubler);
                NGUITools.SetActive(this.cddoneSprite.gameObject, hasCoinDoubler);
            }
            else
            {
                NGUITools.SetActive(this.creditsLabel.gameObject, true);
                // Coin packs show their coin count, taken from the item's CoinPackComponent.
                this.creditsLabel.text = GetCoinPackValue(this.sku).IntToStringCulture();
            }
        }

        /// <summary>
        /// Returns 0 when the SKU is unknown or the item has no CoinPackComponent, so the label
        /// then shows 0.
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

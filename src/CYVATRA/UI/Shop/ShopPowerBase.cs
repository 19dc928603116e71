/*
 * Implements a shop grid tile that shows one power-up, its localized texts and prices, and a buy
 * button. UpdateValues stores the power-up and then runs UpdateData, Initialize and UpdateLabels
 * in that order. The tile reconciles the power-up's Bought flag with PowerUpManager ownership,
 * then shows or hides the purchase UI. Clicking buy starts a parental-gated IAP purchase. When
 * ShopPowersGrid.Buy broadcasts OnBought, a tile showing that power removes itself and the grid is
 * repositioned.
 */
using elbeRo.Legacy.NGUIExtensions.Extension;
using CYVATRA.PowerUp;
using CYVATRA.Platform.IAP;
using UnityEngine;

using elbeRo.AssetVerifier.Attributes;
using elbeRo.Extensions;
using elbeRo.Localization;
using elbeRo.Singleton;
using elbeRo.UI.Window;

namespace CYVATRA.UI.Shop
{
    [AddComponentMenu("CYVATRA/UI/Shop Power Base")]
    public class ShopPowerBase : UIGridItem
    {
        //Dependencies
        [SerializeField]
        [VerifyNotNull]
        protected UILabel labelPrice;

        [SerializeField]
        [VerifyNotNull]
        protected UILabel originalPriceLabel;

        [SerializeField]
        [VerifyNotNull]
        protected UILabel labelName;

        [SerializeField]
        [VerifyNotNull]
        protected UILabel labelDescription;

        [SerializeField]
        [VerifyNotNull]
        protected UISprite image;

        [SerializeField]
        [VerifyNotNull]
        protected UISprite backgroundDisabled;

        [SerializeField]
        [VerifyNotNull]
        protected GameObject buyButton;

        [SerializeField]
        [VerifyNotNull]
        private GameObject noAdsLabel;

        /// <summary>
        /// Set by Initialize from the power-up and the manager. Subclasses read it to toggle their
        /// own visuals.
        /// </summary>
        protected bool bought;

        //Internals
        private Collider cachedCollider;

        /// <summary>
        /// Fetched lazily, so it is still valid if accessed before Awake has cached it.
        /// </summary>
        protected Collider CachedCollider
        {
            get
            {
                if (cachedCollider == null)
                {
                    cachedCollider = GetComponent<Collider>();
                }

                return cachedCollider;
            }
        }

        public PowerUpBase PowerUp { get; private set; }
        public ShopPowersGrid grid { get; set; }

        protected override void Awake()
        {
            base.Awake();

            //Subscribe to events
            UIEventListener.Get(buyButton).onClick = HandleBuyButtonClickEvent;
            cachedCollider = GetComponent<Collider>();
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // Restores full saturation so a tile that was desaturated does not keep that look when
            // shown again.
            gameObject.SetSaturation(1f);
        }

        //--------------------------------------------------------
        //Private
        //--------------------------------------------------------
        private void OnReturnedToPool()
        {
            // Detaches the tile from its power and grid and resets its look, so a reused instance
            // starts empty.
            Index = -1;
            PowerUp = null;
            Grid = null;

            gameObject.SetSaturation(1f);
        }

        public virtual void UpdateLabels()
        {
            labelName.text = Localizer.Get(PowerUp.Name);
            labelDescription.text = Localizer.Get(PowerUp.Description);
            string price = string.Empty;
            // GetPrice writes the localized store price into `price` for the item's SKU.
            IAPManager.Instance.GetPrice(PowerUp.IapItem.Sku, out price);
            //Set the label inside the button
            labelPrice.text = MonoBehaviourSingleton<PowerUpManager>.Instance.OwnsPowerUp(PowerUp.Id) ? string.Empty : price;
            labelPrice.color = Color.yellow;

            //Set label above the button
            string originalPrice = string.Empty;
            IAPManager.Instance.GetPrice(PowerUp.IapItem.OriginalPriceSku, out originalPrice);
            // The struck-through original price appears only when the item is discounted and a
            // non-empty original price was returned.
            originalPriceLabel.gameObject.SetActive(PowerUp.IapItem.HasDiscount && !string.IsNullOrEmpty(originalPrice));
            originalPriceLabel.text = originalPrice;
        }

        public void UpdateValues(PowerUpBase powerUp)
        {
            // Must be set before UpdateData, because Initialize and UpdateLabels read PowerUp.
            PowerUp = powerUp;

            UpdateData();
        }

        public override void UpdateData()
        {
            base.UpdateData();

            Initialize();
            // The no-ads label is hidden on every refresh.
            NGUITools.SetActive(noAdsLabel, false);
        }

        protected virtual void Initialize()
        {
            if (CachedCollider)
            {
                // Re-enabled on each initialize, so a tile reused from the pool is clickable
                // again.
                CachedCollider.enabled = true;
            }

            // Unity's bool conversion also treats a destroyed power-up as absent. In that case
            // labels and buttons are left unchanged.
            if (PowerUp)
            {
                bought = PowerUp.Bought;
                // If the power-up says it is bought but the manager does not own it, the manager
                // is told to buy it so both agree. Otherwise ownership comes from the manager
                // alone.
                if (PowerUp.Bought)
                {
                    if (!MonoBehaviourSingleton<PowerUpManager>.Instance.OwnsPowerUp(PowerUp.Id))
                    {
                        MonoBehaviourSingleton<PowerUpManager>.Instance.BuyPowerUp(PowerUp.Id);
                    }
                }
                else
                {
                    bought = MonoBehaviourSingleton<PowerUpManager>.Instance.OwnsPowerUp(PowerUp.Id);
                }

                NGUITools.SetActive(backgroundDisabled.gameObject, !bought);
                NGUITools.SetActive(buyButton, !bought);
                // Bought tiles become selectable instead of showing a buy button.
                clickSelection = bought;

                UpdateLabels();

                if (PowerUp.Image != null)
                {
                    image.ApplySerializedSprite(PowerUp.Image);
                }
            }
        }

        //--------------------------------------------------------
        //Events
        //--------------------------------------------------------

        protected virtual void OnBought(PowerUpBase powerUp)
        {
            // Only the tile showing this exact power is destroyed. Every receiver still hides its
            // no-ads label.
            if (powerUp == PowerUp)
            {
                gameObject.Destroy();
                Grid.Grid.Reposition();
            }

            NGUITools.SetActive(noAdsLabel, false);
        }

        protected virtual void HandleBuyButtonClickEvent(GameObject go)
        {
            // The purchase uses the SKU of the power-up's IAP item.
            IAPManager.Instance.PurchaseItemParentalGate(PowerUp.IapItem.Sku);
        }
    }
}

/*
 * Turns the coin purchase button into a time-limited offer whose end date and expired flag are
 * stored in PlayerPrefs. The keys are suffixed with Application.version, so each app version
 * tracks its own offer. While the offer is not expired and no end date is stored, the first timer
 * tick stores now plus showForDays; after that, every frame shows the remaining time. Buying this
 * SKU marks the offer expired. After that, clicks do nothing and GetMoreCoinsMenu returns
 * MoreCoins instead of MoreCoinsOffer. UpdateData appends two exclamation marks to the price and
 * adds the old-price line.
 */
using System;
using elbeRo.EventSystems;
using elbeRo.Extensions;
using elbeRo.Legacy.NGUIExtensions.UI;
using elbeRo.Localization;
using elbeRo.Platform;
using elbeRo.Singleton;
using CYVATRA.Attributes;
using CYVATRA.Events.IAP;
using CYVATRA.Platform.IAP;
using UnityEngine;

namespace CYVATRA.UI.Menu
{
    /// <summary>
    /// UI component of a coin purchase button for a time limited offer.
    /// </summary>
    [AddComponentMenu("CYVATRA/UI/UIPurchaseCreditsButtonOffer")]
    public sealed class UIPurchaseCreditsButtonOffer : UIPurchaseCreditsButton
    {

        #region Unity Inspector Variables

        [SerializeField]
        private UILabel oldPriceLabel;
        [Sku]
        [SerializeField]
        private string oldSku;
        [SerializeField]
        private UILabel timeRemaining;
        /// <summary>
        /// When set, enabling the button while the offer is expired calls HandleOfferExpired.
        /// </summary>
        [SerializeField]
        private bool inSaleList;
        /// <summary>
        /// Offer length counted from the first timer tick that finds no stored end date; e.g. 3
        /// gives now plus 72 hours.
        /// </summary>
        [SerializeField]
        private float showForDays = 3;

        #endregion

        #region Member Properties

        /// <summary>
        /// Write-only override of the price text, kept until the next UpdateData.
        /// </summary>
        public string FormattedPrice

        {
            set
            {
                this.priceLabel.text = value;
            }
        }

        /// <summary>
        /// DateTime.MinValue means no end date has been stored yet for this app version.
        /// </summary>
        private static DateTime EndDate
        {
            get
            {
                return PlayerPrefsManager.GetObject<DateTime>("Coins.Offer_" + Application.version, DateTime.MinValue);
            }
            set
            {
                PlayerPrefsManager.SetObject("Coins.Offer_" + Application.version, value);
            }
        }

        /// <summary>
        /// Only HandleOfferExpired writes this flag, and it only ever sets it to true.
        /// </summary>
        private static bool OfferExpired
        {
            get
            {
                return PlayerPrefsManager.GetBool("Coins.Offer.Expired_" + Application.version);
            }
            set
            {
                PlayerPrefsManager.SetBool("Coins.Offer.Expired_" + Application.version, value);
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

            // Labels are refreshed before the expiry check and the event subscription.
            UpdateData();
            var expired = OfferExpired;
            if (expired && this.inSaleList)
            {
                this.HandleOfferExpired();
            }

            var eventSystem = AbstractSingleton<EventSystem>.Instance;
            // base.OnEnable has already added the doubler listener; OnDisable removes this
            // listener before calling the base.
            eventSystem.AddListener<PurchaseSucceededEvent>(this.HandlePurchaseSucceededEvent);
        }

        /// <inheritdoc />
        protected override void OnDisable()
        {
            var eventSystem = AbstractSingleton<EventSystem>.Instance;
            eventSystem.RemoveListener<PurchaseSucceededEvent>(this.HandlePurchaseSucceededEvent);

            base.OnDisable();
        }

        public void Update()
        {
            // Runs every frame: it rewrites the countdown and stores the end date on the first
            // run.
            UpdateTimer();
        }
        #endregion

        protected override void OnClick()
        {
            var expired = OfferExpired;
            // Expired offers ignore clicks; otherwise the base class's doubler and coin-pack rule
            // applies.
            if (!expired)
            {
                base.OnClick();
            }
        }

        private void HandlePurchaseSucceededEvent(PurchaseSucceededEvent @event)
        {
            // Buying this offer's own SKU ends the offer.
            if (@event.Item.Sku.Equals(this.sku))
            {
                this.HandleOfferExpired();
            }
        }

        public override void UpdateData()
        {
            // The base sets the price and coin count; the price label is then replaced here.
            base.UpdateData();
            var price = string.Empty;
            var iap = AbstractSingleton<IAPManager>.Instance;
            // Uses GetPrice's return value: e.g. a found price of 1.99 shows "1.99!!", while a
            // failed lookup shows nothing.
            this.priceLabel.text = iap.GetPrice(this.sku, out price) ? (price + "!!") : string.Empty;

            var oldPrice = string.Empty;
            iap.GetPrice(this.oldSku, out oldPrice);
            var previousPriceTierAmount = Localizer.Get("previous_price_tier_amount_txt");
            this.oldPriceLabel.text = string.IsNullOrEmpty(oldPrice) ? string.Empty : (previousPriceTierAmount +" "+ oldPrice);
        }

        /// <summary>
        /// Returns the menu name to open: MoreCoinsOffer while the offer is not expired and either
        /// has not started or ends in the future, otherwise MoreCoins. Passing the end date alone
        /// does not set the expired flag.
        /// </summary>
        public static string GetMoreCoinsMenu()
        {
            var result = "MoreCoins";
            if (!OfferExpired)
            {
                // E.g. an end date two hours ahead gives positive seconds and the offer menu; one
                // second past it gives MoreCoins.
                if (EndDate == DateTime.MinValue || (EndDate - DateTime.Now).TotalSeconds > 0)
                {
                    result = "MoreCoinsOffer";
                }
            }
            return result;
        }

        private void UpdateTimer()
        {
            var endDate = EndDate;
            // Starts the offer lazily on the first timer tick.
            if (!OfferExpired && EndDate == DateTime.MinValue)
            {
                endDate = DateTime.Now.AddDays(this.showForDays);
                EndDate = endDate;
            }
            var currentDate = DateTime.Now;
            // Past the end date this span is negative.
            var ts = endDate - currentDate;
            this.timeRemaining.text = ts.ToDayTimeString();
        }

        public void HandleOfferExpired()
        {
            // Stored per app version, so the offer stays closed across sessions.
            OfferExpired = true;
        }
    }
}

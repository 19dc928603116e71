/*
 * Shows one shop package as an offer the player can buy. Show stores the package and opens the
 * dialog. UpdateData fills in the image, the texts, and the current and original prices from the
 * IAP manager. For timed packages, Update refreshes the countdown every frame. The dialog hides
 * itself when the package timer runs out, or when the gated purchase invokes its callback. Show
 * must set the package before Update or UpdateData run, because both read it without a null check.
 */
namespace CYVATRA.UI.Dialogues
{
    using elbeRo.AssetVerifier.Attributes;
    using elbeRo.Extensions;
    using elbeRo.Localization;
    using elbeRo.Singleton;
    using CYVATRA.Platform.IAP;
    using CYVATRA.Shop.Packages;
    using System;
    using UnityEngine;

    [AddComponentMenu ("CYVATRA/UI/Dialogs/Special Offer Dialog")]
    public class UISpecialOfferDialog : AbstractDialog<UISpecialOfferDialog>
    {
        private BasicPackage package;
        [VerifyNotNull, SerializeField]
        private UITexture texture;
        [VerifyNotNull, SerializeField]
        private UILabel headlineLabel;
        [VerifyNotNull, SerializeField]
        private UILabel descriptionLabel;
        [VerifyNotNull, SerializeField]
        private UILabel additionalDescriptionLabel;
        [VerifyNotNull, SerializeField]
        private UILabel priceLabel;
        [VerifyNotNull, SerializeField]
        private UILabel originalPriceLabel;
        [VerifyNotNull, SerializeField]
        private GameObject buyButton;
        [VerifyNotNull, SerializeField]
        private GameObject highlight;
        [VerifyNotNull, SerializeField]
        private GameObject durationContainer;
        [VerifyNotNull, SerializeField]
        private UILabel durationLabel;
        [VerifyNotNull, SerializeField]
        private UITable bottomTable;

        protected override void OnAwake ()
        {
            base.OnAwake ();
            // The handler is wired once in OnAwake, not on every Show. Assigning onClick replaces
            // any earlier delegate, so repeated shows never stack handlers.
            UIEventListener.Get (this.buyButton).onClick = this.HandleBuyButtonClickEvent;
        }

        protected override void Update ()
        {
            base.Update ();
            if (package.HasDuration)
            {
                TimeSpan timeSpan;
                // When this call reports false, the offer counts as expired and the dialog hides
                // itself, even while the player is looking at it.
                if (package.TryGetDurationLeftOrStartTimer (out timeSpan))
                {
                    this.durationLabel.text = timeSpan.ToDayTimeString ();
                }
                else
                {
                    this.Hide (null);
                }
            }
        }

        public void Show (BasicPackage package, Action onHide)
        {
            this.package = package;
            ShowInternal (onHide);
        }

        public override void UpdateData ()
        {
            this.texture.mainTexture = this.package.Image;
            this.texture.MakePixelPerfect ();

            this.headlineLabel.text = Localizer.Get (package.PackageName);
            descriptionLabel.text = package.ExtraDescription;
            additionalDescriptionLabel.text = package.AdditionalDescription;

            string price;
            // GetPrice writes the display price for the SKU into price. The same variable is then
            // reused for the original-price SKU below.
            IAPManager.Instance.GetPrice (this.package.IapItem.Sku, out price);
            this.priceLabel.text = price;

            IAPManager.Instance.GetPrice (this.package.IapItem.OriginalPriceSku, out price);
            // The original price shows only when the item has a discount and a price string came
            // back. For example, HasDiscount true with an empty price keeps the label hidden.
            this.originalPriceLabel.gameObject.SetActive (package.IapItem.HasDiscount && !string.IsNullOrEmpty (price));
            this.originalPriceLabel.text = price;

            this.highlight.SetActive (package.ShowHighlight);
            this.durationContainer.SetActive (package.HasDuration);
            // Toggling the highlight and the duration row changes which children are active, so
            // the table is flagged to lay itself out again.
            this.bottomTable.repositionNow = true;
        }

        private void HandleBuyButtonClickEvent (GameObject button)
        {
            // The lambda hides the dialog when the IAP manager invokes it after the gated purchase
            // flow.
            IAPManager.Instance.PurchaseItemParentalGate(this.package.IapItem.Sku,  () =>
            {
                this.Hide(null);
            }, true);
        }
    }
}

/*
 * Shows a randomly chosen cross-promotion with a localized message and image, then hands control
 * back through the onContinue callback. Show stores the callback and calls CameraFade.FadeIn. It
 * then activates this menu through the menu manager and calls CameraFade.FadeOut when activation
 * completes. Activate picks the promotion and fills the label and texture. Declining continues at
 * once. Accepting, by the button or by the image, records the bundle version, opens the promotion
 * URL and sets closeOnFocus. The callback then runs when the app regains focus or resumes from
 * pause.
 */
namespace CYVATRA.UI.Menu
{
    using System;
    using elbeRo.AssetVerifier.Attributes;
    using elbeRo.Attributes;
    using elbeRo.Localization;
    using elbeRo.Platform;
    using elbeRo.Singleton;
    using elbeRo.UI.Window;
    using UnityEngine;

    [AddComponentMenu("CYVATRA/UI/Menu/Cross Promotion Menu")]
    public class CrossPromotionMenu : UIMDSMenu
    {
        [Serializable]
        private struct CrossPromotionData
        {
            public Texture2D promoTexture;
            public string promoURL;
            [SerializeField, LocalizedString, VerifyLocalizationAvailable]
            public string locaKey;
        }

        [VerifyNotNull, SerializeField]
        private GameObject acceptButton;
        [VerifyNotNull, SerializeField]
        private GameObject declineButton;
        [SerializeField]
        private UILabel messageLabel;
        [SerializeField]
        private UITexture promoTexture;
        [SerializeField]
        private CrossPromotionData[] crossPromotions;

        private bool closeOnFocus;
        private CrossPromotionData currentPromotion;
        private Action onContinue;
        private static Action cdl;
        protected override void Awake()
        {
            base.Awake();

            UIEventListener.Get(acceptButton).onClick = this.HandleAcceptButtonClicked;
            UIEventListener.Get(declineButton).onClick = this.HandleDeclineButtonClicked;
            UIEventListener.Get(this.promoTexture.gameObject).onClick = HandleTextureClicked;
        }

        private void UpdateData()
        {
            messageLabel.text = Localizer.Get(currentPromotion.locaKey);
            promoTexture.mainTexture = currentPromotion.promoTexture;
        }

        public override void Activate (Action onComplete)
        {
            this.closeOnFocus = false;
            // Random.Range with int bounds excludes the upper bound, so any index from 0 to
            // Length−1 can be chosen. crossPromotions must hold at least one entry.
            this.currentPromotion = this.crossPromotions[UnityEngine.Random.Range(0, this.crossPromotions.Length)];
            base.Activate (onComplete);
            // UpdateData runs after base.Activate and reads the promotion chosen above.
            this.UpdateData();
        }

        /// <summary>
        /// Both the pause and the focus callbacks can fire on return from the browser. Clearing
        /// closeOnFocus before Continue lets only the first one resume the flow.
        /// </summary>
        private void OnApplicationPause(bool pause)
        {
            if(closeOnFocus && !pause)
            {
                closeOnFocus = false;
                Continue();
            }
        }

        private void OnApplicationFocus(bool focus)
        {
            if(closeOnFocus)
            {
                if(focus)
                {
                    closeOnFocus = false;
                    Continue();
                }
            }
        }

        private void Continue()
        {
            if(onContinue != null)
            {
                onContinue();
            }
        }

        public void Show(Action onContinue)
        {
            this.onContinue = onContinue;
            CameraFade.FadeIn(()=>
            {
                MenuManager.Instance.ActivateMenu(this, () => CameraFade.FadeOut(null), MenuDeactivationType.Deactivate);
            });
        }

        private void HandleDeclineButtonClicked(GameObject go)
        {
            Continue();
        }

        private void HandleAcceptButtonClicked(GameObject go)
        {
            // The guard ignores repeated taps while the URL is open. The version is stored and the
            // URL opened only once per activation, because Activate resets the flag.
            if(this.closeOnFocus == false)
            {
                this.closeOnFocus = true;
                LocalPlayer.PromotionAcceptedVersion = RuntimePlayerSettings.BundleVersion;
                Application.OpenURL(this.currentPromotion.promoURL);
            }
        }

        private void HandleTextureClicked(GameObject go)
        {
            // Follows the same path as the accept button, so tapping the image counts as
            // accepting.
            if(closeOnFocus == false)
            {
                this.closeOnFocus = true;
                LocalPlayer.PromotionAcceptedVersion = RuntimePlayerSettings.BundleVersion;
                Application.OpenURL(this.currentPromotion.promoURL);
            }
        }
    }
}

/*
 * Drives the prize-wheel button. While a spin is available, it plays a one-turn eased wheel spin
 * followed by a pause; otherwise it shows a localized countdown to the next spin. Availability is
 * re-read every frame in Update, but the labels, spin button and particles only refresh on enable
 * and on each interval of the dialog's shared timer. That timer is subscribed in OnEnable and
 * released in OnDisable. A click passes through the iOS parental gate and a rewarded video, and
 * opens the prize wheel dialog only when the video succeeds.
 */
using UnityEngine;

using elbeRo.General;
using elbeRo.Singleton;
using elbeRo.Extensions;
using elbeRo.Localization;
using elbeRo.Platform;
using CYVATRA.Ads;
using elbeRo.UI.Window;
using CYVATRA.ThirdParty;

using System.Collections.Generic;

namespace CYVATRA.UI.Dialogues.PrizeWheel
{
    public class PrizeWheelCountdown : CachedMonoBehaviour
    {
        #region Fields
        [SerializeField] private Transform wheel;

        [SerializeField] private UILabel labelCountdown;
        [SerializeField] private UILabel labelTimeRemaining;

        [SerializeField] private GameObject spinNowButton;
        [SerializeField] private GameObject particles;

        /// <summary>
        /// Seconds for one full -360° turn of the wheel.
        /// </summary>
        [SerializeField] private float rotationTargetDuration;
        /// <summary>
        /// Seconds the wheel rests between turns.
        /// </summary>
        [SerializeField] private float rotationCooldownDuration;

        /// <summary>
        /// Seconds elapsed in the current turn, in the range 0 to rotationTargetDuration; the wheel
        /// angle is derived from it.
        /// </summary>
        private float rotationProgress = 0.0f;
        private float cooldownProgress = 0.0f;
        /// <summary>
        /// True while the wheel rests after a completed turn; cleared once cooldownProgress passes
        /// rotationCooldownDuration.
        /// </summary>
        private bool isCoolingDown = false;

        /// <summary>
        /// Cached availability; UpdateLabel and HandleButtonPressed read this snapshot rather than
        /// the property.
        /// </summary>
        bool prizeWheelReady = false;
        private bool IsPrizeWheelReady
        {
            get
            {
                // Ready when the dialog reports the wheel as available, or when the free-spin flag
                // stored in player prefs is set.
                return UIPrizeWheelDialog.IsWheelAvailable() || PlayerPrefsManager.GetBool(PrizeWheelReward.FreeSpinAvailableKey);
            }
        }
        #endregion

        #region Methods
        protected override void Awake()
        {
            base.Awake();
            UIEventListener.Get(gameObject).onClick = HandleButtonPressed;
            LocalPlayer.InitializePrizeWheel();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Taken before UpdateLabel, because UpdateLabel chooses between countdown and spin
            // button from this field.
            prizeWheelReady = IsPrizeWheelReady;

            UpdateLabel();

            //reset wheel rotation
            wheel.rotation = Quaternion.Euler(0, 0, Mathf.SmoothStep(0, -360, rotationProgress / rotationTargetDuration));
            // Label refreshes after this point come only from timer intervals; OnDisable removes
            // the handler again so a disabled object is not updated.
            UIPrizeWheelDialog.Timer.OnTimerInterval += HandleTimerUpdate;
        }

        void OnDisable()
        {
            UIPrizeWheelDialog.Timer.OnTimerInterval -= HandleTimerUpdate;
        }

        private void Update()
        {
            prizeWheelReady = IsPrizeWheelReady;

            // The else branch also runs while the wheel is not ready, so cooldownProgress keeps
            // counting then and can clear isCoolingDown.
            if (!isCoolingDown && prizeWheelReady)
            {
                rotationProgress += Time.deltaTime;
                
                // At the end of a turn the wheel snaps to identity, which looks the same as -360°,
                // and the rest period begins.
                if (rotationProgress > rotationTargetDuration)
                {
                    rotationProgress = 0.0f;
                    wheel.rotation = Quaternion.identity;
                    isCoolingDown = true;
                }
                else
                {
                    // SmoothStep eases the turn in and out. For example, with a 2 s duration at 1
                    // s elapsed, the fraction is 0.5 and the angle is -180°.
                    wheel.rotation = Quaternion.Euler(0, 0, Mathf.SmoothStep(0, -360, rotationProgress / rotationTargetDuration));
                }
            }
            else
            {
                cooldownProgress += Time.deltaTime;

                if(cooldownProgress > rotationCooldownDuration)
                {
                    cooldownProgress = 0.0f;
                    isCoolingDown = false;
                }
            }
        }

        private void UpdateLabel()
        {
            // The countdown labels and the spin button with its particles are mutually exclusive.
            labelCountdown.enabled = !prizeWheelReady;
            labelTimeRemaining.enabled = !prizeWheelReady;

            spinNowButton.SetActive(prizeWheelReady);
            particles.SetActive(prizeWheelReady);

            if (prizeWheelReady)
            {
                // Records in player prefs that the spin button is currently shown.
                PlayerPrefsManager.SetBool(PrizeWheelReward.FreeSpinButtonActiveKey, true);
            }
            else
            {
                string localeString = Localizer.Get("free_spin_in_time_txt");
                // Replaces the {TIME} token in the localized text with the dialog's remaining-time
                // string.
                string txt = localeString.Substitute (new Dictionary<string, string> {
                    {"{TIME}", UIPrizeWheelDialog.GetRemainingTime()}
                });

                labelTimeRemaining.text = txt;
            }
        }

        private void HandleTimerUpdate()
        {
            UpdateLabel();
        }

        private void HandleButtonPressed(GameObject go)
        {
            // Clicks are ignored unless the cached snapshot says a spin is ready.
            if (prizeWheelReady)
            {
                // only allow pressing the button when we've reached zero
                MonoBehaviourSingleton<UIParentalGate>.Instance.ShowIOS("PrizeWheelVideo", false, null, null, () => {
                    // The reward tracking call after this request sits outside the video callback,
                    // so it is recorded whether or not the video succeeds.
                    AdsManager.ShowRewardedVideo((bool success) => {

                        if (success)
                        {
                            // The stored login day is passed to the dialog; it falls back to 1
                            // when the key is missing.
                            int day = PlayerPrefsManager.GetInt("DailyLoginBonus.Day", 1);
                            MonoBehaviourSingleton<UIPrizeWheelDialog>.Instance.Show(day);
                        }
                    }, AdLocation.SpinWheel, true);

                    // track with SPIL
                    MonoBehaviourSingleton<SpilCYVATRA>.Instance.TrackRewardButtonClick("1x_free_spin");
                });
            }
        }
        #endregion
    }
}

/*
 * Shows the local player's credits for one money type on the sibling UILabel. The value is read in
 * Awake and read again in OnEnable and whenever a PlayerPrefsEvent names this money type's key or
 * its deposit or withdraw key. A change either shows the new number at once or counts toward it
 * through CounterUtility, depending on useCountEffect. currentCredits is set to the target as soon
 * as a count starts, so a count that replaces a running one starts from the previous target, not
 * from the number on screen. The listener exists only between OnEnable and OnDisable, and changes
 * made while disabled are caught by the comparison in OnEnable.
 */
using UnityEngine;
using elbeRo.General;
using elbeRo.Utilities;
using elbeRo.EventSystems;
using elbeRo.Extensions;
using elbeRo.EventSystems.Events;
using elbeRo.Legacy.NGUIExtensions.UI;
using elbeRo.Legacy.NGUIExtensions.Extension;

namespace CYVATRA.UI
{
	/// <summary>
	/// Credits display.
	/// </summary>
	[RequireComponent(typeof(UILabel)), AddComponentMenu("CYVATRA/UI/CreditsDisplay")]
	public class CreditsDisplay : UIBase
	{
        /// <summary>
        /// Selects which balance LocalPlayer.GetCredits reads and which preference key names this
        /// display listens for.
        /// </summary>
        [SerializeField] private MoneyType moneyType;
        /// <summary>
        /// Passed as the speed argument of CounterUtility.StartCountUp; it only matters when
        /// useCountEffect is set.
        /// </summary>
        [SerializeField] private float speed = 2f;
        [SerializeField] private bool useCountEffect;

		// Cached fields
		private UILabel label;
		// Runtime fields
		private int currentCredits;
        private elbeRo.General.Coroutine countUpCoroutine;

        protected override void Awake()
        {
            base.Awake();
            label = GetComponent<UILabel>();
            // The first value is shown directly with no count effect, so the label is filled
            // before the first frame.
            currentCredits = LocalPlayer.GetCredits(moneyType);
            label.text = currentCredits.IntToStringCulture();
        }

        #region Event Handlers
        protected override void OnEnable()
        {
            base.OnEnable();
            int credits = LocalPlayer.GetCredits(moneyType);
            // When nothing changed while disabled, the label already holds the right text and a
            // running count is left alone.
            if (currentCredits != credits)
            {
                if (useCountEffect)
                {
                    StartCountUp(credits);
                }
                else
                {
                    currentCredits = credits;
                    label.text = currentCredits.IntToStringCulture();
                }
            }            

            EventSystem.Instance.AddListener<PlayerPrefsEvent>(HandlePlayerPrefsChanged);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            EventSystem.Instance.RemoveListener<PlayerPrefsEvent>(HandlePlayerPrefsChanged);
        }

        private void HandlePlayerPrefsChanged(PlayerPrefsEvent e)
        {
            string keyName = CurrencyUtils.GetMoneyPlayerPrefName(moneyType);
            // A deposit or withdraw entry for the same money type also changes what GetCredits
            // returns, so those keys trigger a refresh too.
            string depositKeyName = keyName + "_Deposit";
            string withdrawKeyName = keyName + "_Withdraw";
            if (e.Key == keyName || e.Key == depositKeyName || e.Key == withdrawKeyName)
            {
                int credits = LocalPlayer.GetCredits(moneyType);
                if (!useCountEffect)
                {
                    currentCredits = credits;
                    label.text = credits.IntToStringCulture();
                }
                else
                {
                    StartCountUp(credits);
                }
            }
        }

        #endregion

        #region Public Interface
        //
        /// Start count up to a target value.
        /// Sets label text accordingly.
        //
        public void StartCountUp(int target)
        {
            // Only one count may drive the label, so an earlier one is stopped before a new one
            // begins from currentCredits.
            if (countUpCoroutine != null)
            {
                countUpCoroutine.KillCoroutine();
                countUpCoroutine = null;
            }
            // The completion callback clears the handle, so a null countUpCoroutine means no count
            // is running.
            countUpCoroutine = CounterUtility.StartCountUp(currentCredits, target, speed, 
                0f, 
                (i) => { label.text = i.IntToStringCulture(); },
                null, 
                () => { countUpCoroutine = null; }
            );
            // Stored before any tick has run, so comparisons in OnEnable test against the final
            // value and not the one being displayed.
            currentCredits = target;
        }
        #endregion
	}
}

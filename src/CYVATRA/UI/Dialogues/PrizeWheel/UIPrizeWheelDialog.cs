using System;
using System.Collections.Generic;
using UnityEngine;

using elbeRo.Audio;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Platform;
using CYVATRA.GameLogic;
using CYVATRA.Shop.Packages.Unlockables;

namespace CYVATRA.UI.Dialogues.PrizeWheel
{
    /// <summary>
    /// The prize wheel, with one spin per showing. Its slots are GameSettings.PrizeWheelRewardSlots,
    /// slot i drawn at i * 360 / count degrees clockwise from the pointer. A spin stops on a random
    /// slot and grants its prize, and the next free spin is FreeSpinDuration away. Closing the
    /// dialog without spinning keeps the spin owed (PrizeWheelReward.FreeSpinAvailableKey).
    /// </summary>
    public sealed class UIPrizeWheelDialog : AbstractDialog<UIPrizeWheelDialog>
    {
        /// <summary>
        /// PlayerPrefs key of the time (a DateTime object) from which the next free spin is due.
        /// </summary>
        public const string TimeStampKey = "PrizeWheel.NextFreeSpin";

        #region Inspector Variables

        [SerializeField]
        private Transform wheel;
        [SerializeField]
        private GameObject spinButton;
        /// <summary>
        /// One icon and one label per slot, in slot order. The label shows coin amounts.
        /// </summary>
        [SerializeField]
        private UISprite[] slotIcons;
        [SerializeField]
        private UILabel[] slotLabels;
        [SerializeField]
        private UILabel resultLabel;
        [SerializeField]
        private float spinDuration = 4f;
        [SerializeField]
        private int fullTurns = 5;

        #endregion

        #region Private Variables

        private static TimeTracker timer;

        private List<PrizeWheelRewardItem> items = new List<PrizeWheelRewardItem>();
        private int day;
        private bool spun;
        private bool spinning;
        private float spinTime;
        private float targetAngle;
        private AbstractPrizeItem prize;
        private int amount;

        #endregion

        /// <summary>
        /// Ticks every second for the countdown labels. Created on first use and never stopped.
        /// </summary>
        public static TimeTracker Timer
        {
            get
            {
                if (timer == null)
                {
                    timer = new TimeTracker(DateTime.Now);
                }
                return timer;
            }
        }

        /// <summary>
        /// DateTime.MinValue while nothing is stored, so the wheel is then available.
        /// </summary>
        private static DateTime NextFreeSpin
        {
            get { return PlayerPrefsManager.GetObject<DateTime>(TimeStampKey); }
        }

        public static bool IsWheelAvailable()
        {
            return DateTime.Now >= NextFreeSpin;
        }

        /// <summary>
        /// Time left until the next free spin, never negative.
        /// </summary>
        public static string GetRemainingTime()
        {
            TimeSpan remaining = NextFreeSpin - DateTime.Now;
            return (remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero).ToDayTimeString();
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            UIEventListener.Get(spinButton).onClick = HandleSpinButtonClickedEvent;
        }

        /// <summary>
        /// day is the login day; costume slots offer a costume of that day's speed.
        /// </summary>
        public void Show(int day)
        {
            this.day = day;
            spun = false;
            ShowInternal(HandleHidden);
        }

        public override void UpdateData()
        {
            items.Clear();
            PrizeWheelRewardSlot[] slots = GameSettings.PrizeWheelRewardSlots;

            for (int i = 0; i < slots.Length; i++)
            {
                PrizeWheelRewardItem item = PrizeWheelReward.CreateItem(slots[i], day);
                items.Add(item);

                if (i < slotIcons.Length && item.image != null)
                {
                    slotIcons[i].ApplySerializedSprite(item.image, false, true);
                }

                if (i < slotLabels.Length)
                {
                    slotLabels[i].text = item.coins > 0 ? item.coins.IntToStringCulture() : string.Empty;
                }
            }

            wheel.localRotation = Quaternion.identity;
            NGUITools.SetActive(spinButton, !spun);

            if (resultLabel)
            {
                resultLabel.text = string.Empty;
            }
        }

        protected override void Update()
        {
            base.Update();

            if (spinning)
            {
                spinTime += Time.deltaTime;
                float t = Mathf.Clamp01(spinTime / spinDuration);

                // Cubic ease-out: fast at first, slowing down onto the winning slot.
                float eased = 1f - (1f - t) * (1f - t) * (1f - t);
                wheel.localRotation = Quaternion.Euler(0f, 0f, -targetAngle * eased);

                if (t >= 1f)
                {
                    spinning = false;
                    ShowReward();
                }
            }
        }

        /// <summary>
        /// The close button, the blocker and escape do nothing while the wheel turns.
        /// </summary>
        protected override void PerformDefaultAction()
        {
            if (!spinning)
            {
                Hide();
            }
        }

        private void HandleSpinButtonClickedEvent(GameObject go)
        {
            if (spun || items.Count == 0)
            {
                return;
            }

            spun = true;
            spinning = true;
            spinTime = 0f;
            NGUITools.SetActive(spinButton, false);

            int winningSlot = UnityEngine.Random.Range(0, items.Count);
            targetAngle = fullTurns * 360f + winningSlot * 360f / items.Count;

            // The prize is granted and the spin used up at once, so leaving the game while the
            // wheel turns loses neither; the turn only reveals the prize.
            prize = PrizeWheelReward.Grant(items[winningSlot], out amount);
            PlayerPrefsManager.SetObject(TimeStampKey, DateTime.Now + GameSettings.FreeSpinDuration);
            PlayerPrefsManager.SetBool(PrizeWheelReward.FreeSpinAvailableKey, false);
            PlayerPrefsManager.SetBool(PrizeWheelReward.FreeSpinButtonActiveKey, false);
        }

        private void ShowReward()
        {
            if (resultLabel && prize != null)
            {
                resultLabel.text = prize.CanHaveAmount ? "+" + amount.IntToStringCulture() : prize.DisplayName;
            }

            AudioManager.Play("Gaming-Add Point");
        }

        private void HandleHidden()
        {
            if (!spun)
            {
                PlayerPrefsManager.SetBool(PrizeWheelReward.FreeSpinAvailableKey, true);
            }
        }
    }
}

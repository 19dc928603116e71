/*
 * Shows a five-day cycle of login rewards and pays the current day's coins when the collect button
 * is pressed. Show stores the day count and the collect callback. From these, UpdateData works out
 * which slots are past, today or upcoming, and whether today is the chest day, a nonzero multiple
 * of interval. The click handler is also reached through the default action and escape. It
 * disables the button, then either pays at once or plays the chest animation and pays after a
 * delay. AddReward credits the coins, runs the callback and passes the amount to
 * DailyLoginRewardDialogue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using elbeRo;
using elbeRo.Audio;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Localization;
using UnityEngine;

namespace CYVATRA.UI.Dialogues
{
	public sealed class DailyLoginBonusDialogue : AbstractDialog<DailyLoginBonusDialogue>
	{
		/// <summary>
		/// Inspector wiring for one day slot in the row; UpdateData enables, dims and relabels
		/// these parts per slot.
		/// </summary>
		[Serializable]
		public struct Day
		{
			public string name;
			public UISprite coins, background, tick;
			public UILabel day, coinsLabel;
			public GameObject selection;
		}


		#region Inspector Variables

		[SerializeField]
		private UILabel descriptionLabel;
		[SerializeField]
		private GameObject collectButton;
		[SerializeField]
		private UILabel specialDayLabel;
		[SerializeField]
		private GameObject specialDayChest;
		[SerializeField]
		private Animator chestAnimator;
		[SerializeField]
		private ParticleSystem chestOpenParticles;
		[SerializeField]
		private GameObject topSlot;
		[SerializeField]
		private GameObject bottomSlot;
		[SerializeField]
		private List<Day> daySlots = new List<Day>();
		[SerializeField]
		private float stayOpenAfterAnimation = 2f;

		#endregion

		#region Private Variables

		/// <summary>
		/// Coin amounts indexed by day minus one, so day 1 pays 250 and day 5 pays 3000; lookups
		/// past the end yield 0 and fall back to defaultReward or specialReward.
		/// </summary>
		List<int> rewardsTable = new List<int> {
			250,
			500,
			750,
			1000,
			3000
		};

		int defaultReward = 1000;
		int specialReward = 3000;
		int interval = 5;

		Action onCollect;
		int currentDay = 0;
		/// <summary>
		/// True while topSlot and bottomSlot hold swapped positions, so repeated UpdateData calls
		/// swap only once and swap back on a normal day.
		/// </summary>
		bool swapped;

		#endregion

		public void Show(int currentDay, Action onCollect)
		{
			this.currentDay = currentDay;
			this.onCollect = onCollect;
			ShowInternal(null);
		}

		public override void UpdateData()
		{
			// Example: currentDay 7 gives day 2 and week 6, the first day of the cycle 6 to 10;
			// currentDay 10 gives day 0, the chest day.
			int day = currentDay % interval;
			int week = currentDay - day + 1;

			bool isSpecialDay = day == 0 && currentDay != 0;

			// The first login, day 0, is treated as day 1 of week 1, so the first slot becomes
			// today.
			if (currentDay == 0) day = 1;

			if (isSpecialDay)
			{
				if (!swapped)
				{
					Vector3 tmp = topSlot.transform.position;
					topSlot.transform.position = bottomSlot.transform.position;
					bottomSlot.transform.position = tmp;
					swapped = true;
				}

				descriptionLabel.text = Localizer.Get("treasure_day_txt");

				string specialDayText = Localizer.Get("day_daily_bonus_txt");
				specialDayText = specialDayText.Substitute(new Dictionary<string, string> { { "{DAY}", currentDay.ToString() } });
				specialDayLabel.text = specialDayText;

				// On the chest day every slot previews the following days, dimmed and unselected.
				for (int i = 0; i < daySlots.Count; i++)
				{
					string dayText = Localizer.Get("day_daily_bonus_txt");
					dayText = dayText.Substitute(new Dictionary<string, string> { { "{DAY}", (currentDay + i + 1).ToString() } });

					Day slot = daySlots[i];
					slot.day.text = dayText;
					slot.day.alpha = 0.5f;

					slot.coins.enabled = true;
					slot.coins.alpha = 0.5f;
					slot.background.enabled = false;
					slot.tick.enabled = false;

					slot.coinsLabel.enabled = true;
					slot.coinsLabel.alpha = 0.5f;

					slot.selection.SetActive(false);

					// Chest days are 5 or more, so this index is past the table and each slot
					// shows defaultReward.
					int reward = rewardsTable.ElementAtOrDefault(currentDay + i + 1);
					reward = reward != 0 ? reward : defaultReward;
					slot.coinsLabel.text = "+" + reward.IntToStringCulture();
				}
			}
			else
			{
				// Show the special day after the current day
				if (swapped)
				{
					Vector3 tmp = topSlot.transform.position;
					topSlot.transform.position = bottomSlot.transform.position;
					bottomSlot.transform.position = tmp;
					swapped = false;
				}

				string specialRewardText = Localizer.Get("special_reward_txt");
				// Names the next chest day: week 6 gives 6 - 1 + 5 = 10.
				specialRewardText = specialRewardText.Substitute(new Dictionary<string, string> { { "{DAY}", (week - 1 + interval).ToString() } });
				descriptionLabel.text = specialRewardText;

				for (int i = 0; i < daySlots.Count; i++)
				{
					// First pass covers today and later days of the cycle: with day 2 and week 6,
					// slot 0 (day 6) is skipped and slot 1 (day 7) becomes today.
					if ((week + i) % interval < day) continue;

					bool isSelectedDay = (week + i) % interval == day;

					string dayText = Localizer.Get("day_daily_bonus_txt");
					dayText = dayText.Substitute(new Dictionary<string, string> { { "{DAY}", (week + i).ToString() } });
					Day slot = daySlots[i];
					slot.day.text = isSelectedDay ? Localizer.Get("today_daily_bonus_txt") : dayText;
					slot.day.alpha = isSelectedDay ? 1f : 0.5f;

					slot.coins.enabled = true;
					slot.coins.alpha = isSelectedDay ? 1f : 0.5f;
					slot.background.enabled = false;
					slot.tick.enabled = false;

					slot.coinsLabel.enabled = true;
					slot.coinsLabel.alpha = isSelectedDay ? 1f : 0.5f;

					slot.selection.SetActive(isSelectedDay);

					// Same index AddReward uses for that day, so the preview matches the payout:
					// day 2 reads entry 1, which is 500.
					int reward = rewardsTable.ElementAtOrDefault(week + i - 1);
					reward = reward != 0 ? reward : defaultReward;
					slot.coinsLabel.text = "+" + reward.IntToStringCulture();
				}

				// Second pass marks the days already collected in this cycle with the tick and
				// background and hides their coins.
				for (int i = 0; i < daySlots.Count; i++)
				{
					if ((week + i) % interval >= day) continue;

					string dayText = Localizer.Get("day_daily_bonus_txt");
					dayText = dayText.Substitute(new Dictionary<string, string> { { "{DAY}", (week + i).ToString() } });
					Day slot = daySlots[i];
					slot.day.text = dayText;
					slot.day.alpha = 1f;

					slot.coins.enabled = false;
					slot.coins.alpha = 1f;
					slot.background.enabled = true;
					slot.tick.enabled = true;

					slot.coinsLabel.enabled = false;
					slot.coinsLabel.alpha = 1f;

					slot.selection.SetActive(false);
				}

				string specialDayText = Localizer.Get("day_daily_bonus_txt");
				specialDayText = specialDayText.Substitute(new Dictionary<string, string> { { "{DAY}", (week - 1 + interval).ToString() } });
				specialDayLabel.text = specialDayText;
			}

			// Re-enabled on every refresh because the click handler disables the collider.
			if (collectButton)
			{
				collectButton.GetComponent<Collider>().enabled = true;
				UIEventListener.Get(collectButton).onClick = HandleCollectButtonClickedEvent;
			}
		}

		void HandleCollectButtonClickedEvent(GameObject go)
		{
			// Disabling the collider blocks a second collection, and PerformDefaultAction and
			// HandleEscapeEvent check it before resending the click.
			if (collectButton != null) collectButton.GetComponent<Collider>().enabled = false;
			int day = currentDay % interval;
			bool isSpecialDay = day == 0 && currentDay != 0;
			if (isSpecialDay)
			{
				chestAnimator.SetBool("Open", true);

				// This is the length of the state playing on layer 0 at this moment. The sound
				// plays at half of it, and the reward follows after the full length plus
				// stayOpenAfterAnimation.
				float currPlaytime = chestAnimator.GetCurrentAnimatorStateInfo(0).length;

				if (chestOpenParticles) chestOpenParticles.Play();

				elbeRo.General.Coroutine.Create(WaitAndPlaySound(currPlaytime / 2f));
				elbeRo.General.Coroutine.Create(WaitAndRewardPlayer(currPlaytime + stayOpenAfterAnimation));
			}
			else
			{
				AddReward();
			}
		}

		IEnumerator WaitAndRewardPlayer(float delay)
		{
			yield return new WaitForSeconds(delay);
			AddReward();
		}

		IEnumerator WaitAndPlaySound(float delay)
		{
			yield return new WaitForSeconds(delay);
			AudioManager.Play("Gaming-Add Point");
		}

		void AddReward()
		{
			int day = currentDay % interval;
			// Example: currentDay 0 or 1 reads entry 0 (250) and 5 reads entry 4 (3000). For 10
			// the index is past the end, so it gets 0 and then specialReward, since 10 % 5 is 0.
			// For 7 it gets defaultReward.
			int reward = rewardsTable.ElementAtOrDefault(Math.Max(currentDay, 1) - 1);
			if (reward == 0) reward = day == 0 ? specialReward : defaultReward;

			LocalPlayer.AddCredits(reward, MoneyType.Coin, SpilGames.Unity.Helpers.PlayerData.PlayerDataUpdateReasons.DailyBonus, "GameStart");
			// The callback runs before Hide, and the reward dialog opens from the hide callback
			// with the amount just paid.
			if (onCollect != null) onCollect();
			Hide(() => DailyLoginRewardDialogue.Instance.Show(reward));
		}

		protected override void PerformDefaultAction()
		{
			// Resends the click only while the button is still collectable.
			if (collectButton.GetComponent<Collider>().enabled) collectButton.SendMessage("OnClick");
		}

		protected override void HandleEscapeEvent()
		{
			if (collectButton.GetComponent<Collider>().enabled) collectButton.SendMessage("OnClick");
		}
	}
}

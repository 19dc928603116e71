/*
 * Chooses which shop offer follows a finished level and tracks the costume try-out, a turn with a
 * costume that is not yet unlocked. TryShowPromotion tries offers in a fixed order. Each helper
 * that succeeds writes a menu name into the ref argument and, apart from the surprise chest, puts
 * its item into CurrentShopItem with TemptBuyOfferMode set for the buy menu to read. Try-out use
 * is kept in PlayerPrefs as a count and a last-use time, and the count resets once the day
 * changes. FinishTryOutMode and ExitTryOutMode both mark the costume as tried, but only
 * ExitTryOutMode clears it and re-applies the current costume.
 */
namespace CYVATRA.Shop
{
	using elbeRo.Singleton;
	using elbeRo.UI.Window;
	using CYVATRA.Game.Costumes;
	using CYVATRA.GameLogic;
	using CYVATRA.Level;
	using CYVATRA.Platform.IAP.Components;
	using CYVATRA.Shop.Packages;
	using CYVATRA.Shop.Packages.Unlockables;
	using CYVATRA.UI;
	using CYVATRA.UI.Shop;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	public static class ShopManager
	{
		private static CostumeItem currentTryOutCostume;

		public static AbstractUnlockable CurrentShopItem {
			get;
			set;
		}

		public static bool TemptBuyOfferMode {
			get;
			set;
		}

		public static CostumeItem CurrentTryOutCostume {
			get {

				return ShopManager.currentTryOutCostume;
			}
			// Setting a non-null costume uses up one try-out and stamps the time; setting null
			// changes neither, so clearing a try-out gives no use back.
			set {
				if (value != null) {
					ShopManager.UsedTryOutAmount++;
					ShopManager.LastTryOutTime = DateTime.Now;
				}
				ShopManager.currentTryOutCostume = value;
			}
		}

		public static int UsedTryOutAmount {
			get {
				DateTime lastTryOutTime = ShopManager.LastTryOutTime;
				// The count is kept only if the last try-out's day of year and its year are both
				// not earlier than today's. Example: last use on day 40 and today day 41 of the
				// same year gives 40 >= 41 false, so the count resets. Last use on day 300 of the
				// previous year and today day 5 passes the day test but fails the year test, so it
				// resets too.
				bool keepCount = lastTryOutTime.DayOfYear >= DateTime.Now.DayOfYear;
				if (keepCount) {
					lastTryOutTime = ShopManager.LastTryOutTime;
					keepCount = (lastTryOutTime.Year >= DateTime.Now.Year);
				}
				if (!keepCount) {
					// The reset goes through the setter before the read below, so the caller
					// already gets the zeroed value.
					ShopManager.UsedTryOutAmount = 0;
				}
				return PlayerPrefs.GetInt("TryOutCount", 0);
			}
			set {
				PlayerPrefs.SetInt("TryOutCount", value);
			}
		}

		public static DateTime LastTryOutTime {
			get {
				// Written with DateTime.ToString and read back with DateTime.Parse, both in the
				// current culture; with no saved key the text of DateTime.MinValue is parsed,
				// which always leads to a reset.
				return DateTime.Parse(PlayerPrefs.GetString("LastTryOutTime", DateTime.MinValue.ToString()));
			}
			set {
				PlayerPrefs.SetString("LastTryOutTime", value.ToString());
			}
		}

		public static bool CanUseTryOut {
			get {
				// A setting of -1 means unlimited. Example: limit 3 with 3 used gives false; limit
				// -1 gives true at any count.
				return ShopManager.UsedTryOutAmount < GameSettings.TryOutsPerDay || GameSettings.TryOutsPerDay == -1;
			}
		}

		public static LevelCompletePromotion NextPromotion {
			get {
				// The promotion type cycles with the number of played levels. Example: interval 4
				// and 10 levels played pick entry 10 % 4 = 2, so PromotionTypeOrder needs at least
				// ShowPromotionInterval entries.
				return GameSettings.PromotionTypeOrder[LocalPlayer.PlayedLevelCount % GameSettings.ShowPromotionInterval];
			}
		}

		public static bool LuckyChestRewardsAvailable {
			get {
				int matchingPrizeCount = 0;
				List<AbstractPrizeItem> prizeItems = PrizeItemDatabase.GetPrizeItems();
				if (prizeItems.Count > 0) {
					prizeItems.Sort((AbstractPrizeItem a, AbstractPrizeItem b) => a.CoinPrice.CompareTo(b.CoinPrice));
					// The prize type is drawn again on every read: a roll at or above the costume
					// probability counts dress-up items, below it counts costumes. Example:
					// probability 0.3 and roll 0.5 count dress-up items, so two reads in a row can
					// disagree.
					bool useDressItem = UnityEngine.Random.value >= GameSettings.SurpriseChestCostumePropability;
					matchingPrizeCount = prizeItems.Count(r => r.RewardType == (useDressItem ? PrizeRewardType.DressUpItem : PrizeRewardType.Costume));
				}
				return matchingPrizeCount >= 2;
			}
		}

		public static CostumeItem GetTryOutCostume(bool random = true, bool getRecommended = false) {
			float speed = CostumeManager.CurrentCostume.Speed;
			float airTime = CostumeManager.CurrentCostume.AirTime;
			List<CostumeItem> candidates;
			GameSettings.TryGetList<CostumeItem>("CostumeShop", out candidates);
			// A candidate must beat the worn costume in speed and in airtime by at least the
			// thresholds. It must also allow a try-out and not be unlocked, already tried, the
			// current try-out or, when getRecommended is set, already shown as recommended.
			candidates.RemoveAll(c => ((getRecommended && c.WasShownAsRecommendedCostume) || !c.CanTryOut) || ((((c.UsedTryOut || c.IsUnlocked) || (c.UnlockedByIAP || c.UnlockedExclusive)) || ((c == CurrentTryOutCostume) || (c.Speed < speed + GameSettings.TryOutSpeedTreshold))) || (c.AirTime < airTime + GameSettings.TryOutAirtimeThreshold)));
			if (CurrentTryOutCostume) {
				// While a try-out is running, a new candidate must also be strictly better than it
				// in both stats.
				candidates.RemoveAll(c => (c.Speed <= CurrentTryOutCostume.Speed) || (c.AirTime <= CurrentTryOutCostume.AirTime));
			}
			// Sorted by speed ascending, so the non-random path returns the slowest costume that
			// still qualifies.
			candidates.Sort((CostumeItem a, CostumeItem b) => a.Speed.CompareTo(b.Speed));
			if (candidates.Count <= 0) {
				return null;
			}
			if (!random) {
				return candidates[0];
			}
			int index = UnityEngine.Random.Range(0, candidates.Count);
			return candidates[index];
		}

		/// <summary>
		/// Tries to the show promotion.
		/// </summary>
		/// <returns><c>true</c>, if show promotion worked, <c>false</c> otherwise.</returns>
		/// <param name="nextMenu">Next menu.</param>
		public static bool TryShowPromotion (ref string nextMenu)
		{
			bool shown = false;

			// A pending try-out discount wins, then a limited deal tied to the level, then the
			// scheduled pack or chest, and tempt-buy is the fallback.
			if (ShopManager.CurrentTryOutCostume != null && ShopManager.TryShowTryOutDiscount(ref nextMenu))
			{
				shown = true;
			}
			else if (LimitedItemManager.Instance && LevelManager.CurrentLevelResult != null && LimitedItemManager.Instance.TryShowOffer(LevelManager.CurrentLevelResult.Level as RegularLevelData, ref nextMenu))
			{
				shown = true;
			}
			else
			{
				LevelCompletePromotion nextPromotion = NextPromotion;
				if (nextPromotion == LevelCompletePromotion.PackPromotion)
				{
					shown = ShopManager.TryShowPackPromotion(ref nextMenu);
				}
				else
				{
					if (nextPromotion == LevelCompletePromotion.SurpriseChest)
					{
						shown = ShopManager.TryShowLuckyChests(ref nextMenu);
					}
				}
			}
			// Tempt-buy also runs when an earlier branch was chosen but found nothing, for example
			// a pack promotion with no previewable package.
			if (!shown)
			{
				shown = ShopManager.TryShowTemptBuy(ref nextMenu);
			}
			return shown;
		}

		/// <summary>
		/// Shows the promotion deal preview.
		/// </summary>
		public static void ShowPromotionDealPreview()
		{
			// Unlike TryShowPromotion, this opens the buy menu itself behind a camera fade instead
			// of handing back a menu name.
			PromotionDealComponent component = LocalPlayer.CurrentDealPromotion.GetComponent<PromotionDealComponent>();
			AbstractUnlockable targetUnlockable = component.TargetUnlockable;

			if (targetUnlockable)
			{
				ShopManager.CurrentShopItem = targetUnlockable;
				ShopManager.TemptBuyOfferMode = true;

				CameraFade.FadeIn(delegate
				{
					if (MonoBehaviourSingleton<MenuManager>.Instance.CurrentMenu is UIShopBuyMenu)
					{
						// An open buy menu is closed at once so ShopBuy is activated afresh for
						// the new item, and the offer flag is set again after that close.
						MonoBehaviourSingleton<MenuManager>.Instance.DeactivateMenuImmediately(MonoBehaviourSingleton<MenuManager>.Instance.CurrentMenu);
						ShopManager.TemptBuyOfferMode = true;
					}

					MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu("ShopBuy", delegate
					{
						CameraFade.FadeOut(null);
					}, MenuDeactivationType.Deactivate);
				});
			}
			else
			{
				Debug.LogWarning("Trying to open an incompatible IAP item as a promotion deal: " + component.DealItem.name);
			}
		}
		/// <summary>
		/// Finises the try out mode.
		/// </summary>
		public static void FinishTryOutMode ()
		{
			// The costume stays in CurrentTryOutCostume with its discount on, so the next
			// TryShowPromotion offers it through TryShowTryOutDiscount.
			if (ShopManager.CurrentTryOutCostume)
			{
				ShopManager.CurrentTryOutCostume.UsedTryOut = true;
				ShopManager.CurrentTryOutCostume.UseTryOutDiscount = true;
			}
		}
		
		/// <summary>
		/// Exits the try out mode.
		/// </summary>
		public static void ExitTryOutMode ()
		{
			// Exiting turns the discount off and clears the try-out, then re-applies
			// CostumeManager.CurrentCostume.
			if (ShopManager.CurrentTryOutCostume)
			{
				ShopManager.CurrentTryOutCostume.UsedTryOut = true;
				ShopManager.CurrentTryOutCostume.UseTryOutDiscount = false;
				ShopManager.CurrentTryOutCostume = null;

				CostumeManager.SetCostume(CostumeManager.CurrentCostume);
			}
		}

		private static bool TryShowTryOutDiscount (ref string nextMenu)
		{
			if (ShopManager.CurrentTryOutCostume != null)
			{
				nextMenu = "ShopBuy";
				ShopManager.CurrentShopItem = ShopManager.CurrentTryOutCostume;
				
				ShopManager.TemptBuyOfferMode = true;
				return true;
			}
			else
			{
				return false;
			}
		}

		private static bool TryShowPackPromotion (ref string nextMenu)
		{
			// An active deal whose component has no target unlockable returns false without trying
			// the ordered list.
			if (LocalPlayer.DealPromotionActive)
			{
				PromotionDealComponent component = LocalPlayer.CurrentDealPromotion.GetComponent<PromotionDealComponent>();
				AbstractUnlockable targetUnlockable = component.TargetUnlockable;
				if (targetUnlockable)
				{
					nextMenu = "ShopBuy";
					
					ShopManager.CurrentShopItem = targetUnlockable;
					
					ShopManager.TemptBuyOfferMode = true;
					return true;
				}
			}
			else
			{
				if (!GameSettings.AnyPromotionBought)
				{
					List<BasicPackage> orderedPromotionItems = GameSettings.OrderedPromotionItems;
					// Starts after the last shown package and wraps around, visiting Count - 1
					// entries, so the last shown one is skipped. Example: 4 packages with last
					// index 2 visit indices 3, 0, 1; with a single package the loop never runs.
					for (int i = LocalPlayer.LastShownPromotionIndex + 1; i < LocalPlayer.LastShownPromotionIndex + orderedPromotionItems.Count; i++)
					{
						int index = i % orderedPromotionItems.Count;
						if (orderedPromotionItems[index].AllowPreview)
						{
							nextMenu = "ShopBuy";
							ShopManager.CurrentShopItem = orderedPromotionItems[index];

							ShopManager.TemptBuyOfferMode = true;
							LocalPlayer.LastShownPromotionIndex = index;
							return true;
						}
					}
				}
			}
			return false;
		}

		private static bool TryShowLuckyChests (ref string nextMenu)
		{
			// Only the menu name is set; CurrentShopItem and TemptBuyOfferMode keep their values.
			if (GameSettings.ShowSurpriseChest && ShopManager.LuckyChestRewardsAvailable)
			{
				nextMenu = "SurpriseChestMenu";
				return true;
			}
			return false;
		}

		private static bool TryShowTemptBuy (ref string nextMenu)
		{
			List<CostumeItem> shopCostumes;
			GameSettings.TryGetList<CostumeItem>("CostumeShop", out shopCostumes);
			List<CostumeItem> temptCostumes = shopCostumes.FindAll(c => c.CanBeTemptOffer);
			if (temptCostumes.Count > 0)
			{
				// Sorted by coin price ascending, so the last element is the most expensive
				// costume allowed as a tempt offer, and it is marked as shown.
				temptCostumes.Sort((CostumeItem a, CostumeItem b) => a.CoinPrice.CompareTo(b.CoinPrice));
				nextMenu = "ShopBuy";
				ShopManager.CurrentShopItem = temptCostumes[temptCostumes.Count - 1];
				(ShopManager.CurrentShopItem as CostumeItem).TemptBuyOfferShown = true;

				ShopManager.TemptBuyOfferMode = true;
				return true;
			}
			return false;
		}

	}
}

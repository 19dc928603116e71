/*
 * Drives in-app purchases through IAPManager and GoogleIABStandIn, where CompleteNextPurchase
 * marks the next purchase of a sku as paid and any other purchase ends as cancelled. Each test
 * starts at the main menu with StartAtMainMenu, then taps through menus with Run or calls
 * IAPManager directly. It checks coins, unlocked items, the ads state, the current menu, screen
 * text from Screens.Describe and the recorded events. Offer tests adjust the player prefs that
 * hold offer times, or set LevelManager.CurrentLevelResult, and then call
 * ShopManager.TryShowPromotion to see which menu it chooses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVATRA;
using CYVATRA.Ads;
using CYVATRA.Game.Costumes;
using CYVATRA.Level;
using CYVATRA.Platform.IAP;
using CYVATRA.PowerUp;
using CYVATRA.Score;
using CYVATRA.Shop;
using CYVATRA.Shop.Packages;
using CYVATRA.UI.Menu;
using CYVATRA.UI.Shop;
using elbeRo.Platform;
using elbeRo.UI.Window;
using Host;
using Host.Assets;
using Host.Scenes;
using Prime31;
using SpilGames.Unity;
using UnityEngine.Hosting;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Buying with real money against the store stand-in (nobody pays unless the test's own call
    /// says so), restoring, and the offers: deal of the day, limited deals, timed packs and the
    /// promotion after a level.
    /// </summary>
    public class StoreTests : GameTest
    {
        /// <summary>
        /// Looked up by PackageName on every read, so it always reflects the package's current
        /// unlock and purchase state.
        /// </summary>
        private static BasicPackage Starter { get { return PackageDatabase.FindPackage(p => p.PackageName == "StarterPack"); } }

        /// <summary>
        /// True when any recorded event has this name and a "skuId" parameter equal to sku;
        /// object.Equals compares the values, not references.
        /// </summary>
        private static bool Sent(string name, string sku)
        {
            return Spil.Instance.SentEvents.Any(e => e.Name == name && Equals(e.Parameters["skuId"], sku));
        }

        /// <summary>
        /// Starts with an empty store (the store manager lives on between tests, so it reads the
        /// empty inventory again) and closes the daily prize wheel.
        /// </summary>
        private static void StartAtMainMenu()
        {
            // Scenes are registered before Start. Engine.Run then waits one action's worth of
            // frames so the menu and prize wheel are up before Close is tapped.
            SceneSetup.RegisterAll();
            IAPManager.Instance.RestoreTransactions();
            SceneSetup.Start();
            Engine.Run(Commands.FramesPerAction);
            Run("tap Close");
        }

        [Fact]
        public void CoinPackIsNotPaidByTheStandInAndGrantsItsCoinsOnceTheStoreCompletesIt()
        {
            StartAtMainMenu();
            Run("tap Start");
            Run("tap AddCoins");
            Assert.Equal("MoreCoinsOffer", Menu);
            Assert.Contains("5,000 | 0,99 €", Screens.Describe());

            // No paid purchase is queued, so it ends cancelled: no coins, the failure is logged,
            // iapFailed is sent, ads stay on and the offer menu stays open.
            Run("tap CoinsSmall");
            Assert.Equal(0, Coins);
            Assert.Contains("IAP: purchase of coins_small ended without payment: User canceled", Log.ToString());
            Assert.True(Sent("iapFailed", IAPAssets.CoinsSmall));
            Assert.False(AdsManager.AllAdsDisabled);
            Assert.Equal("MoreCoinsOffer", Menu);

            // Paid this time: 5,000 coins are granted. A consumable pack leaves Owned empty, and
            // the purchase switches all ads off.
            GoogleIABStandIn.CompleteNextPurchase(IAPAssets.CoinsSmall);
            Run("tap CoinsSmall");
            Assert.Equal(5000, Coins);
            Assert.Empty(GoogleIABStandIn.Owned);
            Assert.True(Sent("iapPurchased", IAPAssets.CoinsSmall));
            Assert.True(AdsManager.AllAdsDisabled);
            // The store closes once the purchase succeeded.
            Assert.Equal("WorldSelection", Menu);

            // A consumed pack can be bought again; a restore gives no coins for it.
            GoogleIABStandIn.CompleteNextPurchase(IAPAssets.CoinsSmall);
            // Second purchase: 5,000 + 5,000 = 10,000. The restore right after adds nothing,
            // because consumed packs are not owned.
            IAPManager.Instance.PurchaseItem(IAPAssets.CoinsSmall);
            IAPManager.Instance.RestoreTransactions();
            Assert.Equal(10000, Coins);
            Assert.Empty(Errors);
        }

        [Fact]
        public void CoinOfferEndsOnceBoughtAndTheStoreOpensWithoutIt()
        {
            StartAtMainMenu();
            Run("tap Start");
            Run("tap AddCoins");
            Assert.Equal("MoreCoinsOffer", Menu);
            // The offer pack grants 25,000 coins. Afterwards GetMoreCoinsMenu returns "MoreCoins",
            // so AddCoins opens the plain store.
            GoogleIABStandIn.CompleteNextPurchase(IAPAssets.CoinsOffer);
            Run("tap CoinsOffer");
            Assert.Equal(25000, Coins);
            Assert.Equal("MoreCoins", UIPurchaseCreditsButtonOffer.GetMoreCoinsMenu());

            Run("tap AddCoins");
            Assert.Equal("MoreCoins", Menu);
            Assert.Empty(Errors);
        }

        [Fact]
        public void DoublerRemoveAdsAndPackGrantTheirItemsAndARestoreGrantsThemAgainWithoutCoins()
        {
            StartAtMainMenu();
            Run("tap Start");
            Run("tap AddCoins");
            // Three non-consumables are bought: the doubler through the menu, and remove-ads and
            // the starter pack through the parental-gate call.
            GoogleIABStandIn.CompleteNextPurchase(IAPAssets.CoinDoubler);
            Run("tap CoinDoubler");
            Assert.True(IAPManager.HasCoinDoubler);
            GoogleIABStandIn.CompleteNextPurchase(IAPAssets.RemoveAds);
            IAPManager.Instance.PurchaseItemParentalGate(IAPAssets.RemoveAds);
            GoogleIABStandIn.CompleteNextPurchase(IAPAssets.StarterPack);
            IAPManager.Instance.PurchaseItemParentalGate(IAPAssets.StarterPack);
            Assert.True(AdsManager.AllAdsDisabled);
            Assert.True(Starter.IsUnlocked);
            Assert.True(CostumeDatabase.GetCostumeItem(12).IsUnlocked);
            // All 5,000 coins come from the starter pack; neither the doubler nor remove-ads
            // grants coins.
            Assert.Equal(5000, Coins);
            // Owned things stay with the store: bought once, they cannot be bought again.
            Assert.Equal(3, GoogleIABStandIn.Owned.Count);
            // An owned item reports CanPurchase false.
            Assert.False(IAPItemDatabase.GetIAPItemBySku(IAPAssets.CoinDoubler).CanPurchase);

            // Another device: nothing saved, the same store account.
            PlayerPrefsManager.DeleteAll();
            // Restart reloads the game with the cleared prefs, so the prize wheel shows again and
            // must be closed.
            Restart();
            Engine.Run(Commands.FramesPerAction);
            Run("tap Close");
            Assert.False(IAPManager.HasCoinDoubler);
            Run("tap Options");
            // The restore grants the three owned items again and sends iapRestored, but adds no
            // coins, so Coins stays 0.
            Run("tap Restore");
            Assert.True(IAPManager.HasCoinDoubler);
            Assert.True(AdsManager.AllAdsDisabled);
            Assert.True(Starter.IsUnlocked);
            Assert.True(CostumeDatabase.GetCostumeItem(12).IsUnlocked);
            Assert.Equal(0, Coins);
            Assert.True(Sent("iapRestored", IAPAssets.StarterPack));
            Assert.Empty(Errors);
        }

        [Fact]
        public void CostumeWorldAndPowerUpItemsUnlockTheirCostumeWorldAndPowerUp()
        {
            StartAtMainMenu();
            // After the costume purchase one action's worth of frames leaves the Shop menu open,
            // with costume Albert_28 unlocked.
            GoogleIABStandIn.CompleteNextPurchase(IAPAssets.Albert);
            IAPManager.Instance.PurchaseItemParentalGate(IAPAssets.Albert);
            Engine.Run(Commands.FramesPerAction);
            Assert.Equal("Shop", Menu);
            Assert.True(CostumeDatabase.GetCostumeItem(CostumeId.Albert_28).IsUnlocked);

            // The world item adds 1,000 coins and marks world 2 as pending unlock.
            GoogleIABStandIn.CompleteNextPurchase(IAPAssets.Harbour);
            IAPManager.Instance.PurchaseItemParentalGate(IAPAssets.Harbour);
            Assert.Equal(1000, Coins);
            Assert.True(CYVATRA.World.WorldDatabase.GetWorld(2).IsPendingUnlock);

            PowerUpManager powerUps = PowerUpManager.Instance;
            GoogleIABStandIn.CompleteNextPurchase(IAPAssets.DoubleJump);
            IAPManager.Instance.PurchaseItemParentalGate(IAPAssets.DoubleJump);
            Assert.True(powerUps.OwnsPowerUp(PowerUpType.DoubleJump));
            Assert.Empty(Errors);
        }

        [Fact]
        public void DealOfTheDayRunsADayAndIsBoughtFromItsPreview()
        {
            StartAtMainMenu();
            // The deal starts on launch and runs 24 hours. Its remaining time is just under that,
            // shown on the main menu as 23:59:5x.
            Assert.True(LocalPlayer.DealPromotionActive);
            Assert.Equal(IAPAssets.Deal, LocalPlayer.CurrentDealPromotion.Sku);
            Assert.InRange(LocalPlayer.DealRemainingTime.TotalHours, 23.9, 24.0);
            Assert.Contains("Deal | 23:59:5", Screens.Describe());
            Assert.Contains("Deal of the day: starter pack", Screens.Describe());

            // The preview lists the pack, its coins, the deal price and the regular price.
            Run("tap Deal");
            Assert.Equal("ShopBuy", Menu);
            Assert.Contains("Starter pack | 5,000 | 1,99 € | 3,99 €", Screens.Describe());
            // Not paid: the shop opens anyway and the pack stays locked.
            Run("tap Buy");
            // Paid or not, the preview gives way to the shop.
            Assert.Equal("Shop", Menu);
            Assert.False(Starter.IsUnlocked);

            // Escape returns to the main menu, where Deal can be tapped again, this time with a
            // paid purchase queued.
            Run("key Escape");
            GoogleIABStandIn.CompleteNextPurchase(IAPAssets.Deal);
            Run("tap Deal");
            Run("tap Buy");
            // Bought at the deal: the pack is unlocked, 5,000 coins are granted and the deal is
            // over.
            Assert.True(Starter.IsUnlocked);
            Assert.Equal(5000, Coins);
            Assert.False(LocalPlayer.DealPromotionActive);

            Run("key Escape");
            Assert.DoesNotContain("Deal of the day", Screens.Describe());
            Assert.Empty(Errors);
        }

        [Fact]
        public void ExpiredDealIsNoLongerOffered()
        {
            StartAtMainMenu();
            // With the stored end time one second in the past, DealPromotionActive is false at
            // once, and the main menu reached by Start and Escape no longer offers the deal.
            PlayerPrefsManager.SetObject("DealPromotionEndTime", DateTime.Now.AddSeconds(-1));
            Assert.False(LocalPlayer.DealPromotionActive);
            Run("tap Start");
            Run("key Escape");
            Assert.DoesNotContain("Deal of the day", Screens.Describe());
        }

        [Fact]
        public void LimitedDealStartsAfterItsLevelAndCountsDownOnItsOfferAndInTheSales()
        {
            StartAtMainMenu();
            // Limited item 1 is the Viking deal; its deal has not started yet.
            ShopLimitedItem viking = LimitedItemManager.Instance.GetItemById(1);
            Assert.False(viking.IsDealStarted());

            // The level it belongs to (the third of the Lagoon) is finished.
            LevelManager.CurrentLevelResult = new RegularLevelResult(LevelDatabase.GetAllLevel<RegularLevelData>().Single(l => l.LevelId == 3), 100, 1, true);
            string next = "Shop";
            // next is passed by ref and changed from "Shop" to the limited offer's menu. The call
            // also starts the deal.
            Assert.True(ShopManager.TryShowPromotion(ref next));
            Assert.Equal("ShopLimitedBuy", next);
            Assert.True(viking.IsDealStarted());
            MenuManager.Instance.ActivateMenu(next, null, MenuDeactivationType.Deactivate);
            Engine.Run(Commands.FramesPerAction);
            // The offer screen shows the deal's 48-hour countdown, either in full or just under
            // it.
            Assert.Matches(@"ShopLimitedBuy: Limited deal \| Back \| The Viking \| The Viking costume and 2,000 coins \| 2,99 € \| 0,99 € \| 2,000 \| (48:00:00|47:59:\d\d)", Screens.Describe());

            // Not bought: the shop's sales show it with the other offers.
            Run("tap Offer/Buy");
            Assert.Equal("Shop", Menu);
            Assert.Matches(@"Sales \| The Viking .* \| (48:00:00|47:59:\d\d) \| .* \| Starter pack", Screens.Describe());
            Assert.False(CostumeDatabase.GetCostumeItem(11).IsUnlocked);

            // Paid in the Sales (the outfits grid inactive behind them): its costume, worn, and its coins.
            GoogleIABStandIn.CompleteNextPurchase(IAPAssets.Viking);
            // Engine.Run(30) gives the purchase, the costume change and the refresh of the sales
            // time to finish before the checks.
            Run("tap LimitedDeal/Buy");
            Engine.Run(30);
            // The Viking costume (11) is worn and its 2,000 coins are granted, and the offer has
            // left the sales.
            Assert.Equal(11, CostumeManager.CurrentCostume.CostumeId);
            Assert.Equal(2000, Coins);
            Assert.DoesNotContain("The Viking", Screens.Describe());

            // Once started it is not shown again after its level.
            next = "Shop";
            ShopManager.TryShowPromotion(ref next);
            Assert.NotEqual("ShopLimitedBuy", next);
            Assert.Empty(Errors);
        }

        [Fact]
        public void TimedOffersCountDownInTheSalesAndLeaveThemWhenTheirTimeIsUp()
        {
            StartAtMainMenu();
            // Seconds since 1970 in UTC, the unit of the LimitedDealStartTime1 pref.
            int now = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
            PlayerPrefsManager.SetInt("LimitedDealStartTime1", now + 60);
            // With the start stored as now + 60, the Viking's countdown reads about one minute
            // (00:00:xx or 00:01:xx).
            AbstractShopMenu.ActivateMenuWithCategory(ShopCategoryType.Sale);
            Engine.Run(Commands.FramesPerAction);
            // The pack's three days start when it is first shown.
            Assert.Matches(@"The Viking .* \| 00:0[01]:\d\d \| .* \| 2d 23:59:\d\d \| Starter pack \| 3,99 € .* \| No more ads \| 1,99 € \| Buy", Screens.Describe());

            // A start of now - 1 makes IsDurationExceeded true, and an end time one second past
            // stops the starter pack from being purchased. One batch of frames later both have
            // left the sales, and only remove-ads is still offered there.
            PlayerPrefsManager.SetInt("LimitedDealStartTime1", now - 1);
            PlayerPrefsManager.SetObject("Offer.EndTime_StarterPack", DateTime.Now.AddSeconds(-1));
            Engine.Run(Commands.FramesPerAction);
            Assert.True(LimitedItemManager.Instance.GetItemById(1).IsDurationExceeded());
            Assert.False(Starter.CanBePurchased);
            Assert.DoesNotContain("The Viking", Screens.Describe());
            Assert.DoesNotContain("Starter pack", Screens.Describe());
            Assert.Contains("No more ads", Screens.Describe());
        }

        [Fact]
        public void PromotionAfterALevelFollowsTheOrderOfTheSettings()
        {
            StartAtMainMenu();
            // Level 1 is finished and 2,000 coins are added, so there is a costume the player can
            // be tempted with.
            LevelManager.CurrentLevelResult = new RegularLevelResult(LevelDatabase.GetAllLevel<RegularLevelData>().Single(l => l.LevelId == 1), 100, 1, true);
            LocalPlayer.AddCredits(2000, MoneyType.Coin, "test", "test");

            // Played levels 0, 2, ...: tempt to buy, the dearest costume the player can be tempted with.
            string next = "Shop";
            Assert.True(ShopManager.TryShowPromotion(ref next));
            Assert.Equal("ShopBuy", next);
            Assert.True(ShopManager.TemptBuyOfferMode);
            // In tempt mode the shop item is costume 13.
            Assert.Same(CostumeDatabase.GetCostumeItem(13), ShopManager.CurrentShopItem);

            // Played levels 1, 3, ...: the pack promotion, here the deal of the day's pack.
            LocalPlayer.PlayedLevelCount = 1;
            next = "Shop";
            Assert.True(ShopManager.TryShowPromotion(ref next));
            Assert.Equal("ShopBuy", next);
            // With the deal of the day running, the pack promotion shows the starter pack.
            Assert.Same(Starter, ShopManager.CurrentShopItem);
        }
    }
}

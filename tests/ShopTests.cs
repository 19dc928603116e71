using System.Linq;
using CYVATRA;
using CYVATRA.Game.Costumes;
using CYVATRA.Game.Dolphin;
using CYVATRA.Game.DressUp;
using CYVATRA.Game.DressUp.UI;
using CYVATRA.GameLogic;
using CYVATRA.Shop;
using CYVATRA.UI.Shop;
using elbeRo.Platform;
using elbeRo.UI.Window;
using Host;
using Host.Assets;
using Host.Scenes;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Coins, the costume shop, upgrades and dress-up, from the start and through the shop's menus.
    /// </summary>
    public class ShopTests : GameTest
    {
        private static CostumeItem Costume(int id)
        {
            return CostumeDatabase.GetCostumeItem(id);
        }

        /// <summary>Starts the game, closes the daily prize wheel and opens the shop.</summary>
        private static void StartInShop(int coins)
        {
            SceneSetup.Start();
            Engine.Run(Commands.FramesPerAction);
            Run("tap Close");
            if (coins > 0) Run("earn " + coins);
            Run("tap Start");
            Run("tap Shop");
            Assert.Equal("Shop", Menu);
        }

        /// <summary>A tap, then the half second the trail flies before the choice takes effect.</summary>
        private static void TapAndWait(string name)
        {
            Run("tap " + name);
            Run("wait 1");
        }

        [Fact]
        public void EarnedAndSpentCoinsShowOnTheLabelSurviveARestartAndOverspendingOpensTheCoinStore()
        {
            StartInShop(500);
            Assert.Equal(500, Coins);
            Assert.StartsWith("[screen] Shop: Shop | 500 |", Screens.Describe());

            // The label follows the wallet while it shows: a deposit, then a withdrawal.
            Run("earn 250");
            Assert.StartsWith("[screen] Shop: Shop | 750 |", Screens.Describe());
            LocalPlayer.RemoveCredits(100, MoneyType.Coin, null, null, null);
            Engine.Run(1);
            Assert.StartsWith("[screen] Shop: Shop | 650 |", Screens.Describe());
            Assert.Equal(750, PlayerPrefsManager.GetInt("CreditsCoin_Deposit"));
            Assert.Equal(100, PlayerPrefsManager.GetInt("CreditsCoin_Withdraw"));

            Restart();
            Engine.Run(Commands.FramesPerAction);
            Assert.Equal(650, Coins);

            // The worn pirate's second speed step (400) costs more than the wallet holds: refused.
            Run("tap Start");
            Run("tap Shop");
            TapAndWait("Pirate");
            Run("tap UpgradeSpeed");
            Assert.Equal(350, Coins);
            Run("tap UpgradeSpeed");
            Run("wait 1");
            Assert.Equal(350, Coins);
            Assert.Equal(0.6f, Costume(2).Speed, 3);
            Assert.StartsWith("MoreCoins", Menu);
            Assert.Equal(CYVATRA.UI.Menu.UIPurchaseCreditsButtonOffer.GetMoreCoinsMenu(), Menu);
            Assert.Contains("| 350 | Back", Screens.Describe());
            Assert.Empty(Errors);
        }

        [Fact]
        public void TheShopSellsItsCostumesForCoinsAndWearsTheOwnedOnesAfterARestartToo()
        {
            StartInShop(1000);
            Assert.Equal(new[] { 0, 2, 3, 4, 28, 11, 13 }, Object.FindObjectOfType<ShopGrid>().Items.Select(i => ((ShopItem)i).Costume.CostumeId));

            // An owned costume is worn once the trail reaches the stage.
            TapAndWait("Pirate");
            Assert.Same(Costume(2), CostumeManager.CurrentCostume);
            Assert.Equal(2, Object.FindObjectOfType<ShopPreview>().GetComponent<DolphinSpawner>().CurrentCostume.CostumeId);

            // A costume for coins opens its preview: slower than the pirate (white), more air time (green).
            TapAndWait("Penguin");
            Assert.Equal("ShopBuy", Menu);
            Assert.Same(Costume(3), ShopManager.CurrentShopItem);
            SingleCostumePreview preview = Object.FindObjectOfType<SingleCostumePreview>();
            Assert.Same(Costume(3), preview.GetComponentInChildren<DolphinSpawner>().CurrentCostume);
            Assert.Contains("| 40 % | 60 % | Buy | 800 |", Screens.Describe());
            Assert.Equal(Color.white, preview.transform.Find("Buffs/Speed").GetComponent<UILabel>().color);
            Assert.Equal(Color.green, preview.transform.Find("Buffs/Airtime").GetComponent<UILabel>().color);

            TapAndWait("Buy");
            Assert.Equal("Shop", Menu);
            Assert.Equal(200, Coins);
            Assert.True(Costume(3).IsUnlocked);
            Assert.Same(Costume(3), CostumeManager.CurrentCostume);

            TapAndWait("Pirate");
            Restart();
            Engine.Run(Commands.FramesPerAction);
            Assert.Same(Costume(2), CostumeManager.CurrentCostume);
            Assert.True(Costume(3).IsUnlocked);

            // A costume dearer than the wallet: its buy button leads to the coin store (with no deal
            // of the day running, which would be offered first).
            PlayerPrefsManager.SetObject("DealPromotionEndTime", System.DateTime.Now.AddSeconds(-1));
            Run("tap Start");
            Run("tap Shop");
            TapAndWait("Golden");
            TapAndWait("Buy");
            Assert.StartsWith("MoreCoins", Menu);
            Assert.Equal(200, Coins);
            Assert.False(Costume(4).IsUnlocked);
            Assert.Empty(Errors);
        }

        [Fact]
        public void UpgradesRaiseTheWornCostumeOneStepForTheirCostUpToTheTop()
        {
            StartInShop(1000);
            TapAndWait("Pirate");
            CostumeItem pirate = Costume(2);
            Assert.Equal(ShopAssets.UpgradeCosts[5], pirate.GetNextSpeedUpgradeCosts());

            TapAndWait("UpgradeSpeed");
            Assert.Equal(0.6f, pirate.Speed, 3);
            Assert.Equal(1000 - 300, Coins);
            TapAndWait("UpgradeAirtime");
            Assert.Equal(0.6f, pirate.AirTime, 3);
            Assert.Equal(700 - 300, Coins);
            Assert.Contains("| Speed: | 400 | 60 % | Airtime: | 400 | 60 %", Screens.Describe());

            // Air time is upgraded on the costume asked for, not on the worn one.
            CostumeItem penguin = Costume(3);
            Assert.Equal(UpgradeError.None, LocalPlayer.TryUpgradeAirTime(penguin));
            Assert.Equal(0.7f, penguin.AirTime, 3);
            Assert.Equal(0.6f, pirate.AirTime, 3);
            Assert.Equal(400 - ShopAssets.UpgradeCosts[6], Coins);

            // Too few coins, and the top step.
            Assert.Equal(UpgradeError.NotEnoughCredits, LocalPlayer.TryUpgradeSpeed(pirate));
            Assert.Equal(0.6f, pirate.Speed, 3);
            Run("earn 5000");
            // No step has a cost past the top: nothing is taken, and the shop hides its buttons.
            LocalPlayer.TryUpgradeSpeed(Costume(0));
            LocalPlayer.TryUpgradeAirTime(Costume(0));
            Assert.Equal(1f, Costume(0).Speed, 3);
            Assert.Equal(5000, Coins);
            TapAndWait("Dolphin");
            Assert.Null(GameObject.Find("UpgradeSpeed"));
            Assert.Null(GameObject.Find("UpgradeAirtime"));
            Assert.Empty(Errors);
        }

        [Fact]
        public void DressUpPreviewsBuysAndSavesAccessoriesPerCostume()
        {
            StartInShop(1000);
            TapAndWait("DressUp");
            Assert.Equal("DressUpMenu", Menu);
            DressUpMenu menu = Object.FindObjectOfType<DressUpMenu>();
            CostumeEquip preview = menu.GetComponentInChildren<CostumeEquip>();
            EquipableItem hat = DressUp.GetItemByGUID("TopHat"), horn = DressUp.GetItemByGUID("Horn");

            // A locked item is only previewed.
            TapAndWait("TopHat");
            Assert.Same(hat, CurrentOn(preview, EquipSlotType.Hat));
            Assert.Null(LocalPlayer.LoadEquip(Costume(0)).GetEquippedItem(EquipSlotType.Hat));
            Assert.Contains("| Buy | 300 |", Screens.Describe());

            TapAndWait("Buy");
            Assert.True(hat.IsUnlocked);
            Assert.Equal(700, Coins);
            Assert.Same(hat, LocalPlayer.LoadEquip(Costume(0)).GetEquippedItem(EquipSlotType.Hat));

            // The horn takes the hat's place (linked slots).
            TapAndWait("Horn");
            TapAndWait("Buy");
            EquipRecord saved = LocalPlayer.LoadEquip(Costume(0));
            Assert.Same(horn, saved.GetEquippedItem(EquipSlotType.Horn));
            Assert.Null(saved.GetEquippedItem(EquipSlotType.Hat));
            Assert.Null(CurrentOn(preview, EquipSlotType.Hat));

            // A trail on the body, then None empties the tab's slots.
            TapAndWait("Trails");
            TapAndWait("Stripes");
            TapAndWait("Buy");
            Assert.Same(DressUp.GetItemByGUID("Stripes"), LocalPlayer.LoadEquip(Costume(0)).GetEquippedItem(EquipSlotType.Body));
            TapAndWait("None");
            // The tab's slots are emptied; the saved outfit falls back to the costume's own trail.
            Assert.Same(Costume(0).DefaultTrail, LocalPlayer.LoadEquip(Costume(0)).GetEquippedItem(EquipSlotType.Body));
            Assert.False(preview.IsItemEquipped(DressUp.GetItemByGUID("Stripes")));
            Assert.Equal(1000 - 300 - 200 - 150, Coins);

            // Another costume has its own outfit; the first one's comes back after a restart.
            TapAndWait("Back");
            TapAndWait("Pirate");
            TapAndWait("DressUp");
            Assert.Null(CurrentOn(menu.GetComponentInChildren<CostumeEquip>(), EquipSlotType.Horn));
            TapAndWait("Back");
            TapAndWait("Dolphin");
            Restart();
            Engine.Run(Commands.FramesPerAction);
            Run("tap Start");
            Run("tap Shop");
            TapAndWait("DressUp");
            Assert.Same(DressUp.GetItemByGUID("Horn"), CurrentOn(Object.FindObjectOfType<DressUpMenu>().GetComponentInChildren<CostumeEquip>(), EquipSlotType.Horn));
            Assert.Empty(Errors);
        }

        [Fact]
        public void DressUpShareRendersAPictureAndSavesItToTheGallery()
        {
            StartInShop(0);
            TapAndWait("DressUp");
            TapAndWait("Share");
            string picture = Assert.Single(System.IO.Directory.GetFiles(Application.persistentDataPath, "my_dolphin_show_*.jpg"));
            string saved = System.IO.Path.Combine(Application.persistentDataPath, "Gallery", System.IO.Path.GetFileName(picture));
            Assert.Equal(System.IO.File.ReadAllBytes(picture), System.IO.File.ReadAllBytes(saved));
            var image = new Texture2D(2, 2);
            Assert.True(image.LoadImage(System.IO.File.ReadAllBytes(saved)));
            Assert.Equal(Screen.width, image.width);
            Assert.Contains("| Share | Preview", Screens.Describe());
            Assert.Empty(Errors);
        }

        /// <summary>The item the costume shows in a slot.</summary>
        private static EquipableItem CurrentOn(CostumeEquip equip, EquipSlotType slot)
        {
            var slots = ShopAssets.Field<System.Collections.Generic.List<EquipSlot>>(equip, "equipSlots");
            return slots.Single(s => s.SlotType == slot).CurrentItem;
        }

        [Fact]
        public void ABalanceSavedBeforeTheLedgerSeedsTheDeposit()
        {
            SceneSetup.Start();
            PlayerPrefsManager.SetInt("CreditsCoin", 300);
            Assert.Equal(300, Coins);
            LocalPlayer.AddCredits(100, MoneyType.Coin, null, null);
            Assert.Equal(400, PlayerPrefsManager.GetInt("CreditsCoin_Deposit"));
            Assert.Equal(400, Coins);
        }
    }
}

using System;
using System.Collections.Generic;
using CYVATRA.Game.Dolphin;
using CYVATRA.Legacy;
using CYVATRA.UI;
using CYVATRA.UI.Shop;
using elbeRo.Audio;
using elbeRo.Legacy.NGUIExtensions.UI.Stretching;
using Host.Assets;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;

namespace Host.Scenes.MainMenu
{
    /// <summary>
    /// The shop ("Shop", UIShopOutfitMenu): the Outfits, Powers and Sales tabs, each a scrolled
    /// grid; the worn costume's speed and air-time bars with their upgrade buttons; the dress-up
    /// and coin buttons; the stage showing the worn costume (ShopPreview). Then the buy preview,
    /// the coin store and the dress-up menu, each in its own part.
    /// </summary>
    public static class ShopPart
    {
        public static void Build(Transform ui)
        {
            if (!Camera.main) SceneSetup.Create<Camera>("Main Camera").gameObject.tag = "MainCamera";
            SceneSetup.Create<LimitedItemManager>("LimitedItemManager").Set("limitedOffers", new List<ShopLimitedItem>());
            Shop(ui);
            ShopBuyPart.Build(ui);
            ShopCoinsPart.Build(ui);
            ShopDressUpPart.Build(ui);
        }

        /// <summary>
        /// The shop is in the scene with all its tabs shown, so that each tab's grid is found
        /// once (ShopCategory.CategoryGrid looks among active children only); it is put away
        /// when the scene has loaded, and the MenuManager shows it by its name.
        /// </summary>
        private static void Shop(Transform ui)
        {
            UIShopOutfitMenu shop = SceneSetup.Create<UIShopOutfitMenu>("Shop", ui);
            shop.gameObject.AddComponent<UIPanel>();
            Transform t = shop.transform;
            Widgets.Label("Title", t, "Shop.Title");
            Coins(t);
            ShopGrid costumes;
            ShopPowersGrid powers;
            SalesGrid sales;
            shop.Set("backButton", Widgets.Button("Back", t, "Back"))
                .Set("addCoinsButton", Widgets.Button("AddCoins", t, "AddCoins"))
                .Set("outfits", Category("Outfits", t, ShopCategoryType.Outfits, out costumes))
                .Set("powers", Category("Powers", t, ShopCategoryType.Powers, out powers))
                .Set("sales", Category("Sales", t, ShopCategoryType.Sale, out sales))
                .Set("dressUpButton", Widgets.Button("DressUp", t, "Shop.DressUp"))
                .Set("freeCoinsButton", Widgets.Button("FreeCoins", t, "Shop.FreeCoins"))
                .Set("dealPromotionButton", Widgets.Button("Deal", t, "MainMenu.Deal"));
            costumes.Set("costumePrefab", CostumeTile());
            powers.Set("gridPowerPrefab", PowerTile<ShopPowerItem>("PowerTile")).Set("gridPowerDealPrefab", PowerTile<ShopPowerBase>("PowerDealTile"));
            sales.Set("costumeShop", costumes);

            Stat(shop, t, "Speed", "speed", "speed");
            Stat(shop, t, "Airtime", "airTime", "airtime");
            shop.Set("upgradeBarSegment", SceneSetup.Create<UISprite>("Segment", t).gameObject)
                .Set("upgradeCoinEffect", Effect("UpgradeCoins"))
                .Set("upgradeSparkleEffect", Effect("UpgradeSparkle"))
                .Set("upgradeSound", ScriptableObject.CreateInstance<AudioObject>())
                .Set("upgradeTrailEffect", Trail("UpgradeTrail"))
                .Set("upgradeAirtimeEffect", Effect("UpgradeAirtime"))
                .Set("upgradeSpeedEffect", Effect("UpgradeSpeed"));

            DolphinSpawner stage = SceneSetup.Create<DolphinSpawner>("ShopStage", t);
            stage.gameObject.AddComponent<ShopPreview>().Set("Effect", Effect("WearEffect")).Set("Trail", Trail("WearTrail"));

            Action<Scene, LoadSceneMode> loaded = null;
            loaded = (scene, mode) =>
            {
                SceneManager.sceneLoaded -= loaded;
                shop.gameObject.SetActive(false);
            };
            SceneManager.sceneLoaded += loaded;
        }

        /// <summary>
        /// One skill of the worn costume: its value, a bar of segments, the paid upgrade button
        /// showing its cost and the free (video) one.
        /// </summary>
        private static void Stat(UIShopOutfitMenu shop, Transform parent, string name, string container, string field)
        {
            GameObject group = new GameObject(name + "Stat");
            group.transform.SetParent(parent, false);
            Transform g = group.transform;
            Widgets.Label(name + "Title", g, name);
            string skill = name == "Speed" ? "Speed" : "AirTime";
            GameObject upgrade = Widgets.Button("Upgrade" + name, g);
            shop.Set(container + "Container", group)
                .Set(field + "Label", Widgets.Text(name + "Value", g))
                .Set(field + "CostsLabel", Widgets.Text(name + "Cost", upgrade.transform))
                .Set("upgrade" + skill + "Button", upgrade)
                .Set("free" + skill + "Button", Widgets.Button("Free" + name, g, "Shop.Free"))
                .Set(field + "Bar", SceneSetup.Create<UIGrid>(name + "Bar", g))
                .Set(field + "Stretch", SceneSetup.Create<UISprite>(name + "Frame", g).gameObject.AddComponent<UIStretchWidget>());
        }

        /// <summary>A tab: its button and the container holding its scrolled grid.</summary>
        private static ShopCategory Category<T>(string name, Transform parent, ShopCategoryType type, out T grid) where T : UIGridExtended
        {
            GameObject tab = Widgets.Button(name, parent, "Shop." + name);
            UIShopCategoryButton button = tab.AddComponent<UIShopCategoryButton>()
                .Set("background", tab.GetComponent<UISprite>())
                .Set("inactive", ShopAssets.Sprite("Tab"))
                .Set("active", ShopAssets.Sprite("TabActive"));
            var container = new GameObject(name + "List");
            container.transform.SetParent(parent, false);
            grid = ScrolledGrid<T>(name + "Grid", container.transform);
            return new ShopCategory().Set("button", button).Set("container", container).Set("category", type);
        }

        /// <summary>A grid (UIGrid and the game's grid component) in a clipped scroll view.</summary>
        public static T ScrolledGrid<T>(string name, Transform parent) where T : Component
        {
            UIScrollView view = SceneSetup.Create<UIScrollView>(name + "View", parent);
            view.gameObject.AddComponent<UIPanel>();
            UIGrid grid = SceneSetup.Create<UIGrid>(name, view.transform);
            return grid.gameObject.AddComponent<T>();
        }

        /// <summary>The player's coins (CreditsDisplay).</summary>
        public static void Coins(Transform parent)
        {
            SceneSetup.Create<UILabel>("Coins", parent).gameObject.AddComponent<CreditsDisplay>();
        }

        /// <summary>A blank effect prefab.</summary>
        public static GameObject Effect(string name)
        {
            using (Engine.Assets()) return new GameObject(name);
        }

        /// <summary>A blank trail prefab: a particle system that flies to its target.</summary>
        public static GameObject Trail(string name)
        {
            using (Engine.Assets()) return SceneSetup.Create<ParticleSystem>(name).gameObject;
        }

        /// <summary>A power-up's (or a deal's) tile: name, description, picture, price and buy button; a power-up's on/off toggle once owned.</summary>
        private static GameObject PowerTile<T>(string name) where T : ShopPowerBase
        {
            using (Engine.Assets())
            {
                T item = SceneSetup.Create<T>(name);
                item.gameObject.AddComponent<BoxCollider>();
                Transform t = item.transform;
                GameObject buy = Widgets.Button("BuyPower", t);
                item.Set("labelName", Widgets.Text("Name", t))
                    .Set("labelDescription", Widgets.Text("Description", t))
                    .Set("image", SceneSetup.Create<UISprite>("Picture", t))
                    .Set("backgroundDisabled", SceneSetup.Create<UISprite>("BackgroundLocked", t))
                    .Set("buyButton", buy)
                    .Set("labelPrice", Widgets.Text("Price", buy.transform))
                    .Set("originalPriceLabel", Widgets.Text("OldPrice", buy.transform))
                    .Set("noAdsLabel", Widgets.Label("NoAds", t, "MoreCoins.NoAds").gameObject);
                if (item is ShopPowerItem)
                {
                    GameObject toggler = Widgets.Button("Toggle", t);
                    item.Set("toggler", toggler)
                        .Set("togglerActive", Widgets.Label("On", toggler.transform, "PowerUp.On").gameObject)
                        .Set("togglerInactive", Widgets.Label("Off", toggler.transform, "PowerUp.Off").gameObject)
                        .Set("confettiEffect", Effect("PowerConfetti"));
                }
                return item.gameObject;
            }
        }

        /// <summary>
        /// A costume's tile: its picture (tapped by the picture's name), price, speed and air time,
        /// the "worn" frame and the badges for new, video, special and exclusive costumes.
        /// </summary>
        private static GameObject CostumeTile()
        {
            using (Engine.Assets())
            {
                ShopItem item = SceneSetup.Create<ShopItem>("CostumeTile");
                item.gameObject.AddComponent<BoxCollider>();
                Transform t = item.transform;
                GameObject price = new GameObject("Price");
                price.transform.SetParent(t, false);
                item.Set("BackgroundEnabled", SceneSetup.Create<UISprite>("Background", t))
                    .Set("BackgroundDisabled", SceneSetup.Create<UISprite>("BackgroundLocked", t))
                    .Set("Sprite", SceneSetup.Create<UISprite>("Picture", t))
                    .Set("coinPrice", price)
                    .Set("coinSprite", SceneSetup.Create<UISprite>("Coin", price.transform))
                    .Set("LabelPrice", Widgets.Text("PriceLabel", price.transform))
                    .Set("speedAmount", Widgets.Text("Speed", t))
                    .Set("airtimeAmount", Widgets.Text("Airtime", t))
                    .Set("selectionFrame", Widgets.Label("Worn", t, "Shop.Worn").gameObject)
                    .Set("LabelNew", Widgets.Label("New", t, "Shop.New"))
                    .Set("watchVideo", Widgets.Label("Video", t, "Shop.Video").gameObject)
                    .Set("specialLabel", Widgets.Text("Special", t))
                    .Set("exclusiveBadge", Widgets.Label("Exclusive", t, "Shop.Exclusive").gameObject)
                    .Set("sparkles", SceneSetup.Create<ParticleSystem>("Sparkles", t))
                    .Set("confettiEffect", Effect("Confetti"))
                    .Set("upgradeSparkleEffect", Effect("TileSparkle"))
                    .Set("originalBackground", ShopAssets.Sprite("Tile"))
                    .Set("originalDisabledBackground", ShopAssets.Sprite("TileLocked"))
                    .Set("specialBackground", ShopAssets.Sprite("TileSpecial"));
                return item.gameObject;
            }
        }
    }
}

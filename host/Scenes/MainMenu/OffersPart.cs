using System.Collections.Generic;
using CYVATRA.Game.Costumes;
using CYVATRA.Game.Dolphin;
using CYVATRA.UI;
using CYVATRA.UI.Shop;
using CYVATRA.UI.Shop.Packages;
using Host.Assets;
using UnityEngine;
using UnityEngine.Hosting;

namespace Host.Scenes.MainMenu
{
    /// <summary>
    /// The offers: the main menu's deal-of-the-day button (DealPromotionButton: its title, picture
    /// and countdown); the shop's sales grid cards, a limited deal (UILimitedItem, with its
    /// countdown and buy button) and a pack (PackageItem, with its timer); the limited deal itself
    /// (LimitedItemManager), shown first on "ShopLimitedBuy" after the level it belongs to; and the
    /// starter pack's preview in "ShopBuy".
    /// </summary>
    public static class OffersPart
    {
        public static void Build(Transform ui)
        {
            Transform deal = ui.Find(MainMenuPart.MenuName + "/Buttons/Deal");
            deal.gameObject.AddComponent<DealPromotionButton>()
                .Set("timerLabel", Widgets.Text("DealTime", deal))
                .Set("dealNameLabel", Widgets.Text("DealName", deal))
                .Set("imageTexture", SceneSetup.Create<UITexture>("DealImage", deal));

            SalesGrid sales = ui.GetComponentInChildren<SalesGrid>(true);
            sales.Set("limitedItemPrefab", LimitedCard<UILimitedItem>("LimitedDeal", null)).Set("packagePrefab", PackageCard());

            Object.FindObjectOfType<LimitedItemManager>().LimitedOffers.Add(new ShopLimitedItem()
                .Set("id", 1).Set("costumeItem", CostumeDatabase.GetCostumeItem(11)).Set("name", "Limited.Viking")
                .Set("description", "Limited.Viking.Text").Set("coinGiftAmount", 2000).Set("basePrice", IAPAssets.VikingFull)
                .Set("discountPrice", IAPAssets.Viking).Set("duration", 2 * 86400f).Set("showOnLevelFinished", 2).Set("showInFirstWorldToo", true));

            UIShopLimitedBuyMenu offer = Widgets.Menu<UIShopLimitedBuyMenu>("ShopLimitedBuy", ui);
            Widgets.Label("Title", offer.transform, "Limited.Title");
            offer.Set("backButton", Widgets.Button("Back", offer.transform, "Back"))
                .Set("removeAdsLabel", Widgets.Label("RemovesAds", offer.transform, "ShopBuy.RemovesAds").gameObject);
            LimitedCard<OfferShopLimitedItem>("Offer", offer.transform);
        }

        /// <summary>A limited deal's card: its name, text, both prices, gift, stats, picture, countdown and buy button.</summary>
        private static GameObject LimitedCard<T>(string name, Transform parent) where T : UILimitedItem
        {
            using (parent ? null : Engine.Assets())
            {
                T card = SceneSetup.Create<T>(name, parent);
                Transform t = card.transform;
                card.Set("dealName", Widgets.Text("Name", t)).Set("dealDescription", Widgets.Text("Text", t))
                    .Set("basePrice", Widgets.Text("OldPrice", t)).Set("discountPrice", Widgets.Text("Price", t))
                    .Set("giftAmount", Widgets.Text("Gift", t)).Set("timer", Widgets.Text("TimeLeft", t))
                    .Set("airtime", Widgets.Text("Airtime", t)).Set("speed", Widgets.Text("Speed", t))
                    .Set("dealImage", SceneSetup.Create<UITexture>("Image", t))
                    .Set("buyButton", Widgets.Button("Buy", t, "Buy"))
                    .Set("noAdsLabel", Widgets.Label("NoAds", t, "MoreCoins.NoAds").gameObject);
                return card.gameObject;
            }
        }

        /// <summary>A pack's card in the sales grid: name, prices, texts, timer, picture and the buy or preview button.</summary>
        private static GameObject PackageCard()
        {
            using (Engine.Assets())
            {
                PackageItem card = SceneSetup.Create<PackageItem>("Pack");
                Transform t = card.transform;
                GameObject duration = new GameObject("Duration");
                duration.transform.SetParent(t, false);
                card.Set("packName", Widgets.Text("Name", t)).Set("discountPriceLabel", Widgets.Text("Price", t))
                    .Set("originalPriceLabel", Widgets.Text("OldPrice", t))
                    .Set("buyButton", Widgets.Button("Buy", t, "Buy")).Set("previewButton", Widgets.Button("Show", t, "Sales.Show"))
                    .Set("exclusiveBadge", Widgets.Label("Exclusive", t, "Sales.Exclusive").gameObject)
                    .Set("noAdsLabel", Widgets.Label("NoAds", t, "MoreCoins.NoAds").gameObject)
                    .Set("image", SceneSetup.Create<UITexture>("Image", t))
                    .Set("additionalInfo", Widgets.Text("Info", t)).Set("topLeft", Widgets.Text("Bonus", t)).Set("bottomCenter", Widgets.Text("Extra", t))
                    .Set("durationContainer", duration).Set("durationLabel", Widgets.Text("TimeLeft", duration.transform))
                    .Set("bottomTable", SceneSetup.Create<UITable>("Table", t));
                return card.gameObject;
            }
        }

        /// <summary>
        /// The starter pack in "ShopBuy" (StarterPackPreview): its costume, name, bonus coins, price
        /// or, as the deal of the day, the deal's prices and countdown, and the buy and back buttons.
        /// </summary>
        public static GameObject PackPreviewPrefab()
        {
            using (Engine.Assets())
            {
                StarterPackPreview preview = SceneSetup.Create<StarterPackPreview>("PackPreview");
                Transform t = preview.transform;
                GameObject buffs = new GameObject("Buffs");
                buffs.transform.SetParent(t, false);
                GameObject buy = Widgets.Button("Buy", t);
                preview.Set("costumeRoots", new[] { SceneSetup.Create<DolphinSpawner>("CostumeStage", t).Set("autoInitCostume", false) })
                    .Set("buyButton", buy).Set("buyButtonLabel", Widgets.Text("BuyLabel", buy.transform))
                    .Set("buyButtonLoca", new elbeRo.Localization.LocalizationSelector())
                    .Set("cancelButton", Widgets.Button("Cancel", t, "Back"))
                    .Set("removesAdsLabel", Widgets.Label("RemovesAds", t, "ShopBuy.RemovesAds").gameObject)
                    .Set("buffsDisplay", buffs).Set("speedLabel", Widgets.Text("Speed", buffs.transform)).Set("airtimeLabel", Widgets.Text("Airtime", buffs.transform))
                    .Set("packageNameLabel", Widgets.Text("Name", t)).Set("coinsLabel", Widgets.Text("Bonus", t));
                Container(preview, "Duration", "durationContainer", "durationLabel");
                Transform price = Container(preview, "Price", "priceContainer", "discountedPriceLabel");
                preview.Set("originalPriceLabel", Widgets.Text("OldPrice", price));
                Transform deal = Container(preview, "Deal", "promotionDataContainer", "promotionDealPriceLabel");
                preview.Set("promotionOriginalPriceLabel", Widgets.Text("OldPrice", deal));
                Container(preview, "DealTime", "promotionTimerContainer", "promotionTimerLabel");
                return preview.gameObject;
            }
        }

        /// <summary>A group of the preview holding one label.</summary>
        private static Transform Container(StarterPackPreview preview, string name, string container, string label)
        {
            GameObject group = new GameObject(name);
            group.transform.SetParent(preview.transform, false);
            preview.Set(container, group).Set(label, Widgets.Text(name + "Label", group.transform));
            return group.transform;
        }
    }
}

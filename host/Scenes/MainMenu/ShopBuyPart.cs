/*
 * Builds the shop's buy menu under ui with a title and ShopPart's coin display. Separately, it
 * makes the costume preview prefab that this menu shows. CostumePreviewPrefab builds a parentless
 * SingleCostumePreview inside an Engine.Assets() scope and fills its fields: a DolphinSpawner
 * stage, a buffs group with speed and airtime labels, price and buy labels, several buttons, and
 * the try-out button with its discount texts.
 */
using CYVATRA.Game.Dolphin;
using CYVATRA.UI.Shop;
using elbeRo.Localization;
using UnityEngine;
using UnityEngine.Hosting;

namespace Host.Scenes.MainMenu
{
    /// <summary>
    /// The buy preview ("ShopBuy", UIShopBuyMenu), which shows the preview prefab of the item
    /// chosen in the shop; and that prefab for a single costume (SingleCostumePreview).
    /// </summary>
    public static class ShopBuyPart
    {
        public static void Build(Transform ui)
        {
            UIShopBuyMenu menu = Widgets.Menu<UIShopBuyMenu>("ShopBuy", ui);
            Widgets.Label("Title", menu.transform, "ShopBuy.Title");
            ShopPart.Coins(menu.transform);
        }

        /// <summary>
        /// The costume on its stage, its speed and air time, its coin price and the buy, cancel,
        /// more-coins, video and try-out buttons.
        /// </summary>
        public static GameObject CostumePreviewPrefab()
        {
            using (Engine.Assets())
            {
                // No parent is given, so the preview is a root object and is returned to the
                // caller as the prefab.
                SingleCostumePreview preview = SceneSetup.Create<SingleCostumePreview>("CostumePreview");
                Transform t = preview.transform;
                GameObject buffs = new GameObject("Buffs");
                buffs.transform.SetParent(t, false);
                Widgets.Label("SpeedTitle", buffs.transform, "Speed");
                Widgets.Label("AirtimeTitle", buffs.transform, "Airtime");
                GameObject buy = Widgets.Button("Buy", t);
                GameObject tryOut = Widgets.Button("TryOut", t, "ShopBuy.TryOut");
                // The spawner's autoInitCostume is set to false. The Set on the spawner returns
                // the spawner, so it can serve as the costumeRoot value.
                preview.Set("costumeRoot", SceneSetup.Create<DolphinSpawner>("CostumeStage", t).Set("autoInitCostume", false))
                    .Set("buffsDisplay", buffs)
                    .Set("speedLabel", Widgets.Text("Speed", buffs.transform))
                    .Set("airtimeLabel", Widgets.Text("Airtime", buffs.transform))
                    .Set("costsLabel", Widgets.Text("Price", t))
                    .Set("buyButton", buy)
                    .Set("buyButtonLabel", Widgets.Text("BuyLabel", buy.transform))
                    .Set("buyButtonLoca", new LocalizationSelector())
                    .Set("cancelButton", Widgets.Button("Cancel", t, "Back"))
                    .Set("addCoinsButton", Widgets.Button("AddCoins", t, "AddCoins"))
                    .Set("rewardedVideoButton", Widgets.Button("Video", t, "Shop.Video"))
                    .Set("removesAdsLabel", Widgets.Label("RemovesAds", t, "ShopBuy.RemovesAds").gameObject)
                    .Set("tryOutButton", tryOut)
                    .Set("tryOutDiscountLabel", Widgets.Text("Discount", tryOut.transform))
                    .Set("tryOutDiscountPriceLabel", Widgets.Text("DiscountPrice", tryOut.transform))
                    .Set("tryOutDiscountStroke", SceneSetup.Create<UISprite>("Stroke", tryOut.transform).gameObject)
                    .Set("tryOutMessageLabel", Widgets.Label("TryOutMessage", t, "ShopBuy.TryOutMessage").gameObject);
                // The preview is returned inside the using block, so the scope ends only after the
                // object is fully set up.
                return preview.gameObject;
            }
        }
    }
}

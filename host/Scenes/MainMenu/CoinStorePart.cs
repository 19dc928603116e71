using CYVATRA.UI.Menu;
using Host.Assets;
using UnityEngine;

namespace Host.Scenes.MainMenu
{
    /// <summary>
    /// The coin store's buttons (UIPurchaseCreditsButton), each buying a product of the store: in
    /// "MoreCoins" the two coin packs, the coin doubler and the year-end pack showing its old
    /// price; in "MoreCoinsOffer" the time-limited offer pack (UIPurchaseCreditsButtonOffer) with
    /// its countdown, the small pack and the doubler. Tapped by the button's name.
    /// </summary>
    public static class CoinStorePart
    {
        public static void Build(Transform ui)
        {
            Transform store = ui.Find("MoreCoins");
            Pack<UIPurchaseCreditsButton>("CoinsSmall", store, IAPAssets.CoinsSmall);
            Pack<UIPurchaseCreditsButton>("CoinsLarge", store, IAPAssets.CoinsLarge);
            Doubler(store);
            UIPurchaseCreditsButtonEndOfYear yearEnd = Pack<UIPurchaseCreditsButtonEndOfYear>("CoinsYearEnd", store, IAPAssets.CoinsOffer);
            yearEnd.Set("oldSku", IAPAssets.CoinsLarge).Set("oldPriceLabel", Widgets.Text("OldPrice", yearEnd.transform));

            Transform offer = ui.Find("MoreCoinsOffer");
            UIPurchaseCreditsButtonOffer pack = Pack<UIPurchaseCreditsButtonOffer>("CoinsOffer", offer, IAPAssets.CoinsOffer);
            pack.Set("oldSku", IAPAssets.CoinsLarge).Set("oldPriceLabel", Widgets.Text("OldPrice", pack.transform))
                .Set("timeRemaining", Widgets.Text("TimeLeft", pack.transform));
            Pack<UIPurchaseCreditsButton>("CoinsSmall", offer, IAPAssets.CoinsSmall);
            Doubler(offer);
        }

        /// <summary>A button buying the product, showing its coins and the store's price.</summary>
        private static T Pack<T>(string name, Transform store, string sku) where T : MonoBehaviour
        {
            T button = Widgets.Button(name, store).AddComponent<T>();
            return button.Set("sku", sku).Set("creditsLabel", Widgets.Text("Coins", button.transform)).Set("priceLabel", Widgets.Text("Price", button.transform));
        }

        /// <summary>The coin doubler: its price on a band until it is owned, then a done mark.</summary>
        private static void Doubler(Transform store)
        {
            UIPurchaseCreditsButton doubler = Pack<UIPurchaseCreditsButton>("CoinDoubler", store, IAPAssets.CoinDoubler);
            Widgets.Label("Title", doubler.transform, "MoreCoins.Doubler");
            UISprite done = SceneSetup.Create<UISprite>("Owned", doubler.transform);
            Widgets.Label("OwnedLabel", done.transform, "MoreCoins.Owned");
            doubler.Set("coindoubler", true).Set("cddoneSprite", done).Set("cdpriceBand", SceneSetup.Create<UISprite>("PriceBand", doubler.transform));
        }
    }
}

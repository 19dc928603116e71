using CYVATRA.UI.Menu;
using UnityEngine;

namespace Host.Scenes.MainMenu
{
    /// <summary>
    /// The coin store (UIMoreCoinsMenu): "MoreCoins", and "MoreCoinsOffer", its form while the
    /// time-limited coin offer runs (UIPurchaseCreditsButtonOffer.GetMoreCoinsMenu picks one).
    /// Each shows the player's coins and a back button; the coin packs are the store's buttons.
    /// </summary>
    public static class ShopCoinsPart
    {
        public static void Build(Transform ui)
        {
            Store("MoreCoins", ui, false);
            Store("MoreCoinsOffer", ui, true);
        }

        private static void Store(string name, Transform ui, bool offer)
        {
            UIMoreCoinsMenu menu = Widgets.Menu<UIMoreCoinsMenu>(name, ui);
            Transform t = menu.transform;
            Widgets.Label("Title", t, name + ".Title");
            ShopPart.Coins(t);
            menu.Set("backButton", Widgets.Button("Back", t, "Back"))
                .Set("isOfferScreen", offer)
                .Set("noAdsLabel", Widgets.Label("NoAds", t, "MoreCoins.NoAds").gameObject);
        }
    }
}

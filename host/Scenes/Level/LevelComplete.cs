using System.Collections.Generic;
using CYVATRA.UI;
using CYVATRA.UI.Dialogues;
using CYVATRA.UI.Menu;
using Host.Scenes.MainMenu;
using UnityEngine;

namespace Host.Scenes.Level
{
    /// <summary>
    /// "LevelComplete": the audience bar filling up with its three stars, the coins (counting up),
    /// Proceed and Retry; beside it the costume offer a failed show opens.
    /// </summary>
    public static class LevelComplete
    {
        public static void Build(Transform ui)
        {
            UILevelCompleteMenu menu = Widgets.Menu<UILevelCompleteMenu>("LevelComplete", ui);
            Transform t = menu.transform;
            Widgets.Text("Title", t).text = "Show complete";

            FinishScreenBar bar = SceneSetup.Create<FinishScreenBar>("AudienceBar", t);
            var stars = new List<GameObject>();
            for (int i = 1; i <= 3; i++)
            {
                UILabel star = Widgets.Text("Star" + i, bar.transform);
                star.text = "*";
                stars.Add(star.gameObject);
            }
            bar.Set("fill", SceneSetup.Create<UISprite>("Fill", bar.transform))
                .Set("stars", stars.ToArray());

            CreditsDisplay coins = Widgets.Text("Coins", t).gameObject.AddComponent<CreditsDisplay>();
            coins.Set("moneyType", MoneyType.Coin).Set("useCountEffect", true);

            menu.Set("finishBar", bar)
                .Set("proceedButtons", new[] { PauseMenu.Caption(Widgets.Button("Proceed", t)) })
                .Set("retryButtons", new[] { PauseMenu.Caption(Widgets.Button("Retry", t)) })
                .Set("removeAdsButton", Widgets.Button("RemoveAds", t));

            // A singleton kept across scene loads with its root, so a root of its own.
            TryMorePowerfulCostumeDialog offer = Widgets.Dialog<TryMorePowerfulCostumeDialog>("TryMorePowerfulCostumeDialog", null);
            offer.Set("tryOutButton", Widgets.Button("TryOut", offer.transform))
                .Set("tryOutSprite", SceneSetup.Create<UISprite>("Costume", offer.transform));
        }
    }
}

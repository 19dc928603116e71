using CYVATRA.Ads;
using CYVATRA.UI;
using CYVATRA.UI.Menu;
using UnityEngine;

namespace Host.Scenes.MainMenu
{
    /// <summary>
    /// The main menu's rewarded-video button ("Video", RewardedVideoChecker): it shows the coins a
    /// video gives, plays one when tapped, and greys out with a countdown at the day's limit; and
    /// the menu ("ChartboostVideo") telling how the video ended, which goes back on its own.
    /// </summary>
    public static class RewardedVideoPart
    {
        public static void Build(Transform ui)
        {
            GameObject button = Widgets.Button("Video", ui.Find(MainMenuPart.MenuName), "MainMenu.Video");
            button.AddComponent<UISaturation>();
            UILabel countdown = Widgets.Text("NextVideo", button.transform);
            countdown.gameObject.SetActive(false);
            button.AddComponent<RewardedVideoChecker>()
                .Set("adLocation", AdLocation.General)
                .Set("location", "Main Menu")
                .Set("timeLabel", countdown)
                .Set("coinAmountLabel", Widgets.Text("VideoCoins", button.transform));

            UIChartboostVideoMenu menu = Widgets.Menu<UIChartboostVideoMenu>("ChartboostVideo", ui);
            Transform t = menu.transform;
            GameObject watch = new GameObject("Watch");
            watch.transform.SetParent(t, false);
            Widgets.Label("WatchTitle", watch.transform, "Video.Watch");
            GameObject finished = new GameObject("Finished");
            finished.transform.SetParent(t, false);
            menu.Set("messageLabel", Widgets.Text("Message", t))
                .Set("finishedCoinsLabel", Widgets.Text("Coins", finished.transform))
                .Set("thankYouLocaId", "Video.ThankYou")
                .Set("rewardLocaId", "Video.Reward")
                .Set("noVideoAvailableLocaId", "Video.NoVideo")
                .Set("watchContainer", watch)
                .Set("finishedContainer", finished)
                .Set("backButton", Widgets.Button("Back", t, "Back"));
        }
    }
}

using CYVATRA.LevelEditor.UI;
using CYVATRA.UI;
using CYVATRA.UI.Score;
using Host.Scenes.MainMenu;
using UnityEngine;
using UnityEngine.Hosting;

namespace Host.Scenes.Level
{
    /// <summary>
    /// The menus of a custom level (one made in the level editor): its HUD "CustomLevelHUD" (the
    /// current trickset, a button and a tick per trickset, the stop button, the score and its
    /// messages) and its end
    /// "CustomLevelComplete" (Like and Dislike for someone else's level not yet rated, else
    /// Proceed and Retry).
    /// </summary>
    public static class CustomLevel
    {
        public static void Build(Transform ui)
        {
            CustomLevelHUD hud = Widgets.Menu<CustomLevelHUD>("CustomLevelHUD", ui);
            Transform t = hud.transform;
            var buttons = new GameObject[4];
            var ticks = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                buttons[i] = Widgets.Button("PlayTrickset" + (i + 1), t);
                ticks[i] = Widgets.Text("Tick" + (i + 1), buttons[i].transform).gameObject;
                ticks[i].GetComponent<UILabel>().text = "Done " + (i + 1);
                ticks[i].SetActive(false);
            }
            ScoreMessageCYVATRA message;
            using (Engine.Assets())
            {
                message = SceneSetup.Create<ScoreMessageCYVATRA>("CustomScoreMessage");
                message.Set("descriptionLabel", Widgets.Text("Description", message.transform))
                    .Set("pointsLabel", Widgets.Text("Points", message.transform))
                    .Set("comboLabel", Widgets.Text("Combo", message.transform));
            }
            ScoreDisplay score = SceneSetup.Create<ScoreDisplay>("CustomScore", t);
            score.Set("label", Widgets.Text("CustomScoreLabel", score.transform));
            hud.Set("stopButton", Widgets.Button("Stop", t))
                .Set("tricksetButtons", buttons)
                .Set("tricksetTicks", ticks)
                .Set("highlightColor", Color.yellow)
                .Set("defaultColor", Color.white)
                .Set("currentTrickLabel", Widgets.Text("CustomTrickset", t))
                .Set("poiContainer", new GameObject("CustomTargets").transform)
                .Set("messagePrefab", message)
                .Set("leftScoreDisplay", score);
            hud.PoiContainer.SetParent(t, false);

            CustomLevelComplete complete = Widgets.Menu<CustomLevelComplete>("CustomLevelComplete", ui);
            t = complete.transform;
            Widgets.Text("CustomTitle", t).text = "Show complete";
            GameObject likes = new GameObject("LikeButtons");
            likes.transform.SetParent(t, false);
            GameObject controls = new GameObject("ControlButtons");
            controls.transform.SetParent(t, false);
            complete.Set("likeButton", PauseMenu.Caption(Widgets.Button("Like", likes.transform)))
                .Set("dislikeButton", PauseMenu.Caption(Widgets.Button("Dislike", likes.transform)))
                .Set("likeButtons", likes)
                .Set("controlButtons", controls)
                .Set("proceedButtons", new[] { PauseMenu.Caption(Widgets.Button("Proceed", controls.transform)) })
                .Set("retryButtons", new[] { PauseMenu.Caption(Widgets.Button("Retry", controls.transform)) });
        }
    }
}

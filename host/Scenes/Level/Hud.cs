using CYVATRA.UI;
using CYVATRA.UI.Dialogues;
using CYVATRA.UI.Menu;
using CYVATRA.UI.Score;
using Host.Scenes.MainMenu;
using UnityEngine;
using UnityEngine.Hosting;

namespace Host.Scenes.Level
{
    /// <summary>
    /// The level's UI root and its HUD ("UIHUDMenu"): the pause button, the score display, the
    /// container of the target indicators, the bonus message, the audience bonus, the movie bars
    /// (hidden, so pausing is allowed) and the trainer overlay.
    /// </summary>
    public static class Hud
    {
        public static Transform Build()
        {
            Transform ui = SceneSetup.Create<UIRoot>("LevelUI").transform;

            ScoreMessageCYVATRA message;
            using (Engine.Assets())
            {
                message = SceneSetup.Create<ScoreMessageCYVATRA>("ScoreMessage");
                message.Set("descriptionLabel", Widgets.Text("Description", message.transform))
                    .Set("pointsLabel", Widgets.Text("Points", message.transform))
                    .Set("comboLabel", Widgets.Text("Combo", message.transform));
            }

            UIHUDMenu hud = Widgets.Menu<UIHUDMenu>("UIHUDMenu", ui);
            Transform t = hud.transform;
            ScoreDisplay score = SceneSetup.Create<ScoreDisplay>("Score", t);
            score.Set("label", Widgets.Text("ScoreLabel", score.transform));
            Widgets.Text("AudienceBonus", t).gameObject.AddComponent<AudienceBonus>();
            hud.Set("pauseButton", Widgets.Button("PauseButton", t))
                .Set("poiContainer", new GameObject("Targets").transform)
                .Set("messagePrefab", message)
                .Set("leftScoreDisplay", score);
            hud.PoiContainer.SetParent(t, false);

            UIPanel bars = SceneSetup.Create<UIPanel>("MovieBars", ui);
            SceneSetup.Create<MovieBar>("MovieBarTop", bars.transform).target = -60f;
            SceneSetup.Create<MovieBar>("MovieBarBottom", bars.transform).target = 60f;
            // A singleton kept across scene loads with its root, so a root of its own.
            SceneSetup.Create<UITrainerOverlay>("UITrainerOverlay");
            return ui;
        }
    }
}

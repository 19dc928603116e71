using CYVATRA.Game.Missions.UI;
using UnityEngine;

namespace Host.Scenes.MainMenu
{
    /// <summary>
    /// The mission dialog (QuestDialog): the description, the time left, a 400 wide progress bar
    /// with a marker per sub-goal (copies of a template marker) and the main goal's marker at its
    /// end, the won and failed messages and Continue. It hangs from the UI root, so the level's
    /// scene has it too.
    /// </summary>
    public static class QuestDialogPart
    {
        public static void Build(Transform ui)
        {
            QuestDialog dialog = Widgets.Dialog<QuestDialog>("QuestDialog", ui);
            Transform t = dialog.transform;
            Widgets.Label("Title", t, "Quest.Title");
            dialog.Set("descriptionLabel", Widgets.Text("Description", t))
                .Set("timerLabel", Widgets.Text("Timer", t));

            UISprite background = SceneSetup.Create<UISprite>("BarBackground", t);
            background.width = 400;
            Transform indicator = new GameObject("Indicator").transform;
            indicator.SetParent(t, false);
            Transform markers = new GameObject("Markers").transform;
            markers.SetParent(t, false);

            dialog.Set("progressBarBackground", background)
                .Set("progressBarSprite", SceneSetup.Create<UISprite>("Bar", t))
                .Set("progressIndicator", indicator)
                .Set("progressLabel", Widgets.Text("Progress", indicator))
                .Set("prizeMarkerContainer", markers)
                .Set("prizeMarkerPrefab", Marker("GoalMarker", markers).gameObject)
                .Set("mainGoalMarker", Marker("MainGoal", t))
                .Set("winMessageLabel", Widgets.Label("Won", t, "Quest.Won"))
                .Set("failedMessageLabel", Widgets.Label("Failed", t, "Quest.Failed"))
                .Set("continueButton", Widgets.Button("Continue", t, "Quest.Continue"))
                .Set("barFilledFX", ShopPart.Effect("BarFilledFX"));
        }

        /// <summary>A goal's marker: its target, the prize's icon and amount, collected and missed marks.</summary>
        private static GoalMarker Marker(string name, Transform parent)
        {
            GoalMarker marker = SceneSetup.Create<GoalMarker>(name, parent);
            Transform t = marker.transform;
            Transform preview = new GameObject("Preview").transform;
            preview.SetParent(t, false);
            return marker.Set("progressMarker", SceneSetup.Create<UISprite>("Marker", t))
                .Set("targetLabel", Widgets.Text("Target", t))
                .Set("icon", SceneSetup.Create<UISprite>("Icon", t))
                .Set("previewRoot", preview)
                .Set("rewardLabel", Widgets.Text("Reward", t))
                .Set("collectedIcon", Mark("Collected", t, "Quest.Collected"))
                .Set("failedIcon", Mark("Missed", t, "Quest.Missed"))
                .Set("defaultUnlockFX", ShopPart.Effect("UnlockFX"))
                .Set("lockedColor", Color.grey)
                .Set("unlockedColor", Color.white)
                .Set("wobbleStrength", new Vector3(0.3f, 0.3f, 0f))
                .Set("wobbleTime", 0.5f);
        }

        /// <summary>A sprite with a caption, so that the screen tells when it shows.</summary>
        private static UISprite Mark(string name, Transform parent, string key)
        {
            UISprite sprite = SceneSetup.Create<UISprite>(name, parent);
            Widgets.Label(name + "Label", sprite.transform, key);
            return sprite;
        }
    }
}

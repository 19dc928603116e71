using System.Collections.Generic;
using CYVATRA.LevelEditor.UI.Dialogues;
using UnityEngine;

namespace Host.Scenes.LevelEditor
{
    /// <summary>
    /// The level editor's dialogs. They outlive their scene (as the game's singletons do), so
    /// each is built once, by the first scene that needs it. All but the loading dialog (which a
    /// tap on a blocker would hide before its loading ends) are made as the menus' dialogs, with
    /// their blocker.
    /// </summary>
    public static class EditorDialogues
    {
        public static void Build()
        {
            GameObject holder = GameObject.Find("LevelEditorDialogs");
            Transform root = holder ? holder.transform : SceneSetup.Create<UIRoot>("LevelEditorDialogs").transform;
            if (!ErrorMessageDialogue.Instance)
            {
                var dialog = MainMenu.Widgets.Dialog<ErrorMessageDialogue>("ErrorMessageDialogue", root);
                GameObject ok = Widgets.Button("ErrorOK", dialog.transform);
                dialog.Set("headlineLabel", Widgets.Label("ErrorText", dialog.transform))
                    .Set("okButton", ok)
                    .Set("okButtonLabel", Widgets.Label("ErrorOKLabel", ok.transform));
            }
            if (!ConfirmDialogue.Instance)
            {
                var dialog = MainMenu.Widgets.Dialog<ConfirmDialogue>("ConfirmDialogue", root);
                GameObject yes = Widgets.Button("ConfirmYes", dialog.transform);
                GameObject no = Widgets.Button("ConfirmNo", dialog.transform);
                dialog.Set("headlineLabel", Widgets.Label("ConfirmText", dialog.transform))
                    .Set("acceptButton", yes).Set("acceptButtonLabel", Widgets.Label("ConfirmYesLabel", yes.transform))
                    .Set("declineButton", no).Set("declineButtonLabel", Widgets.Label("ConfirmNoLabel", no.transform));
            }
            if (!LoadingDialogue.Instance)
            {
                var dialog = SceneSetup.Create<LoadingDialogue>("LoadingDialogue", root);
                dialog.Set("headlineLabel", Widgets.Label("LoadingText", dialog.transform))
                    .Set("loadingBar", Widgets.Sprite("LoadingBar", dialog.transform));
            }
            if (!LevelSavedDialogue.Instance)
            {
                var dialog = MainMenu.Widgets.Dialog<LevelSavedDialogue>("LevelSavedDialogue", root);
                GameObject ok = Widgets.Button("SavedOK", dialog.transform);
                dialog.Set("headlineLabel", Widgets.Label("SavedTitle", dialog.transform))
                    .Set("descriptionLabel", Widgets.Label("SavedText", dialog.transform))
                    .Set("okButton", ok).Set("okButtonLabel", Widgets.Label("SavedOKLabel", ok.transform))
                    .Set("levelNameLabel", Widgets.Label("SavedLevelName", dialog.transform))
                    .Set("levelDateLabel", Widgets.Label("SavedLevelDate", dialog.transform))
                    .Set("levelSprite", Widgets.Sprite("SavedLevelImage", dialog.transform));
            }
            if (!WorldSelectionDialogue.Instance)
            {
                var dialog = MainMenu.Widgets.Dialog<WorldSelectionDialogue>("WorldSelectionDialogue", root);
                dialog.Set("dayTimeButton", Widgets.Button("Day", dialog.transform, "Day"))
                    .Set("nightTimeButton", Widgets.Button("Night", dialog.transform, "Night"))
                    .Set("nextWorldButton", Widgets.Button("NextWorld", dialog.transform, ">"))
                    .Set("previousWorldButton", Widgets.Button("PreviousWorld", dialog.transform, "<"))
                    .Set("dayTimeSprite", Widgets.Sprite("DaySprite", dialog.transform))
                    .Set("nightTimeSprite", Widgets.Sprite("NightSprite", dialog.transform))
                    .Set("currentWorldSprite", Widgets.Sprite("WorldIcon", dialog.transform))
                    .Set("currentWorldLabel", Widgets.Label("WorldName", dialog.transform))
                    .Set("highlightColor", Color.yellow).Set("defaultColor", Color.white)
                    .Set("closeButton", Widgets.Button("CloseWorlds", dialog.transform, "Close"));
            }
            if (!TestModeFinishedDialogue.Instance)
            {
                var dialog = MainMenu.Widgets.Dialog<TestModeFinishedDialogue>("TestModeFinishedDialogue", root);
                dialog.Set("playAgainButton", Widgets.Button("PlayAgain", dialog.transform, "Play again"))
                    .Set("editButton", Widgets.Button("Edit", dialog.transform, "Edit"))
                    .Set("shareButton", Widgets.Button("Share", dialog.transform, "Share"));
            }
            if (!LevelRewardDialogue.Instance)
            {
                var dialog = MainMenu.Widgets.Dialog<LevelRewardDialogue>("LevelRewardDialogue", root);
                var rows = new List<GameObject>();
                var likes = new List<UILabel>();
                var amounts = new List<UILabel>();
                var nextRows = new List<GameObject>();
                var nextLikes = new List<UILabel>();
                var nextAmounts = new List<UILabel>();
                GameObject next = Widgets.Label("NextRewards", dialog.transform, "Next rewards").gameObject;
                for (int i = 1; i <= 3; i++)
                {
                    GameObject row = Widgets.Empty("Reward" + i, dialog.transform);
                    rows.Add(row);
                    likes.Add(Widgets.Label("RewardLikes" + i, row.transform));
                    amounts.Add(Widgets.Label("RewardCoins" + i, row.transform));
                    GameObject nextRow = Widgets.Empty("NextReward" + i, next.transform);
                    nextRows.Add(nextRow);
                    nextLikes.Add(Widgets.Label("NextRewardLikes" + i, nextRow.transform));
                    nextAmounts.Add(Widgets.Label("NextRewardCoins" + i, nextRow.transform));
                }
                dialog.Set("okButton", Widgets.Button("RewardOK", dialog.transform, "OK"))
                    .Set("levelNameLabel", Widgets.Label("RewardLevel", dialog.transform))
                    .Set("levelSprite", Widgets.Sprite("RewardLevelImage", dialog.transform))
                    .Set("levelLikes", Widgets.Label("RewardLevelLikes", dialog.transform))
                    .Set("rewardRows", rows).Set("rewardLikes", likes).Set("rewardAmounts", amounts)
                    .Set("nextLabel", next).Set("nextRewardRows", nextRows).Set("nextLikes", nextLikes).Set("nextAmounts", nextAmounts);
            }
        }
    }
}

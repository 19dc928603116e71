using CYVATRA.Game.Missions.UI;
using UnityEngine;

namespace Host.Scenes.MainMenu
{
    /// <summary>
    /// The mission dialog a level's start and end ask (QuestDialog.TryShowNewQuest and
    /// TryShowQuestProgress), in its plainest form: without a mission it lets the level go on.
    /// </summary>
    public static class QuestDialogPart
    {
        public static void Build(Transform ui)
        {
            QuestDialog dialog = Widgets.Dialog<QuestDialog>("QuestDialog", ui);
            var marker = new GameObject("PrizeMarker");
            marker.transform.SetParent(dialog.transform, false);
            dialog.Set("continueButton", Widgets.Button("Continue", dialog.transform))
                .Set("prizeMarkerPrefab", marker);
        }
    }
}

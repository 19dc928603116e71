/*
 * Builds two dialogs under ui. The first is the prize wheel: a title, a bare Wheel transform, a
 * spin button and a result label, with empty arrays for slot icons and slot labels. The second is
 * the costume reward dialog, with a title and a costume sprite. Each dialog gets a close button.
 */
using CYVATRA.UI.Dialogues;
using CYVATRA.UI.Dialogues.PrizeWheel;
using UnityEngine;

namespace Host.Scenes.MainMenu
{
    /// <summary>
    /// What the main menu's daily login check opens: the prize wheel (its slots: PrizeWheelPart), and the
    /// costume reward dialog it waits for.
    /// </summary>
    public static class DailyRewardsPart
    {
        public static void Build(Transform ui)
        {
            UIPrizeWheelDialog wheel = Widgets.Dialog<UIPrizeWheelDialog>("UIPrizeWheelDialog", ui);
            Widgets.Label("Title", wheel.transform, "PrizeWheel.Title");
            // The disc is an empty object under the dialog, with no sprite of its own, and is
            // assigned to the wheel field.
            Transform disc = new GameObject("Wheel").transform;
            disc.SetParent(wheel.transform, false);
            wheel.Set("wheel", disc)
                .Set("spinButton", Widgets.Button("Spin", wheel.transform, "PrizeWheel.Spin"))
                .Set("slotIcons", new UISprite[0])
                .Set("slotLabels", new UILabel[0])
                .Set("resultLabel", Widgets.Text("Result", wheel.transform));
            // The wheel's close button is named Close, while the reward dialog's CloseButton call
            // below passes no name.
            Widgets.CloseButton(wheel, "Close");

            CostumeRewardDialogue reward = Widgets.Dialog<CostumeRewardDialogue>("CostumeRewardDialogue", ui);
            reward.Set("titleLabel", Widgets.Text("Title", reward.transform))
                .Set("costumeSprite", SceneSetup.Create<UISprite>("Costume", reward.transform));
            Widgets.CloseButton(reward);
        }
    }
}

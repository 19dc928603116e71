using CYVATRA.UI.Dialogues.PrizeWheel;
using UnityEngine;

namespace Host.Scenes.MainMenu
{
    /// <summary>
    /// The main menu's prize-wheel button ("PrizeWheel", PrizeWheelCountdown): while a spin is due
    /// it shows "Spin now" and, tapped, plays a video for a spin; otherwise the time to the next
    /// free spin. And the wheel dialog's slots: one icon and one coin label each, in the order of
    /// GameSettings' prize-wheel rewards.
    /// </summary>
    public static class PrizeWheelPart
    {
        public static void Build(Transform ui)
        {
            GameObject button = Widgets.Button("PrizeWheel", ui.Find(MainMenuPart.MenuName));
            Transform b = button.transform;
            GameObject particles = new GameObject("Sparkles");
            particles.transform.SetParent(b, false);
            button.AddComponent<PrizeWheelCountdown>()
                .Set("wheel", SceneSetup.Create<UISprite>("WheelIcon", b).transform)
                .Set("labelCountdown", Widgets.Text("Countdown", b))
                .Set("labelTimeRemaining", Widgets.Text("TimeLeft", b))
                .Set("spinNowButton", Widgets.Label("SpinNow", b, "PrizeWheel.SpinNow").gameObject)
                .Set("particles", particles)
                .Set("rotationTargetDuration", 2f)
                .Set("rotationCooldownDuration", 3f);

            Transform wheel = ui.Find("UIPrizeWheelDialog");
            int slots = CYVATRA.GameLogic.GameSettings.PrizeWheelRewardSlots.Length;
            var icons = new UISprite[slots];
            var labels = new UILabel[slots];
            for (int i = 0; i < slots; i++)
            {
                icons[i] = SceneSetup.Create<UISprite>("Slot" + i, wheel.Find("Wheel"));
                labels[i] = Widgets.Text("Coins", icons[i].transform);
            }
            wheel.GetComponent<UIPrizeWheelDialog>().Set("slotIcons", icons).Set("slotLabels", labels);
        }
    }
}

using CYVATRA.PowerUps;
using CYVATRA.UI.Dialogues;
using CYVATRA.UI.PowerUp;
using Host.Scenes.MainMenu;
using UnityEngine;

namespace Host.Scenes.Level
{
    /// <summary>
    /// The dolphin's power-ups: DolphinPowerUpController puts them on (the parachute's backpack at
    /// "Attach_Parachute"); and the dialog offering two of them ("PowerUpDialogue", a root of its own
    /// as the singleton keeps it across scene loads), a slot each ("Slot1", "Slot2": name, "Video"
    /// for a free use or the message that none is left, "Buy", "Owned" with the toggler "Toggle").
    /// </summary>
    public static class PowerUps
    {
        public static void Build()
        {
            GameObject dolphin = GameObject.Find("Dolphin");
            dolphin.AddComponent<DolphinPowerUpController>();
            new GameObject("Attach_Parachute").transform.SetParent(dolphin.transform, false);

            PowerUpDialogue dialog = Widgets.Dialog<PowerUpDialogue>("PowerUpDialogue", null);
            Transform t = dialog.transform;
            Widgets.Label("Title", t, "PowerUp.Title");
            GameObject tryOut = new GameObject("TryOut");
            tryOut.transform.SetParent(t, false);
            dialog.Set("slot01", Slot("Slot1", t))
                .Set("slot02", Slot("Slot2", t))
                .Set("containerTable", SceneSetup.Create<UITable>("Slots", t))
                .Set("tryOutContainer", tryOut)
                .Set("tryOutButton", Widgets.Button("TryOutButton", tryOut.transform))
                .Set("tryOutSprite", SceneSetup.Create<UISprite>("TryOutCostume", tryOut.transform));
        }

        /// <summary>A slot of the dialog.</summary>
        private static PowerUpSlot Slot(string name, Transform parent)
        {
            PowerUpSlot slot = SceneSetup.Create<PowerUpSlot>(name, parent);
            Transform t = slot.transform;
            GameObject noVideo = Widgets.Label("NoVideo", t, "PowerUp.NoVideo").gameObject;
            GameObject toggler = Widgets.Button("Toggle", t);
            return slot.Set("labelName", Widgets.Text("Name", t))
                .Set("spritePower", SceneSetup.Create<UISprite>("Icon", t))
                .Set("viewVideoButton", Widgets.Button("Video", t, "PowerUp.Video"))
                .Set("boughtDisplay", Widgets.Label("Owned", t, "MoreCoins.Owned").gameObject)
                .Set("noVideoDisplay", noVideo)
                .Set("buyButton", Widgets.Button("Buy", t, "Buy"))
                .Set("toggler", toggler)
                .Set("togglerActive", Widgets.Label("On", toggler.transform, "PowerUp.On").gameObject)
                .Set("togglerInactive", Widgets.Label("Off", toggler.transform, "PowerUp.Off").gameObject);
        }
    }
}

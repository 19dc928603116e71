using CYVATRA.PowerUp;
using CYVATRA.PowerUps;
using CYVATRA.Show.Actions;
using CYVATRA.UI.Dialogues;
using CYVATRA.UI.PowerUp;
using elbeRo.Platform;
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

    /// <summary>
    /// The show's power-up step (the show's own action is not among the game's files): the
    /// enabled power-ups are put on the dolphin, and after shows below three stars the power-up
    /// GetPowerUpByLevelFailed picks is offered with another one, for OfferSeconds or until a
    /// slot closes the dialog (which has no close button); then the show goes on.
    /// </summary>
    public sealed class OfferPowerUps : AbstractShowAction
    {
        public const float OfferSeconds = 5f;
        private float end;

        public override bool IsFinished { get { return Time.time >= end || !PowerUpDialogue.Instance.gameObject.activeSelf; } }

        public override void OnStateExit()
        {
            base.OnStateExit();
            if (PowerUpDialogue.Instance.gameObject.activeSelf) PowerUpDialogue.Instance.CloseDialogue();
        }

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            PowerUpManager manager = PowerUpManager.Instance;
            DolphinPowerUpController dolphin = Object.FindObjectOfType<DolphinPowerUpController>();
            if (dolphin) dolphin.UpdatePowerUps();
            bool left = manager.PowerUps.Exists(p => p is PowerUpItem && !manager.OwnsPowerUp(p.Id));
            PowerUpItem offer = !left ? null : manager.GetPowerUpByLevelFailed(PlayerPrefsManager.GetInt("LevelFailedPowerUp", 0));
            end = Time.time + (offer != null ? OfferSeconds : 0f);
            if (offer != null) PowerUpDialogue.Instance.Show(offer, (PowerUpItem)manager.PowerUps.Find(p => p is PowerUpItem && p != offer), false);
        }
    }
}

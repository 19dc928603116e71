/*
 * Tells the player that a trick item is locked. It shows which world and level unlock the item, a
 * line about everything that can be unlocked, the item's image and a single accept button. Texts
 * come from inspector-set loca selectors with English fallbacks. Their placeholders are filled
 * from the TrickData passed to Show and from global counts of tricks and arenas. Accept runs its
 * callback before hiding; the default action hides and then runs the cancel callback.
 */
using System;
using elbeRo.Localization;
using elbeRo.Platform;
using CYVATRA.Show;
using CYVATRA.UI.Dialogues;
using UnityEngine;
using UI = UnityEngine.SocialPlatforms;
using CYVATRA.LevelEditor.Tricks;
using elbeRo.Extensions;
using elbeRo.Legacy.NGUIExtensions.Extension;

namespace CYVATRA.LevelEditor.UI.Dialogues
{
    [AddComponentMenu("CYVATRA/LevelEditor/UI/Dialogues/Item Locked Dialogue")]
    public sealed class ItemLockedDialogue : AbstractDialog<ItemLockedDialogue>
    {
        [SerializeField, Header("Dynamic Data")]
        private UILabel headlineLabel;
        [SerializeField]
        private UILabel bottomTextLabel;

        [SerializeField, Header("Buttons")]
        private GameObject acceptButton;
        [SerializeField]
        private UILabel acceptButtonLabel;

        [SerializeField]
        private UISprite itemSprite;

        private TrickData currentTrickItem;
        private System.Action currentAccept;
        private System.Action currentCancel;

        [SerializeField, Header("Localization")]
        private LocalizationSelector headlineLoca = new LocalizationSelector(null);
        [SerializeField]
        private LocalizationSelector bottomTextLoca = new LocalizationSelector(null);
        [SerializeField]
        private LocalizationSelector buttonLoca = new LocalizationSelector(null);

        /// <summary>
        /// Always returns false and the setter ignores writes, so this dialog never asks for the
        /// current menu to be hidden.
        /// </summary>
        public override bool HideCurrentMenu
        {
            get { return false; }
            set { }
        }

        protected override void OnAwake()
        {
            // Let the base class do it's job.
            base.OnAwake();

            // Setup buttons.
            if (acceptButton) { UIEventListener.Get(acceptButton).onClick = HandleAcceptButtonClickEvent; }
        }

        /// <summary>
        /// UpdateData reads trickData's LevelToUnlock and Image without a null check.
        /// </summary>
        public void Show(TrickData trickData, System.Action accept = null, System.Action onHide = null, System.Action onCompleted = null, System.Action onCancel = null)
        {
            this.currentTrickItem = trickData;
            this.currentAccept = accept;
            this.currentCancel = onCancel;

            this.ShowInternal(onHide, onCompleted);
        }

        public override void UpdateData()
        {
            // Each text falls back to a built-in English template when its selector has no id. The
            // templates keep their {...} placeholders for Substitute below.
            var headline = !string.IsNullOrEmpty(headlineLoca.LocaID) ? Localizer.Get(headlineLoca.LocaID) : "win world {WORLD} level {LEVEL} to unlock:";
            var bottomText = !string.IsNullOrEmpty(bottomTextLoca.LocaID) ? Localizer.Get(bottomTextLoca.LocaID) : "Unlock all {TRICKS} tricks + {BACKGROUNDS} backgrounds";
            var buttonText = !string.IsNullOrEmpty(buttonLoca.LocaID) ? Localizer.Get(buttonLoca.LocaID) : "show me";

            if (headlineLabel)
            {
                // {WORLD} becomes the WorldId of the unlocking level's world. {LEVEL} is
                // GetLevelNumber plus one, so a returned 2 is shown as 3.
                headlineLabel.text = headline.Substitute(new System.Collections.Generic.Dictionary<string, string>(){
                                                            { "{WORLD}", currentTrickItem.LevelToUnlock.World.WorldId.ToString() },
                                                            { "{LEVEL}", (currentTrickItem.LevelToUnlock.World.GetLevelNumber(currentTrickItem.LevelToUnlock) + 1).ToString()}
                                                        });
            }

            if (bottomTextLabel)
            {
                // {TRICKS} is the number of entries in Settings.Tricks, and {BACKGROUNDS} is the
                // arena count.
                bottomTextLabel.text = bottomText.Substitute(new System.Collections.Generic.Dictionary<string, string>(){
                                                            { "{TRICKS}", Settings.Tricks.Count.ToString() },
                                                            { "{BACKGROUNDS}", Arena.Instance.ArenaCount.ToString()}
                                                        });
            }

            if (itemSprite)
            {
                UISpriteExtension.ApplySerializedSprite(itemSprite, currentTrickItem.Image, false, true);
            }

            if (acceptButtonLabel)
            {
                acceptButtonLabel.text = buttonText;
            }
        }

        protected override void PerformDefaultAction()
        {
            // Hides first and runs the cancel callback only after hiding, whereas accept runs its
            // callback before hiding.
            this.Hide(() => 
            {
                if (currentCancel != null)
                    currentCancel.Invoke();
            });
        }

        void HandleAcceptButtonClickEvent(GameObject go)
        {
            if (currentAccept != null) { currentAccept(); }
            this.Hide();
        }
    }
}

/*
 * Single-button error message. Show stores the headline and OK loca ids and an OK callback, then
 * opens the dialog, and UpdateData fills the labels from those ids. Both ways out, an OK click or
 * the default action, run the callback and then hide.
 */
using System;
using elbeRo.Localization;
using elbeRo.Platform;
using CYVATRA.Show;
using CYVATRA.UI.Dialogues;
using UnityEngine;
using UI = UnityEngine.SocialPlatforms;

namespace CYVATRA.LevelEditor.UI.Dialogues
{
    [AddComponentMenu("CYVATRA/LevelEditor/UI/Dialogues/Error Message Dialogue")]
    public sealed class ErrorMessageDialogue : AbstractDialog<ErrorMessageDialogue>
    {
        [SerializeField, Header("Dynamic Data")]
        private UILabel headlineLabel;
        [SerializeField]
        private UILabel okButtonLabel;

        [SerializeField]
        private GameObject okButton;

        private string currentHeadlineLocaId;
        private string currentOKButtonLocaId;
        private System.Action onOKButtonClicked;

        /// <summary>
        /// Defaults to true and is overwritten by each Show call. HideCurrentMenu exposes it to the
        /// base class.
        /// </summary>
        private bool hideMenu = true;

        public override bool HideCurrentMenu
        {
            get { return hideMenu; }
            set { hideMenu = value; }
        }

        protected override void OnAwake()
        {
            // Let the base class do it's job.
            base.OnAwake();

            // Setup buttons.
            if (okButton) { UIEventListener.Get(okButton).onClick = HandleOKButtonClickEvent; }
        }

        public void Show(string headlineLocaId, string okButtonLoca = null, System.Action onOKButton = null, bool hideMenu = true, System.Action onHide = null, System.Action onCompleted = null)
        {
            this.hideMenu = hideMenu;
            this.currentHeadlineLocaId = headlineLocaId;
            this.currentOKButtonLocaId = okButtonLoca;
            this.onOKButtonClicked = onOKButton;

            this.ShowInternal(onHide, onCompleted);
        }

        public override void UpdateData()
        {
            // Headline.
            if (headlineLabel) { headlineLabel.text = (!string.IsNullOrEmpty(currentHeadlineLocaId) ? Localizer.Get(currentHeadlineLocaId) : null); }

            // Buttons.
            if (okButton && okButtonLabel)
            {
                // The OK label is written only when both the button and its label are assigned. An
                // empty id sets the text to null.
                okButtonLabel.text = (!string.IsNullOrEmpty(currentOKButtonLocaId) ? Localizer.Get(currentOKButtonLocaId) : null);
            }
        }

        protected override void PerformDefaultAction()
        {
            // The default action simulates an OK click, so it runs onOKButtonClicked and hides.
            // DontRequireReceiver avoids an error when nothing handles OnClick.
            okButton.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);

        }

        void HandleOKButtonClickEvent(GameObject go)
        {
            if (onOKButtonClicked != null) { onOKButtonClicked(); }
            this.Hide();
        }
    }
}

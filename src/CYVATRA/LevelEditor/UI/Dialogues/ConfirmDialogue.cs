/*
 * Generic yes/no confirmation dialog. Show stores a headline id, button loca ids, a flag set of
 * which buttons to show and the callbacks, then opens the dialog through the base class.
 * UpdateData reads those stored values to set the label texts and to show or hide the accept and
 * decline buttons. Each button runs its own callback and then hides the dialog. The default action
 * does the reverse: it hides first and runs the cancel callback once hiding is done.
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
    [AddComponentMenu("CYVATRA/LevelEditor/UI/Dialogues/Confirm Dialogue")]
    public sealed class ConfirmDialogue : AbstractDialog<ConfirmDialogue>
    {
        [SerializeField, Header("Dynamic Data")]
        private UILabel headlineLabel;
        [SerializeField]
        private UILabel acceptButtonLabel;
        [SerializeField]
        private UILabel declineButtonLabel;

        [SerializeField, Header("Buttons")]
        private GameObject acceptButton;
        [SerializeField]
        private GameObject declineButton;

        private string currentHeadlineLocaId;
        private string currentAcceptLocaId;
        private string currentDeclineLocaId;
        private MessageBoxButtons currentButtons;
        private System.Action currentAccept;
        private System.Action currentDecline;
        private System.Action onCancel;

        /// <summary>
        /// Defaults to true. Each Show call overwrites it with its hideMenu argument, and
        /// HideCurrentMenu exposes it to the base class.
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
            if (acceptButton) { UIEventListener.Get(acceptButton).onClick = HandleAcceptButtonClickEvent; }
            if (declineButton) { UIEventListener.Get(declineButton).onClick = HandleDeclineButtonClickEvent; }
        }

        /// <summary>
        /// With the defaults, only the accept button is visible. Any loca id left null or empty
        /// sets its label text to null.
        /// </summary>
        public void Show(string headlineLocaId, string acceptLoca = null, string declineLoca = null, MessageBoxButtons buttons = MessageBoxButtons.Yes,
            System.Action accept = null, System.Action decline = null, bool hideMenu = true, System.Action onHide = null, System.Action onCompleted = null, 
            System.Action onCancel = null)
        {
            this.hideMenu = hideMenu;
            this.currentHeadlineLocaId = headlineLocaId;
            this.currentAcceptLocaId = acceptLoca;
            this.currentDeclineLocaId = declineLoca;
            this.currentDecline = decline;
            this.currentAccept = accept;
            this.currentButtons = buttons;
            this.onCancel = onCancel;

            this.ShowInternal(onHide, onCompleted);
        }

        public override void UpdateData()
        {
            // Headline.
            if (headlineLabel) { headlineLabel.text = (!string.IsNullOrEmpty(currentHeadlineLocaId) ? Localizer.Get(currentHeadlineLocaId) : null); }

            // Buttons.
            if (acceptButton)
            {
                // MessageBoxButtons is tested as bit flags. Accept shows when the Yes bit is set
                // and decline when the No bit is set, so Yes | No shows both.
                NGUITools.SetActive(acceptButton, (currentButtons & MessageBoxButtons.Yes) == MessageBoxButtons.Yes);
                if (acceptButtonLabel)
                {
                    acceptButtonLabel.text = (!string.IsNullOrEmpty(currentAcceptLocaId) ? Localizer.Get(currentAcceptLocaId) : null);
                }
            }

            if (declineButton)
            {
                NGUITools.SetActive(declineButton, (currentButtons & MessageBoxButtons.No) == MessageBoxButtons.No);
                if (declineButtonLabel)
                {
                    declineButtonLabel.text = (!string.IsNullOrEmpty(currentDeclineLocaId) ? Localizer.Get(currentDeclineLocaId) : null);
                }
            }
        }

        protected override void PerformDefaultAction()
        {
            // Hides first and calls onCancel from the hide callback, unlike the two buttons, which
            // run their callback before hiding.
            this.Hide(() =>
            {
                if (onCancel != null)
                    onCancel.Invoke();
            });
        }

        void HandleAcceptButtonClickEvent(GameObject go)
        {
            // The accept callback runs before Hide. A null callback just closes the dialog.
            if (currentAccept != null) { currentAccept(); }
            this.Hide();
        }

        void HandleDeclineButtonClickEvent(GameObject go)
        {

            if (currentDecline != null) { currentDecline(); }
            this.Hide();
        }
    }
}

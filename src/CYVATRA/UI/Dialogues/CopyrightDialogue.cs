using elbeRo.AssetVerifier.Attributes;
using elbeRo.Localization;
using elbeRo.Platform;
using elbeRo.Singleton;
using CYVATRA.UI.Dialogues;
using System;
using elbeRo.Extensions;
using UnityEngine;

namespace CYVATRA.UI.Dialogues
{
	public sealed class CopyrightDialogue : AbstractDialog<CopyrightDialogue>
	{
		[VerifyNotNull, SerializeField]
        private GameObject termsOfUseButton;
		[VerifyNotNull, SerializeField]
		private GameObject privacyPolicyButton;
		[VerifyNotNull, SerializeField]
		private GameObject parentsButton;
		[SerializeField, VerifyNotNull]
		private UILabel versionLabel;

		[SerializeField]
		private string softwareVersionLocaID;
		[SerializeField]
		private string unityCopyrightLocaID;

        [SerializeField, TextArea(1, 1)]
        private string privacyPolicyURL;

        [SerializeField, TextArea(1, 1)]
        private string termsOfUseURL;
        
        [SerializeField, TextArea(1, 1)]
		private string parentsURL;


		public void Show()
		{
			ShowInternal();
		}

		public override void UpdateData()
		{
			// Plain assignment replaces any earlier handler, so calling UpdateData repeatedly
			// never stacks click handlers.
			UIEventListener.Get(termsOfUseButton).onClick = HandleTermsOfUseButtonClickedEvent;
			UIEventListener.Get(privacyPolicyButton).onClick = HandlePrivacyPolicyButtonClickedEvent;
			UIEventListener.Get(parentsButton).onClick = HandleParentsButtonClickedEvent;

			var version = RuntimePlayerSettings.BundleVersion;

			var uCopy = Localizer.Get(unityCopyrightLocaID);

			string vers = Localizer.Get(softwareVersionLocaID).Replace("[x]", version);

			string copyrightText = vers + "\n" + uCopy;

			versionLabel.text = copyrightText ;
		}

		private void HandleTermsOfUseButtonClickedEvent(GameObject go)
        {
			// The URL comes straight from the serialized field and is passed to
			// Application.OpenURL unchanged.
			Application.OpenURL(termsOfUseURL);
		}

		private void HandlePrivacyPolicyButtonClickedEvent(GameObject go)
        {
			Application.OpenURL(privacyPolicyURL);
		}

		private void HandleParentsButtonClickedEvent(GameObject go)
        {
			Application.OpenURL(parentsURL);
		}
	}
}

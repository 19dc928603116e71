/*
 * Dialog announcing a costume reward with its preview sprite; its OK button hides it.
 */
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Localization;
using elbeRo.Singleton;
using CYVATRA.Game.Costumes;
using UnityEngine;

namespace CYVATRA.UI.Dialogues
{
	[AddComponentMenu("CYVATRA/LevelEditor/UI/Dialogues/Costume Reward Dialogue")]
	public sealed class CostumeRewardDialogue : AbstractDialog<CostumeRewardDialogue>
	{
		[SerializeField]
		private GameObject okButton;
		[SerializeField, VerifyNotNull]
		private UILabel titleLabel;
		[SerializeField, VerifyNotNull]
		private UISprite costumeSprite;

		private CostumeItem costume;

		protected override void OnAwake()
		{
			base.OnAwake();

			if (okButton)
			{
				// Assignment replaces any existing click handler on the OK button.
				UIEventListener.Get(okButton).onClick = HandleOKButtonClickEvent;
			}
		}

		public void Show(CostumeItem costume)
		{
			// Stored before ShowInternal so UpdateData has a costume to read; UpdateData
			// dereferences it without a null check.
			this.costume = costume;
			ShowInternal();
		}

		public override void UpdateData()
		{
			costumeSprite.ApplySerializedSprite(costume.PreviewImage, false, true);
		}

		private void HandleOKButtonClickEvent(GameObject go)
		{
			Hide();
		}
	}
}

/*
 * Offers a costume try-out, unlocked by a rewarded video, once a level has been failed. Show opens
 * the dialog only when try-outs are allowed, a rewarded video is ready and ShopManager supplies a
 * costume; otherwise nothing appears. The try-out click passes through UIParentalGate and the
 * rewarded video. A successful watch closes the dialog, restarts the level and sets the costume.
 */
using System.Collections.Generic;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Audio;
using elbeRo.Legacy.NGUIExtensions.Extension;
using CYVATRA.Ads;
using CYVATRA.Game.Costumes;
using CYVATRA.GameLogic;
using CYVATRA.Level;
using CYVATRA.Shop;
using UnityEngine;

namespace CYVATRA.UI.Dialogues
{
	public sealed class TryMorePowerfulCostumeDialog : AbstractDialog<TryMorePowerfulCostumeDialog>
	{
		#region Dependency Variables

		[SerializeField]
		[VerifyNotNull]
		GameObject tryOutButton;
		[VerifyNotNull]
		[SerializeField]
		UISprite tryOutSprite;
		#endregion

		#region Private Variables
		CostumeItem tryOutCostume;
		#endregion

		#region Public Methods
		public void Show()
		{
			// If any condition fails, nothing is shown and no click handler is wired.
			if(ShopManager.CanUseTryOut && AdsManager.HasRewardedVideo())
			{
				tryOutCostume = ShopManager.GetTryOutCostume(true);

				if(tryOutCostume)
				{
					tryOutSprite.ApplySerializedSprite(tryOutCostume.PreviewImage);
					UIEventListener.Get(tryOutButton).onClick = HandleTryOutButtonClickEvent;

					ShowInternal();
				}
			}
		}
		#endregion

		#region AbstractDialog Implementation

		public override void UpdateData()
		{

		}

		#endregion

		#region Private Methods

		void HandleTryOutButtonClickEvent(GameObject go)
		{
			// Rechecked at click time; with no video ready the click is ignored.
			if (AdsManager.HasRewardedVideo())
			{
				// The gate context and the event location mark this entry point apart from the
				// level-intro offer in PowerUpDialogue.
				UIParentalGate.Instance.ShowIOS("TryOutfit_LevelFailed", false, null, null,
					onSuccess: () =>
				{
					// Runs only after a successful video. The dialog is hidden, the level
					// restarted (which ends any try-out) and then the try-out costume set.
					System.Action<bool> onWatch = (bool success) =>
					{
						if (success)
						{
							// Close dialog
							CYVATRA.UI.Dialogues.TryMorePowerfulCostumeDialog.Instance.Hide(null);
							LevelManager.RestartLevel();
							// Set current try out costume
							ShopManager.CurrentTryOutCostume = tryOutCostume;
						}
					};

					var param = new Dictionary<string, object>
					{
						{ "location", "Try Outfit Level Failed" }
					};
					AdsManager.ShowRewardedVideo(onWatch, AdLocation.General, eventParams: param);
				});
			}
		}
		#endregion
	}
}

/*
 * Offers a recommended costume as a try-out, unlocked by a rewarded video or by coins depending on
 * GameSettings.RecommendedCostumesVideo. TryShow picks the costume and, if one exists, opens the
 * dialog, handing the caller's callback to ShowInternal. Otherwise it calls that callback directly
 * and returns false. UpdateData shows the costume and the matching unlock container. The try-out
 * button handler, wired once in OnAwake, performs the unlock and sets
 * ShopManager.CurrentTryOutCostume.
 */
using System;
using elbeRo.Extensions;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Singleton;
using elbeRo.UI;
using elbeRo.UI.Window;
using CYVATRA.Ads;
using CYVATRA.Game.Costumes;
using CYVATRA.GameLogic;
using CYVATRA.Shop;
using CYVATRA.UI.Menu;
using SpilGames.Unity.Helpers.PlayerData;
using UnityEngine;

namespace CYVATRA.UI.Dialogues
{
	[AddComponentMenu("CYVATRA/UI/Dialogues/Recommended Costume Dialog")]
	public class RecommendedCostumeDialog : AbstractDialog<RecommendedCostumeDialog>
	{
		#region Inspector Variables

		[SerializeField]
		GameObject tryOutButton;
		[SerializeField]
		GameObject unlockByVideoContainer;
		[SerializeField]
		GameObject unlockByCoinsContainer;
		[SerializeField]
		UILabel unlockByCoinsLabel;

		[SerializeField]
		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		UISprite costumeSprite;

		#endregion

		#region Private Variables

		CostumeItem recommendedCostume;
		Action onCloseDialog;

		#endregion

		#region Unity Methods

		protected override void OnAwake()
		{
			base.OnAwake();

			// Wired once here rather than per showing, so the handler acts on whichever costume
			// TryShow chose last.
			if (tryOutButton)
				UIEventListener.Get(tryOutButton).onClick = HandleTryOutButtonClicked;
		}

		#endregion

		#region AbstractDialog Implementation

		public bool TryShow(Action onComplete = null)
		{
			onCloseDialog = onComplete;

			recommendedCostume = ShopManager.GetTryOutCostume(false, true);
			if (recommendedCostume != null)
			{
				recommendedCostume.WasShownAsRecommendedCostume = true;
				ShowInternal(onCloseDialog);
				return true;
			}

			// Invoke callback if dialog wasn't shown
			if (onCloseDialog != null) onCloseDialog();
			return false;
		}

		public override void UpdateData()
		{
			// Assumes recommendedCostume is set, which holds only after a TryShow that returned
			// true.
			costumeSprite.ApplySerializedSprite(recommendedCostume.PreviewImage, false, true);

			if (unlockByCoinsContainer)
			{
				// The two unlock containers exclude each other: coins when the video setting is
				// off, video when it is on.
				unlockByCoinsContainer.SetActive(!GameSettings.RecommendedCostumesVideo);

				if (unlockByCoinsLabel)
				{
					unlockByCoinsLabel.text = GameSettings.TryOutCoinPrice.IntToStringCulture();
				}
			}

			if (unlockByVideoContainer)
			{
				unlockByVideoContainer.SetActive(GameSettings.RecommendedCostumesVideo);
			}
		}

		#endregion

		#region Event Handlers

		void HandleTryOutButtonClicked(GameObject go)
		{
			if (GameSettings.RecommendedCostumesVideo)
			{
				// With no rewarded video ready, the click does nothing and the dialog stays open.
				if (AdsManager.HasRewardedVideo())
				{
					UIParentalGate.Instance.ShowIOS("TryRecommendedOutfit", false, null, null,
						onSuccess: () =>
						{
							Action<bool> onComplete = (bool success) =>
							{
								// The dialog hides whether or not the video was watched in full;
								// only a success sets the costume.
								if (success)
								{
									ShopManager.CurrentTryOutCostume = recommendedCostume;
								}
								Hide(null);
							};

							var param = new System.Collections.Generic.Dictionary<string, object>
							{
								{ "location", "Try Out Costume" }
							};
							AdsManager.ShowRewardedVideo(onComplete, AdLocation.General, eventParams: param);
						});
				}
			}
			else
			{
				// With enough coins, TryOutCoinPrice is deducted and the costume set before
				// hiding; otherwise this dialog stays open and the coins offer opens.
				if (LocalPlayer.HasEnoughCredits(GameSettings.TryOutCoinPrice, MoneyType.Coin))
				{
					LocalPlayer.RemoveCredits(GameSettings.TryOutCoinPrice,
						MoneyType.Coin,
						PlayerDataUpdateReasons.ItemBought,
						"Try_Costume",
						recommendedCostume.CostumeName);

					// Set current try out costume
					ShopManager.CurrentTryOutCostume = recommendedCostume;

					Hide(null);
				}
				// We don't have enough money, let's buy some
				else
				{
					// Show More Coins Offer
					OpenMoreCoinsMenu();
				}
			}
		}

		/// <summary>
		/// Fades the camera in, opens the coins menu without deactivating the current menu, then
		/// fades back out.
		/// </summary>
		protected virtual void OpenMoreCoinsMenu()
		{
			// Show More Coins Offer after fade in animation
			CameraFade.FadeIn(() =>
			{
				MenuManager.Instance.ActivateMenu(
					UIPurchaseCreditsButtonOffer.GetMoreCoinsMenu(), deactivationType: MenuDeactivationType.None);
				CameraFade.FadeOut(null);
			});
		}

		#endregion
	}
}

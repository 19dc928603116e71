/*
 * Before a level, offers two power-ups and, when conditions allow, a costume try-out unlocked by a
 * rewarded video. Show fills and enables both PowerUpSlot instances, hiding them while a try-out
 * costume is already active. It then decides whether to offer a try-out, opens the dialog and lays
 * out the table again. Clicking the try-out passes through UIParentalGate and the rewarded video.
 * On success the dialog closes, the level restarts and the chosen costume becomes the current
 * try-out. CloseDialogue disables the slot buttons before hiding.
 */
using System;
using System.Collections.Generic;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Attributes;
using elbeRo.Audio;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Localization;
using elbeRo.UI;
using CYVATRA.Ads;
using CYVATRA.Game.Costumes;
using CYVATRA.GameLogic;
using CYVATRA.Level;
using CYVATRA.PowerUp;
using CYVATRA.UI.PowerUp;
using UnityEngine;

namespace CYVATRA.UI.Dialogues
{
	public sealed class PowerUpDialogue : AbstractDialog<PowerUpDialogue>
	{
		#region Dependency Variables

		[SerializeField]
		[VerifyNotNull]
		PowerUpSlot slot01;

		[VerifyNotNull]
		[SerializeField]
		PowerUpSlot slot02;

		[SerializeField]
		[VerifyNotNull]
		UITable containerTable;
		[VerifyNotNull]
		[SerializeField]
		GameObject tryOutContainer;
		[VerifyNotNull]
		[SerializeField]
		GameObject tryOutButton;
		[VerifyNotNull]
		[SerializeField]
		UISprite tryOutSprite;

		#endregion

		#region Private Variables

		bool isChangingToShop = false;

		/// <summary>
		/// The costume offered in this showing; Show resets it to null first, so an earlier offer
		/// is never reused.
		/// </summary>
		CostumeItem tryOutCostume = null;

		#endregion

		#region Public Methods

		public bool IsChangingToShop { get { return isChangingToShop; } set { isChangingToShop = value; } }

		public void Show(PowerUpItem power01, PowerUpItem power02, bool allowTryOut)
		{
			slot01.UpdatePower(power01);
			slot01.EnableViewVideoButton(true);
			slot01.EnableBuyButton(true);

			slot02.UpdatePower(power02);
			slot02.EnableViewVideoButton(true);
			slot02.EnableBuyButton(true);

			// Hide if player is trying out a costume.
			NGUITools.SetActive(slot01.gameObject, CYVATRA.Shop.ShopManager.CurrentTryOutCostume == null);
			NGUITools.SetActive(slot02.gameObject, CYVATRA.Shop.ShopManager.CurrentTryOutCostume == null);

			tryOutCostume = null;
			// All five must hold: the caller allows it, no deal promotion is active, no try-out is
			// running, the shop permits try-outs and a rewarded video is ready.
			if (allowTryOut && !LocalPlayer.DealPromotionActive && CYVATRA.Shop.ShopManager.CurrentTryOutCostume == null && CYVATRA.Shop.ShopManager.CanUseTryOut && AdsManager.HasRewardedVideo())
			{
				tryOutCostume = CYVATRA.Shop.ShopManager.GetTryOutCostume(true);
			}
			NGUITools.SetActive(tryOutContainer, tryOutCostume != null);

			if(tryOutCostume)
			{
				tryOutSprite.ApplySerializedSprite(tryOutCostume.PreviewImage);
				UIEventListener.Get(tryOutButton).onClick = HandleTryOutButtonClickEvent;
			}

			ShowInternal();
			// Called after the slots and the try-out container are toggled, so the table lays out
			// the final set of children.
			containerTable.Reposition();
		}

		#endregion

		#region AbstractDialog Implementation

		public override void UpdateData()
		{

		}

		public void CloseDialogue()
		{
			slot01.EnableViewVideoButton(false);
			slot01.EnableBuyButton(false);

			slot02.EnableViewVideoButton(false);
			slot02.EnableBuyButton(false);

			Hide(null);
		}

		protected override void PerformDefaultAction()
		{

		}

		#endregion

		#region Private Methods

		void HandleTryOutButtonClickEvent(GameObject go)
		{
			// Availability is checked again at click time, since it may have changed after Show.
			if (AdsManager.HasRewardedVideo())
			{
				UIParentalGate.Instance.ShowIOS("TryOutfit_LevelIntro", false, null, null,
					onSuccess: () =>
				{
					Action<bool> onWatch = (bool success) =>
					{
						if (success)
						{
							// Goes through the singleton instance; the level is restarted before
							// the costume is set as the current try-out.
							PowerUpDialogue.Instance.CloseDialogue();
							LevelManager.RestartLevel();
							// Set current try out costume
							CYVATRA.Shop.ShopManager.CurrentTryOutCostume = tryOutCostume;
						}
					};

					var param = new Dictionary<string, object>
					{
						{ "location", "Try Outfit Level Intro" }
					};
					AdsManager.ShowRewardedVideo(onWatch, AdLocation.General, eventParams: param);
				});
			}
		}
		#endregion
	}
}

/*
 * Button that shows the current deal promotion's name, image and countdown; it refreshes when
 * enabled, then follows the player's deal timer and hides itself once the remaining time goes
 * negative.
 */
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Localization;
using elbeRo.Platform;
using elbeRo.Singleton;
using CYVATRA.Platform.IAP.Components;
using UnityEngine;

namespace CYVATRA.UI 
{
	public class DealPromotionButton : CachedMonoBehaviour
	{
		[SerializeField, VerifyNotNull]
		private UILabel timerLabel;
		[SerializeField, VerifyNotNull]
		private UILabel dealNameLabel;
		[SerializeField, VerifyNotNull]
		private UITexture imageTexture;


		protected override void OnEnable()
		{
			base.OnEnable();

            UpdateData();

			// Paired with the removal in OnDisable, so a disabled button receives no timer ticks.
			if (LocalPlayer.DealPromotionTimer != null)
			{
				LocalPlayer.DealPromotionTimer.OnTimerInterval += UpdateTimer;
			}

        }

        void OnDisable() 
        {
			if(LocalPlayer.DealPromotionTimer != null) 
            {
				LocalPlayer.DealPromotionTimer.OnTimerInterval -= UpdateTimer;
			}
        }

        private void UpdateData()
        {
			if(LocalPlayer.DealPromotionActive) 
            {
				var dealPromotion = LocalPlayer.CurrentDealPromotion.GetComponent<PromotionDealComponent>();
				dealNameLabel.text = Localizer.Get(dealPromotion.TitleLoca);

				var imageSize = dealPromotion.ImageSize;
				var ratio = imageSize.x / imageSize.y;

				imageTexture.mainTexture = dealPromotion.Image;

				// Set max value to prevent to big images
				imageTexture.width = Mathf.Clamp(Mathf.RoundToInt(imageSize.x), 0, 256);
				// Height is derived from the clamped width, e.g. a 512x256 image gives ratio 2,
				// width 256 and height 128; the aspect ratio holds unless the height exceeds 192.
				imageTexture.height = Mathf.Clamp(Mathf.RoundToInt(imageTexture.width / ratio), 0, 192);

                UpdateTimer();
			}
		}

		private void UpdateTimer()
		{
			var remainingTime = LocalPlayer.DealRemainingTime;

			if(remainingTime.TotalSeconds >= 0)
			{
				timerLabel.text = remainingTime.ToDynamicTimeString("D");
			}
			else
			{
				// Deactivating the object also runs OnDisable, which removes the handler again;
				// removing a handler that is no longer attached has no effect.
				if (LocalPlayer.DealPromotionTimer != null)
				{
					LocalPlayer.DealPromotionTimer.OnTimerInterval -= UpdateTimer;
				}
				
                cachedGameObject.SetActive(false);
			}
		}
	}
}

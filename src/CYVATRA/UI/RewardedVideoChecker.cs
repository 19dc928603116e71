/*
 * Drives a rewarded-video button: while no ad location is active it asks AdsManager each frame
 * whether the daily limit for its ad location is reached, and it greys the button and shows a
 * countdown when it is. On click it opens a parental gate before showing the video. The isDisabled
 * flag is shared by Update, UpdateTimer and OnClick, so a click is ignored whenever the last
 * status check found the limit reached.
 */
namespace CYVATRA.UI
{
	using Dialogues;
	using Ads;
	using GameLogic;
	using Menu;
	using elbeRo.Singleton;
	using ThirdParty;
	using elbeRo.UI.Window;
	using UnityEngine;
	using elbeRo.General;
	using System;
	using System.Collections.Generic;
	
	public sealed class RewardedVideoChecker : CachedMonoBehaviour
	{
		[SerializeField] AdLocation adLocation = AdLocation.General;
		[SerializeField] string trackEvent = "earn_20000";
		
		[SerializeField] UILabel timeLabel;
		[SerializeField] string location;
		[SerializeField] UILabel coinAmountLabel;
		
		bool isDisabled;
		/// <summary>
		/// Starts true so that the first check finding the limit not reached still counts as a
		/// change; OnEnable also forces a refresh through ignorePreviousState.
		/// </summary>
		bool previousDisabledState = true;
		
		protected override void OnEnable()
		{
			base.OnEnable();
			
			UpdateButtonStatus(true);
		}
		
		public void Update()
		{
			// Status is re-read only while AdsManager reports no active ad location, so the button
			// keeps its state during an ad.
			if (AdsManager.ActiveAdLocation == AdLocation.None)
			{
				UpdateButtonStatus();
			}
			
			if (isDisabled)
			{
				UpdateTimer();
			}
		}
		
		void UpdateButtonStatus(bool ignorePreviousState = false)
		{
			isDisabled = AdsManager.IsDailyLimitReached(adLocation);
			
			// Label visibility and saturation are touched only when the state flips or a refresh
			// is forced.
			if (isDisabled != previousDisabledState || ignorePreviousState)
			{
				if (timeLabel != null)
				{
					NGUITools.SetActive(timeLabel.cachedGameObject, isDisabled);
				}
				
				cachedGameObject.SetSaturation(isDisabled ? 0f : 1f);
				
				previousDisabledState = isDisabled;
			}
			
			if (coinAmountLabel)
			{
				coinAmountLabel.text = GameSettings.RewardedVideoCoins.ToString("n0");
			}
		}
		
		void UpdateTimer()
		{
			if (isDisabled)
			{
				string startDate = AdsManager.GetRewardedVideoStartDate();
				
				// If start date not found - reset the limit and start from the begining.
				if (string.IsNullOrEmpty(startDate))
				{
					RewardVideoData.ResetDailyLimit();
					startDate = AdsManager.GetRewardedVideoStartDate();
				}
				
				// The limit resets one day after the stored start; e.g. start 09:30 and now 15:45
				// the same day leaves 17:45:00, shown as "17:45:00".
				DateTime ts_base = Convert.ToDateTime(startDate);
				DateTime ts_target = ts_base.AddDays(1);
				TimeSpan ts_current = ts_target - DateTime.Now;

				if (timeLabel != null)
				{
					timeLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}", ts_current.Hours, ts_current.Minutes, ts_current.Seconds);
				}
			}
		}
		
		void OnClick()
		{
			if (!isDisabled)
			{
				// The gate name carries the ad location, e.g. "RewardedVideo_General"; the video
				// and the tracking run only inside the gate's success callback.
				MonoBehaviourSingleton<UIParentalGate>.Instance.ShowIOS("RewardedVideo_" + adLocation, false, null, null, () => 
				{
					Dictionary<string, object> millibiteData = new Dictionary<string, object>()
					{
						{ "location", location },
					};
					
					AdsManager.ShowRewardedVideo(success =>
					{
						// The result menu is updated with the success flag before it is activated.
						var menu = MonoBehaviourSingleton<MenuManager>.Instance.GetMenu("ChartboostVideo") as UIChartboostVideoMenu;
						menu.UpdateMenu(success);
						
						MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu(menu, null, MenuDeactivationType.Deactivate);
					}, eventParams: millibiteData);
					
					if (!string.IsNullOrEmpty(trackEvent))
					{
						MonoBehaviourSingleton<SpilCYVATRA>.Instance.TrackRewardButtonClick(trackEvent);
					}
				});
			}
		}
	}
}

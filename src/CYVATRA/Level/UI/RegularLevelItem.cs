/*
 * Displays one regular level as a tappable grid entry. UpdateData copies the level's stars, title,
 * icon, background, lock saturation, sparkle, recommended stats and early-unlock marker onto the
 * widgets, and runs again whenever a PlayerPrefs event arrives for this level's score, stars or
 * unlock key. Clicking a playable level goes through a quest prompt, then a recommended costume
 * dialog (skipped for the first two levels of world 1), then a cross-promotion ad, and then starts
 * the level. Clicking a locked level with early unlock available shows a parental gate and a
 * rewarded video, and unlocks the level when the video reports success.
 */
using System.Collections.Generic;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;
using elbeRo.Extensions;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Localization;
using CYVATRA.Ads;
using CYVATRA.Game.Missions.UI;
using CYVATRA.GameLogic;
using CYVATRA.ThirdParty;
using CYVATRA.UI;
using CYVATRA.UI.Dialogues;
using UnityEngine;
using UnityEngine.UI;

namespace CYVATRA.Level.UI
{
	[AddComponentMenu("CYVATRA/UI/RegularLevel Item")]
	public sealed class RegularLevelItem : AbstractLevelItem
	{
		#region Fields

		[SerializeField]
		[VerifyNotNull]
		UISprite[] stars;

		[VerifyNotNull]
		[SerializeField]
		UISprite backgroundSprite;

		[SerializeField]
		[VerifyNotNull]
		UILabel title;

		[SerializeField]
		[VerifyNotNull]
		UISprite uniqueProp;

		[SerializeField]
		[VerifyNotNull]
		VeediCYVATRA veediButton;

		[VerifyNotNull]
	    [SerializeField]
	    GameObject earlyUnlockContainer;

		[SerializeField]
		[VerifyNotNull]
		[Header("Recommended Values")]
		UILabel recommendedSpeedLabel;

		[SerializeField]
		[VerifyNotNull]
		UILabel recommendedAirtimeLabel;

		[SerializeField]
		[VerifyNotNull]
		GameObject recommendedStatsContainer;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Null when the assigned level is not a RegularLevelData, which makes UpdateData,
		/// StartLevel and OnClick do nothing.
		/// </summary>
		RegularLevelData RegularLevel
		{
            get 
            {
                return Level as RegularLevelData;
            }
        }

		#endregion Properties

		#region Methods

		#region Unity Callbacks

		protected override void OnEnable()
		{
			base.OnEnable();
			// Subscribed only while enabled; OnDisable removes the same handler, so a disabled
			// item is not refreshed by pref changes.
			EventSystem.Instance.AddListener<PlayerPrefsEvent>(HandlePlayerPrefsChanged);
		}

		protected override void OnDisable()
		{
			EventSystem.Instance.RemoveListener<PlayerPrefsEvent>(HandlePlayerPrefsChanged);
			base.OnDisable();
		}

		#endregion

		public override void UpdateData()
		{
			base.UpdateData();
			if (RegularLevel)
			{
				var starsWon = RegularLevel.WonStars;
				var unlocked = RegularLevel.IsUnlocked;
				for (int i = 0; i < stars.Length; i++)
				{
					stars[i].gameObject.SetActive(unlocked);
					// Star i is coloured only when the level is unlocked and more than i stars
					// were won; with 2 stars won on three sprites the result is colour, colour,
					// grey.
					stars[i].spriteName = (!unlocked || starsWon <= i) ? "star_small_grey" : "Star_Small_Color"; 
				}

				if (title)
				{
				    title.text = RegularLevel.Title;
				}

				// The icon is visible only for RegularShow levels, but the sprite and pivot are
				// applied in every case.
				uniqueProp.gameObject.SetActive(RegularLevel.ShowType == ShowType.RegularShow);
				uniqueProp.ApplySerializedSprite(RegularLevel.IconSprite);
				uniqueProp.pivot = UIWidget.Pivot.Center;

				backgroundSprite.ApplySerializedSprite(RegularLevel.BackgroundSprite);
				backgroundSprite.pivot = UIWidget.Pivot.Center;

				// Locked levels render fully desaturated (0) and unlocked levels at full
				// saturation (1).
				gameObject.SetSaturation(RegularLevel.IsUnlocked ? 1f : 0f);

				var lastLevel = LevelManager.LastUnlockedLevel;
				// Sparkle marks the last unlocked level, but only when no level is waiting for its
				// unlock and this level is not itself pending.
				var sparkle = !RegularLevel.IsPendingUnlock && LevelManager.FirstPendingUnlockLevel == null && lastLevel == RegularLevel;

				EnableSparkle(sparkle);

				recommendedStatsContainer.SetActive(GameSettings.EnableRecommendedStats);
				// P0 formats a fraction as a whole percentage, so 0.85 shows as 85 percent, with
				// the sign placed according to the current culture.
				recommendedSpeedLabel.text = string.Format("{0:P0}", RegularLevel.RecommendedSpeed);
				recommendedAirtimeLabel.text = string.Format("{0:P0}", RegularLevel.RecommendedAirtime);
                
                earlyUnlockContainer.SetActive(RegularLevel.EarlyUnlockAvailable);
			}
		}

		private void StartLevel()
		{
			if (RegularLevel)
			{
				var world = RegularLevel.World;
				// Levels 1 and 2 of world 1 count as tutorial and skip the costume dialog.
				var isTutorial = world != null && world.WorldId == 1 && (RegularLevel.LevelId == 1 || RegularLevel.LevelId == 2);
				if (GameSettings.EnableRecommendedStats && !isTutorial)
				{
					// Each step receives the next one as its callback, so the level starts only
					// from inside the cross-promotion callback.
					RecommendedCostumeDialog.Instance.TryShow(() => AdsManager.TryShowCrossPromotion(() => LevelManager.StartLevel(RegularLevel)));
				}
				else
				{
					AdsManager.TryShowCrossPromotion(() => LevelManager.StartLevel(RegularLevel));
				}
			}
		}

		void OnClick()
		{
			if (!RegularLevel) return;
            
			// The selection is recorded before either branch runs, so it is set even when the
			// click does nothing else.
			LevelManager.CurrentSelectedLevel = RegularLevel;

            // An unlocked level that is still pending unlock falls into the else branch.
            if (RegularLevel.IsUnlocked && !RegularLevel.IsPendingUnlock)
            {
                QuestDialog.Instance.TryShowNewQuest(()=> StartLevel(),null );
            }
            else
		    {
                // If we're currently unlocked, then we don't want to do anything here because you can only unlock levels that are
                // locked/playable. Otherwise, we can show the rewarded video ad.
                if (RegularLevel.EarlyUnlockAvailable)
                {
					UIParentalGate.Instance.ShowIOS("EarlyUnlockLevel", false, onSuccess: () => {
						AdsManager.ShowRewardedVideo((bool success) => {
							if (success) {
								// On a successful video the level is pended for unlock, the
								// sparkle is turned on and the unlock runs; a failed video changes
								// nothing.
								LevelManager.PendUnlockLevel(RegularLevel, true);
								Debug.Log("[LEVEL][" + RegularLevel.LevelId + "][UNLOCKED] - via advertisements");
								EnableSparkle(true);
								PerformUnlock(true);
							}
						}, AdLocation.Level, eventParams: new Dictionary<string, object>() {{"location", "Unlock Level " + RegularLevel.LevelId}});
						// The reward click is tracked once the gate succeeds, right after the
						// video is requested, whatever the video's result.
						SpilCYVATRA.Instance.TrackRewardButtonClick("L" + RegularLevel.LevelId);
					});
				}
            }
		}

		void HandlePlayerPrefsChanged(PlayerPrefsEvent @event)
		{
			// Keys are the pref name followed directly by the level id, for example "LevelStars7"
			// for level 7.
			if (@event.Key == "LevelScore" + Level.LevelId
				|| @event.Key == "LevelStars" + Level.LevelId
				|| @event.Key == "LevelUnlocked" + Level.LevelId)
			{
				UpdateData();
			}
		}

		#endregion
	}
}

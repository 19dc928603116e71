/*
 * Shows the current costume's air time and speed against the selected level's recommended values,
 * and lets the player raise either skill with coins or, when offered, for free by watching a
 * rewarded video. OnEnable draws everything at once and subscribes to CostumeUpgradeEvent, and
 * OnDisable unsubscribes and stops any bar animation still running. When an upgrade event arrives,
 * HandleUpgradeEvent redraws that skill's bar one segment at a time and then chains a trail from
 * the upgrade button to the costume and an effect at the costume. Each bar is rebuilt from eleven
 * pooled segments on every refresh and colored by comparing each segment's index with the skill
 * value times ten. Free upgrades take turns between the two skills through
 * LocalPlayer.CurrentFreeUpgrade.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Audio;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Legacy.NGUIExtensions.UI.Stretching;
using elbeRo.Pooling;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using CYVATRA.Ads;
using CYVATRA.Game.Costumes;
using CYVATRA.Game.Dolphin;
using CYVATRA.GameLogic;
using CYVATRA.Level;
using CYVATRA.Shop;
using CYVATRA.UI.Dialogues;

namespace CYVATRA.UI.Shop
{
	[AddComponentMenu("CYVATRA/UI/Shop/UpgradeCostumeMenu")]
	public class UpgradeCostumeMenu : CYVATRA.UI.Menu.UIMDSMenu
	{
		#region Inspector Variables
		[VerifyNotNull]
		[SerializeField] private UnityEngine.GameObject backButton;
		[VerifyNotNull]
		[SerializeField] private UnityEngine.GameObject addCoinsButton;
		[VerifyNotNull]
		[SerializeField] private UnityEngine.GameObject playButton;
		[VerifyNotNull]
		[SerializeField] private UITexture playButtonTexture;
		[VerifyNotNull]
		[SerializeField] private UnityEngine.Texture2D playButtonGreen;
		[VerifyNotNull]
		[SerializeField] private UnityEngine.Texture2D playButtonRed;
		[VerifyNotNull]
		[SerializeField] private UnityEngine.Transform effectTarget;
		/// <summary>
		/// Added to the trail target position to place the effect that plays on the costume after
		/// an upgrade.
		/// </summary>
		[SerializeField] private Vector3 effectOffset;
		[VerifyNotNull]
		[Header("Upgrades")]
		[SerializeField] private UnityEngine.GameObject upgradeSpeedButton;
		[VerifyNotNull]
		[SerializeField] private UnityEngine.GameObject upgradeAirTimeButton;
		[VerifyNotNull]
		[SerializeField] private UnityEngine.GameObject freeAirTimeButton;
		[VerifyNotNull]
		[SerializeField] private UnityEngine.GameObject freeSpeedButton;
		/// <summary>
		/// Template for one bar segment; it is hidden in Awake and cloned eleven times into each
		/// bar on every refresh.
		/// </summary>
		[VerifyNotNull]
		[SerializeField] private UnityEngine.GameObject upgradeBarSegment;
		[VerifyNotNull]
		[SerializeField] private UnityEngine.GameObject airTimeContainer;
		[VerifyNotNull]
		[SerializeField] private UnityEngine.GameObject speedContainer;
		[VerifyNotNull]
		[SerializeField] private UIStretchWidget speedStretch;
		[VerifyNotNull]
		[SerializeField] private UIStretchWidget airtimeStretch;
		[VerifyNotNull]
		[SerializeField] private UIWidgetContainer airtimeBar;

		[VerifyNotNull]
		[SerializeField] private UIWidgetContainer speedBar;

		[VerifyNotNull]
		[SerializeField] private UILabel airtimeLabel;

		[VerifyNotNull]
		[SerializeField] private UILabel speedLabel;

		[VerifyNotNull]
		[SerializeField] private UILabel airtimeCostsLabel;

		[VerifyNotNull]
		[SerializeField] private UILabel speedCostsLabel;

		/// <summary>
		/// Segments below the current value get this color.
		/// </summary>
		[SerializeField] private UnityEngine.Color segmentEnabledColor = Color.yellow;

		/// <summary>
		/// Segments at or above the recommended value that the costume has not reached get this
		/// color.
		/// </summary>
		[SerializeField] private UnityEngine.Color segmentDisabledColor = Color.white;

		/// <summary>
		/// Segments between the current value and the recommended value get this color, marking
		/// what is still needed.
		/// </summary>
		[SerializeField] private UnityEngine.Color segmentNeededColor = Color.red;

		[VerifyNotNull]
		[SerializeField] private UnityEngine.GameObject upgradeCoinEffect;

		[VerifyNotNull]
		[SerializeField] private UnityEngine.GameObject upgradeSparkleEffect;

		[VerifyNotNull]
		[SerializeField] private AudioObject upgradeSound;

		/// <summary>
		/// The spawned instance needs a ParticleSystem component, because the trail tween's
		/// completion callback stops it.
		/// </summary>
		[SerializeField] private UnityEngine.GameObject upgradeTrailEffect;
		[VerifyNotNull]
		[SerializeField] private UnityEngine.GameObject upgradeAirtimeEffect;
		[VerifyNotNull]
		[SerializeField] private UnityEngine.GameObject upgradeSpeedEffect;
		[VerifyNotNull]
		[SerializeField] private UnityEngine.GameObject speedHint;
		[VerifyNotNull]
		[SerializeField] private UnityEngine.GameObject airtimeHint;
		[VerifyNotNull]
		[SerializeField] private UILabel recommendedSpeedLabel;
		[VerifyNotNull]
		[SerializeField] private UILabel recommendedAirtimeLabel;

		/// <summary>
		/// Seconds between one segment lighting up and the next during an animated fill; only
		/// HandleUpgradeEvent passes it, and every other refresh fills at once.
		/// </summary>
		[SerializeField] private float upgradeBarFillInterval = 0.5f;
		#endregion

		/// <summary>
		/// Handles to running fill animations, one per bar. A new fill for a bar kills the old one
		/// first, so two animations never color the same segments.
		/// </summary>
		private elbeRo.General.Coroutine speedUpgradeBarFillCoroutine;
		private elbeRo.General.Coroutine airtimeUpgradeBarFillCoroutine;

		#region Private Methods
		protected override void Awake ()
		{
			base.Awake();
			this.upgradeBarSegment.SetActive(false);
			UIEventListener.Get(this.backButton).onClick = this.HandleBackButtonClickEvent;
			UIEventListener.Get(this.addCoinsButton).onClick = this.HandleAddCoinsClickEvent;
			UIEventListener.Get(this.upgradeSpeedButton).onClick = this.HandleUpgradeSpeedButtonClickEvent;
			UIEventListener.Get(this.freeSpeedButton).onClick = this.HandleFreeSpeedButtonClickEvent;
			UIEventListener.Get(this.upgradeAirTimeButton).onClick = this.HandleUpgradeAirTimeButtonClickEvent;
			UIEventListener.Get(this.freeAirTimeButton).onClick = this.HandleFreeAirTimeButtonClickEvent;
			UIEventListener.Get(this.playButton).onClick = this.HandlePlayButtonClickEvent;
		}

		protected override void OnEnable ()
		{
			base.OnEnable();
			// Runs before the listener is added, with interval 0, so the bars show their current
			// state at once when the menu opens.
			this.UpdateData();
			elbeRo.EventSystems.EventSystem.Instance.AddListener<Events.Costumes.CostumeUpgradeEvent>(this.HandleUpgradeEvent);
		}

		private void OnDisable()
		{
			elbeRo.EventSystems.EventSystem.Instance.RemoveListener<Events.Costumes.CostumeUpgradeEvent>(this.HandleUpgradeEvent);
			// True while a fill animation handle is held; it is killed and cleared so no coroutine
			// keeps coloring segments while the menu is hidden.
			if(this.speedUpgradeBarFillCoroutine)
			{
				this.speedUpgradeBarFillCoroutine.KillCoroutine();
				speedUpgradeBarFillCoroutine = null;
			}
			if(this.airtimeUpgradeBarFillCoroutine)
			{
				this.airtimeUpgradeBarFillCoroutine.KillCoroutine();
				this.airtimeUpgradeBarFillCoroutine = null;
			}
		}

		/// <summary>
		/// Acts only when the selected level is a RegularLevelData; for any other level the labels,
		/// hints and play button texture keep their previous state. The play button turns red if
		/// either skill is below its recommendation.
		/// </summary>
		private void UpdateRecommendedData()
		{
			CYVATRA.Level.RegularLevelData level = LevelManager.CurrentSelectedLevel as CYVATRA.Level.RegularLevelData;
			if(level)
			{
				bool showSpeedHint = CostumeManager.CurrentCostume.Speed < level.RecommendedSpeed;
				bool showAirtimeHint = CostumeManager.CurrentCostume.AirTime < level.RecommendedAirtime;

				// Formats as a whole percentage, so 0.7 shows as 70 percent.
				recommendedSpeedLabel.text = String.Format("{0:P0}", level.RecommendedSpeed);
				recommendedSpeedLabel.color = showSpeedHint ? Color.red : Color.green;

				recommendedAirtimeLabel.text = String.Format("{0:P0}", level.RecommendedAirtime);
				recommendedAirtimeLabel.color = showAirtimeHint ? Color.red : Color.green;

				NGUITools.SetActive(speedHint, showSpeedHint);
				NGUITools.SetActive(airtimeHint, showAirtimeHint);
				playButtonTexture.mainTexture = (showSpeedHint || showAirtimeHint) ? playButtonRed : playButtonGreen;
			}
		}

		private void UpdateData(float interval = 0.0f)
		{
			CostumeItem costume = CostumeManager.CurrentCostume;
			this.UpdateSkillsData(costume, interval);
			this.UpdateRecommendedData();
		}

		private void UpdateSkillsData(CostumeItem costume, float interval = 0.0f)
		{
			UpdateAirTimeData(costume, interval);
			UpdateSpeedData(costume, interval);
		}

		/// <summary>
		/// Does nothing while the air time container is hidden or the level is not a
		/// RegularLevelData, and in that case onComplete is never called, so the upgrade effects
		/// chained on it do not play.
		/// </summary>
		private void UpdateAirTimeData(CostumeItem costume, float interval = 0.0f, Action onComplete = null)
		{
			if(this.airTimeContainer.activeInHierarchy)
			{
				// Free air time is offered only when free upgrades are enabled, a rewarded video
				// is ready and air time is below the free cap. It also needs air time to be the
				// current turn, or speed to be the turn with speed already at the cap, so a maxed
				// skill hands its turn to the other.
				bool allowFreeSkillUpgrade = GameSettings.AllowFreeSkillUpgrades && AdsManager.HasRewardedVideo()
				                          && costume.AirTime < GameSettings.MaxFreeUpgradeValue
				                          && (LocalPlayer.CurrentFreeUpgrade == Skill.Airtime
				                          || (LocalPlayer.CurrentFreeUpgrade == Skill.Speed
				                          && costume.Speed >= GameSettings.MaxFreeUpgradeValue));

				int costs = costume.GetNextAirTimeUpgradeCosts();
				// The paid button hides when the next upgrade costs 0 or less, and also whenever
				// the free button is shown, so the two never appear together.
				this.upgradeAirTimeButton.SetActive(costs > 0 && !allowFreeSkillUpgrade);
				this.freeAirTimeButton.SetActive(allowFreeSkillUpgrade);

				CYVATRA.Level.RegularLevelData level = LevelManager.CurrentSelectedLevel as CYVATRA.Level.RegularLevelData;
				if(level)
				{
					this.airtimeLabel.text = String.Format("{0:P0}", costume.AirTime);
					this.airtimeLabel.color = costume.AirTime >= level.RecommendedAirtime ? Color.green : Color.red;
					this.airtimeCostsLabel.text = costs.IntToStringCulture();

					// A fresh list each time, because CreateUpgradeBarSegments clears the bar and
					// adds new segments to it.
					List<UISprite> airtimeSegmentSprites = new List<UISprite>();
					this.CreateUpgradeBarSegments(airtimeSegmentSprites, this.airtimeBar);

					if(this.airtimeUpgradeBarFillCoroutine)
					{
						this.airtimeUpgradeBarFillCoroutine.KillCoroutine();
					}
					// Values are scaled by ten and truncated to segment counts: air time 0.75
					// gives 7 lit segments, and a recommendation of 0.9 gives 9, so segments 7 and
					// 8 are colored as needed and 9 and 10 as disabled.
					this.airtimeUpgradeBarFillCoroutine = this.UpdateUpgradeBar(airtimeSegmentSprites, (int)(costume.AirTime * 10), (int)(level.RecommendedAirtime * 10), interval, onComplete);
					// Applied after the segments are rebuilt so the stretch uses the new layout.
					this.airtimeStretch.ApplyStretch();
				}
			}
		}

		/// <summary>
		/// Mirrors UpdateAirTimeData for speed, including skipping onComplete when the container is
		/// hidden or the level is not regular.
		/// </summary>
		private void UpdateSpeedData(CostumeItem costume, float interval = 0.0f, Action onComplete = null)
		{
			if(this.speedContainer.activeInHierarchy)
			{
				// Same rule as for air time with the skills swapped: speed is free on its own
				// turn, or on air time's turn once air time has reached the cap.
				bool allowFreeSkillUpgrade = GameSettings.AllowFreeSkillUpgrades && AdsManager.HasRewardedVideo()
								     && costume.Speed < GameSettings.MaxFreeUpgradeValue
				                     && (LocalPlayer.CurrentFreeUpgrade == Skill.Speed
				                     || (LocalPlayer.CurrentFreeUpgrade == Skill.Airtime
				                     && costume.AirTime >= GameSettings.MaxFreeUpgradeValue));

				int costs = costume.GetNextSpeedUpgradeCosts();
				this.upgradeSpeedButton.SetActive(costs > 0 && !allowFreeSkillUpgrade);
				this.freeSpeedButton.SetActive(allowFreeSkillUpgrade);

				CYVATRA.Level.RegularLevelData level = LevelManager.CurrentSelectedLevel as CYVATRA.Level.RegularLevelData;
				if(level)
				{
					this.speedLabel.text = String.Format("{0:P0}", costume.Speed);
					this.speedLabel.color = costume.Speed >= level.RecommendedSpeed ? Color.green : Color.red;
					this.speedCostsLabel.text = costs.IntToStringCulture();

					List<UISprite> speedSegmentSprites = new List<UISprite>();
					this.CreateUpgradeBarSegments(speedSegmentSprites, this.speedBar);

					if(this.speedUpgradeBarFillCoroutine)
					{
						this.speedUpgradeBarFillCoroutine.KillCoroutine();
					}
					this.speedUpgradeBarFillCoroutine = this.UpdateUpgradeBar(speedSegmentSprites, (int)(costume.Speed * 10), (int)(level.RecommendedSpeed * 10), interval, onComplete);
					this.speedStretch.ApplyStretch();
				}
			}
		}

		/// <summary>
		/// With a positive interval it starts FillUpgradeBarOverTime and returns its handle, and
		/// onComplete runs after the last segment lights. Otherwise it colors all segments at once,
		/// calls onComplete right away and returns null, so the caller then holds no running
		/// handle.
		/// </summary>
		private elbeRo.General.Coroutine UpdateUpgradeBar (IList<UISprite> segments, int currentValue, int recommendedValue, float interval = 0.0f, Action onComplete = null)
		{
			if (interval > 0.0f)
			{
				return elbeRo.General.Coroutine.Create(FillUpgradeBarOverTime(segments, currentValue, recommendedValue, interval, onComplete), true);
			}
			else
			{
				for(int i = 0; i < segments.Count; i++)
				{
					// With current 3 and recommended 6: indexes 0 to 2 enabled, 3 to 5 needed, 6
					// to 10 disabled.
					segments[i].color = i >= currentValue ? (i >= recommendedValue ? this.segmentDisabledColor : this.segmentNeededColor) : this.segmentEnabledColor;
				}
				onComplete?.Invoke();
				return null;
			}
		}

		/// <summary>
		/// First paints every segment as needed or disabled from the recommendation alone, then
		/// lights segments one per interval up to the current value. Values above the segment count
		/// are cut off by the loop. It waits in real time, so a changed time scale does not slow
		/// it; with current 7 and interval 0.5, the last segment lights after 3.5 seconds.
		/// </summary>
		private IEnumerator FillUpgradeBarOverTime (IList<UISprite> segments, int currentValue, int recommendedValue, float interval, Action onComplete)
		{
			for(int i = 0; i < segments.Count; i++)
			{
				segments[i].color = i >= recommendedValue ? this.segmentDisabledColor : this.segmentNeededColor;
			}
			for(int i = 0; i < segments.Count && i < currentValue; i++)
			{
				yield return new WaitForSecondsRealtime(interval);
				segments[i].color = this.segmentEnabledColor;
			}
			onComplete?.Invoke();
		}
		
		private void CreateUpgradeBarSegments (IList<UISprite> result, UIWidgetContainer container)
		{
			container.ClearItems<UISprite>(false);
			// Eleven segments, indexes 0 to 10, cover values from 0 to 1.0 in steps of a tenth.
			for(int i = 0; i < 11; i++)
			{
				GameObject go = GameObjectPool.Instantiate(this.upgradeBarSegment, container.transform);
				go.SetActive(true);
				result.Add(go.GetComponent<UISprite>());
			}
			// Lays out the new segments in the container after they have all been added.
			container.Reposition();
		}

		private void HandleBackButtonClickEvent (GameObject go)
		{
			MenuManager.Instance.NavigateBack();
		}

		/// <summary>
		/// Sends OnClick to the back button so a back navigation follows the same path as a tap,
		/// through HandleBackButtonClickEvent.
		/// </summary>
		protected override void HandleNavigateBack (elbeRo.UI.Window.Menu previousMenu)
		{
			this.backButton.SendMessage("OnClick");
		}

		private void HandleAddCoinsClickEvent (GameObject go)
		{
			this.OpenMoreCoinsMenu();
		}

		private void HandlePlayButtonClickEvent (GameObject go)
		{
			LevelManager.StartLevel(LevelManager.CurrentSelectedLevel as PlayableLevelData);
		}

		/// <summary>
		/// Uses the costume carried by the event, not CurrentCostume. The order of effects is coin
		/// burst at the button, then the animated bar fill, then the trail to the costume, then the
		/// costume effect. UpdateRecommendedData at the end runs at once, before the bar animation
		/// finishes.
		/// </summary>
		private void HandleUpgradeEvent (Events.Costumes.CostumeUpgradeEvent @event)
		{
			AudioManager.Play(this.upgradeSound);
			switch (@event.Skill)
			{
			case Skill.Airtime:
				GameObjectPool.Instantiate(this.upgradeCoinEffect, this.upgradeAirTimeButton.transform, this.upgradeAirTimeButton.transform.position);
				this.UpdateAirTimeData(@event.Costume, this.upgradeBarFillInterval, () => {
					this.ShowTrailEffect(this.upgradeAirTimeButton.transform, () => {
						this.ShowUpgradeEffectOnCostume(this.upgradeAirtimeEffect, this.GetTrailEffectTargetScreenPosition() + this.effectOffset);
					});
				});
				break;
			case Skill.Speed:
				GameObjectPool.Instantiate(this.upgradeCoinEffect, this.upgradeSpeedButton.transform, this.upgradeSpeedButton.transform.position);
				this.UpdateSpeedData(@event.Costume, this.upgradeBarFillInterval, () => {
					this.ShowTrailEffect(this.upgradeSpeedButton.transform, () => {
						this.ShowUpgradeEffectOnCostume(this.upgradeSpeedEffect, this.GetTrailEffectTargetScreenPosition() + this.effectOffset);
					});
				});
			break;
			}
			this.UpdateRecommendedData();
		}

		private void HandleUpgradeSpeedButtonClickEvent (GameObject button)
		{
			CostumeItem item = CostumeManager.CurrentCostume;
			UpgradeError error = LocalPlayer.TryUpgradeSpeed(item);
			// The error is a flag set, so this checks only the credits flag; any other error
			// leaves the menu as it is.
			if((error & UpgradeError.NotEnoughCredits) != 0)
			{
				this.OpenMoreCoinsMenu();
			}
		}

		private void HandleUpgradeAirTimeButtonClickEvent (GameObject button)
		{
			CostumeItem item = CostumeManager.CurrentCostume;
			UpgradeError error = LocalPlayer.TryUpgradeAirTime(item);
			if((error & UpgradeError.NotEnoughCredits) != 0)
			{
				this.OpenMoreCoinsMenu();
			}
		}

		private void HandleFreeAirTimeButtonClickEvent (GameObject go)
		{
			// A parental gate comes first, and its last callback opens the rewarded video. Only a
			// successful video hands the turn to speed, applies the air time upgrade and redraws
			// everything without animation.
			UIParentalGate.Instance.ShowIOS("FreeSkillUpgrade", false, null, null, () => 
			{
				Action<bool> callback = success =>
				{
					if(success)
					{
						// The turn moves to the other skill before the upgrade, so the next free
						// offer is for speed.
						LocalPlayer.CurrentFreeUpgrade = Skill.Speed;
						CostumeManager.CurrentCostume.UpgradeAirTime();
						this.UpdateData();
					}
				};
					
				AdsManager.ShowRewardedVideo(callback, AdLocation.FreeSkillUpgrade, true, new Dictionary<string, object>
				{
					{"location", "Free Skill upgrade " + Skill.Airtime}
				});
			});
		}

		private void HandleFreeSpeedButtonClickEvent (GameObject go)
		{
			// Mirror of the free air time flow: after the gate and a successful video, the turn
			// moves to air time and speed is upgraded.
			UIParentalGate.Instance.ShowIOS("FreeSkillUpgrade", false, null, null, () => {
				Action<bool> callback = success =>
				{
					if(success)
					{
						LocalPlayer.CurrentFreeUpgrade = Skill.Airtime;
						CostumeManager.CurrentCostume.UpgradeSpeed();
						this.UpdateData();
					}
				};

				AdsManager.ShowRewardedVideo(callback, AdLocation.FreeSkillUpgrade, true, new Dictionary<string, object>
				{
					{"location", "Free Skill upgrade " + Skill.Speed}
				});
			});
		}

		/// <summary>
		/// Spawns the effect from the pool as a child of this menu at the given position.
		/// </summary>
		private void ShowUpgradeEffectOnCostume (GameObject effectPrefab, Vector3 screenPosition)
		{
			GameObject effect = GameObjectPool.Instantiate(effectPrefab, this.cachedTransform, screenPosition);
		}

		/// <summary>
		/// Converting to viewport and back with the same UI camera gives a world-space point at the
		/// effect target, used both as the trail's destination and for the costume effect.
		/// </summary>
		private Vector3 GetTrailEffectTargetScreenPosition ()
		{
			Vector3 targetViewportPosition = UICamera.currentCamera.WorldToViewportPoint(this.effectTarget.position);
			return UICamera.currentCamera.ViewportToWorldPoint(targetViewportPosition);
		}

		private void ShowTrailEffect (Transform from, Action onCompleted)
		{
			Vector3 target = this.GetTrailEffectTargetScreenPosition();
			this.ShowUpgradeTrailEffect(from.position, target, onCompleted);
		}

		/// <summary>
		/// Moves a pooled trail to the target in 0.5 seconds, then stops its particle system,
		/// including children, so emission ends and existing particles can fade, and then calls
		/// onCompleted.
		/// </summary>
		public void ShowUpgradeTrailEffect (Vector3 fromScreenPosition, Vector3 toScreenPosition, Action onCompleted)
		{
			GameObject trailInstance = GameObjectPool.Instantiate(this.upgradeTrailEffect, this.cachedTransform, fromScreenPosition);
			var goTweenConfig = new GoTweenConfig()
				.position(toScreenPosition);

			Go.to (trailInstance.transform, 0.5f, goTweenConfig.onComplete(delegate {
				ParticleSystem trail = trailInstance.GetComponent<ParticleSystem> ();
				trail.Stop (true);
				onCompleted?.Invoke();
			}));
		}

		/// <summary>
		/// Opens the coins offer menu while the screen is faded, then fades back. It is used by the
		/// add coins button and by paid upgrades that fail for lack of credits.
		/// </summary>
		protected void OpenMoreCoinsMenu ()
		{
			CameraFade.FadeIn(() => {
				MenuManager.Instance.ActivateMenu(CYVATRA.UI.Menu.UIPurchaseCreditsButtonOffer.GetMoreCoinsMenu(), null, MenuDeactivationType.None);
				CameraFade.FadeOut(null);
			});  
		}
		#endregion
	}
}

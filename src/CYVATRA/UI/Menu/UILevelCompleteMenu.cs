/*
 * Runs the screen shown after a level is completed. On enable it hides the remove-ads button and
 * attaches handlers to the finish bar and the IAP manager's purchase event; on disable it detaches
 * them. When the player proceeds, the code picks the next menu (level select, a shop promotion,
 * dress-up or the shop), counts the level as played and may show quest progress first. Every
 * proceed path ends in the same loading sequence: show the loading screen, close this menu, load
 * the MainMenu scene, then activate the chosen menu, with or without a camera fade. Retry shows
 * quest progress and then restarts the level.
 */
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Singleton;
using CYVATRA.Ads;
using CYVATRA.GameLogic;
using CYVATRA.Level;
using CYVATRA.Platform.IAP;
using CYVATRA.Shop;
using CYVATRA.Show;
using CYVATRA.UI.Dialogues;
using CYVATRA.World;
using SpilGames.Unity;
using UnityEngine;
using CYVATRA.Game.Missions.UI;
using elbeRo.UI.Window;

namespace CYVATRA.UI.Menu
{
	[AddComponentMenu("CYVATRA/UI/UILevelCompleteMenu")]
	public sealed class UILevelCompleteMenu : AbstractLevelCompleteMenu
	{
		// Unity Methods

		protected override void OnEnable()
		{
			base.OnEnable();
			isRequestingAd = false;

			NGUITools.SetActive(removeAdsButton, false);
			// Removing the handler before adding it keeps exactly one subscription, even if
			// OnEnable runs twice without an OnDisable in between.
			elbeRo.Singleton.AbstractSingleton<IAPManager>.Instance.OnPurchaseFinished -= HandlePurchaseFinished;
			elbeRo.Singleton.AbstractSingleton<IAPManager>.Instance.OnPurchaseFinished += HandlePurchaseFinished;
			finishBar.OnFinished -= HandleFinishBarDone;
			finishBar.OnFinished += HandleFinishBarDone;
		}

		private void OnDisable()
		{
			// Both handlers are detached so a disabled menu gets no finish-bar or purchase
			// callbacks from the IAP singleton.
			finishBar.OnFinished -= HandleFinishBarDone;
			elbeRo.Singleton.AbstractSingleton<IAPManager>.Instance.OnPurchaseFinished -= HandlePurchaseFinished;
		}

		// Private Methods

		private void LoadMainScene(string nextMenu, bool cameraFade = false)
		{
			// Fire end of level event event to Spil
			if (!AdsManager.AllAdsDisabled && LevelManager.CurrentLevelResult.Level.LevelId != 1)
			{
				// Nothing is tracked when all ads are disabled or when the finished level is level
				// 1.
				Spil.Instance.TrackPlayerDiesEvent("ignorethisevent");
			}

			// The scene change starts right away; no ad is requested on this path.
			HandleInterstitialRequestCompleted(nextMenu,cameraFade);
		}

		private void SetVeediButtonPosition(GameObject veediButton, Transform wide, Transform normal)
		{
		}

	// Private Methods

		private void ContinueToShop()
		{
			PlayableLevelData currentLevel = LevelManager.CurrentLevelResult.Level;
			AbstractWorld currentWorld = WorldManager.CurrentWorld;
			AbstractLevelData firstLevelToUnlock = LevelManager.FirstPendingUnlockLevel;

			string nextMenu = "Shop";
			bool cameraFade = false;

			// For example, after world 1 level 1, or when the first pending unlock is level 2, the
			// player goes to LevelSelect without a fade, and the played-level count and the quest
			// dialog are skipped.
			if (currentWorld.WorldId == 1 && (currentLevel.LevelId == 1 || (firstLevelToUnlock && firstLevelToUnlock.LevelId == 2)))
			{
				nextMenu = "LevelSelect";
				LoadMainScene(nextMenu,cameraFade);
				return;
			}
			else if(ShopManager.TryShowPromotion(ref nextMenu))
			{ 
				cameraFade = true;
			}
			else if (GameSettings.DressUpEnabled)
			{
				nextMenu = "DressUpMenu";
				cameraFade = true;
			}

			// Only the Shop, promotion and dress-up paths reach this increment.
			LocalPlayer.PlayedLevelCount ++;
			// In the else branch the scene load is passed as the quest dialog's callback, so it
			// waits until quest progress has been shown.
			if(currentWorld.WorldId==1 && currentLevel.LevelId==1)
				LoadMainScene(nextMenu,cameraFade);
			else
				MonoBehaviourSingleton<QuestDialog>.Instance.TryShowQuestProgress(() => LoadMainScene(nextMenu,cameraFade),null);
		}
		
		private void HandleFinishBarDone()
		{
			// A satisfaction score below 50 offers a stronger costume; 50 or more does nothing.
			if (MonoBehaviourSingleton<Audience>.Instance.Satisfaction < 50)
			{
				MonoBehaviourSingleton<TryMorePowerfulCostumeDialog>.Instance.Show();
			}
		}

		private void HandleRemoveAdsButtonClicked(GameObject go)
		{
			// The click is ignored if the store isn't connected or no SKU is set.
			if (elbeRo.Singleton.AbstractSingleton<IAPManager>.Instance.IsConnected && !string.IsNullOrEmpty(removeAdsSKU))
			{
				elbeRo.Singleton.AbstractSingleton<IAPManager>.Instance.PurchaseItemParentalGate(removeAdsSKU);
			}
		}
		
		private void HandlePurchaseFinished(bool success, string sku, bool restored)
		{
			// The arguments are ignored, so visibility is recomputed after every purchase result,
			// including failed or restored ones.
			NGUITools.SetActive(removeAdsButton, !AdsManager.AllAdsDisabled && elbeRo.Singleton.AbstractSingleton<IAPManager>.Instance.IsConnected
				&& GameSettings.EnableRemoveAds);
		}
		
		// GameMenu Methods
		
		protected override void HandleProceedButtonClickEvent(GameObject go)
		{
			ContinueToShop();
		}
		
		protected override void HandleRetryButtonClickedEvent(GameObject go)
		{
			MonoBehaviourSingleton<QuestDialog>.Instance.TryShowQuestProgress(() => {
				MonoBehaviourSingleton<UITrainerOverlay>.Instance.HideAll();
				
				// Hide Movie Bars
				MovieBars.Hide();
				
				// try to fade out sound if exist
				if (MonoBehaviourSingleton<MusicSource>.Instance)
					MonoBehaviourSingleton<MusicSource>.Instance.FadeOut(1f);
				
				// Restart level
				LevelManager.RestartLevel();
			},null);
		}

		private void HandleInterstitialRequestCompleted(string nextMenu, bool cameraFade = false)
		{
			// The current menu is captured before the loading screen replaces it, so it can be
			// closed once the loading screen is up.
			elbeRo.UI.Window.Menu lastMenu = MonoBehaviourSingleton<MenuManager>.Instance.CurrentMenu;

			MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu("LoadingScreen", () =>
			{
				MonoBehaviourSingleton<MenuManager>.Instance.DeactivateMenuImmediately(lastMenu);
				lastMenu = MonoBehaviourSingleton<MenuManager>.Instance.CurrentMenu;

				elbeRo.Utilities.SceneUtility.LoadScene("MainMenu", (sceneName) => {

					if (cameraFade)
					{			
						CameraFade.FadeIn(() =>
						{
							//If the menu doesn't exist, we fallback to shop.
							if (!MonoBehaviourSingleton<MenuManager>.Instance.GetMenu(nextMenu))
							{
								// The fallback reassigns the captured nextMenu.
								nextMenu = "Shop";
							}

							// The fade is cleared only after the menu's activation completes.
							MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu(nextMenu,() => 
							{
								CameraFade.FadeOut();
							}, MenuDeactivationType.Deactivate);
						});
					}
					else{
						MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu(nextMenu, null, MenuDeactivationType.Deactivate);
					}

				}, 1);

			}, MenuDeactivationType.None);
		}

		// Fields

		[SerializeField, VerifyNotNull]
		private FinishScreenBar finishBar;
		
		// Remove ads
		
		[SerializeField, VerifyNotNull, Header("Remove ads")]
		private GameObject removeAdsButton;

		/// <summary>
		/// If this is left empty, the remove-ads purchase never starts.
		/// </summary>
		[SerializeField]
		private string removeAdsSKU;

		// VEEDI buttons
		
		[SerializeField, VerifyNotNull, Header("Veedi")]
		private GameObject veediSuccess;
		
		[SerializeField, VerifyNotNull]
		private Transform normalSuccessTransform;
		
		[SerializeField, VerifyNotNull]
		private Transform wideSuccessTransform;
		
		[SerializeField, VerifyNotNull]
		private GameObject veediFailure;

		[SerializeField, VerifyNotNull] 
		private Transform normalFailureTransform;
		
		[SerializeField, VerifyNotNull]
		private Transform wideFailureTransform;

		// Private vars

		private bool isRequestingAd;
	}
}

/*
 * Drives the level-select screen, wiring four buttons in Awake. Add coins fades the camera, opens
 * the menu named by GetMoreCoinsMenu and fades back; shop opens the Outfits category; back
 * activates WorldSelection. The achievements button is hidden on every enable. An Escape-key back
 * press is routed through the back button, so it behaves like a tap.
 */
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Singleton;
using CYVATRA.Shop;
using CYVATRA.UI.Shop;
using UnityEngine;
using elbeRo.UI.Window;

namespace CYVATRA.UI.Menu
{
	public sealed class UILevelSelectMenu : UIMDSMenu
	{
		protected override void Awake()
		{
			base.Awake();
			// Assigning onClick replaces any earlier delegate rather than adding another one.
			UIEventListener.Get(addCoinsButton).onClick = HandleAddCoinsButtonClickEvent;
			UIEventListener.Get(achievementsButton).onClick = HandleAchievementsButtonClickEvent;
			UIEventListener.Get(shopButton).onClick = HandleShopButtonClickEvent;
			UIEventListener.Get(backButton).onClick = HandleBackButtonClickEvent;
		}

		protected override void OnEnable()
		{
			base.OnEnable();

			// Disable achivements button
			if(achievementsButton)
				achievementsButton.SetActive(false);
		}
		
		private void HandleAddCoinsButtonClickEvent(GameObject go)
		{
			CameraFade.FadeIn(() => {
				MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu(UIPurchaseCreditsButtonOffer.GetMoreCoinsMenu(), null, MenuDeactivationType.None);
				// The fade-out starts right after the activation call, without waiting for it to
				// complete.
				CameraFade.FadeOut();
			});
		}
		
		private void HandleAchievementsButtonClickEvent(GameObject button)
		{
		}
		
		private void HandleShopButtonClickEvent(GameObject button)
		{
			AbstractShopMenu.ActivateMenuWithCategory(ShopCategoryType.Outfits);
		}
		
		/// <summary>
		/// Handles the back button click event.
		/// </summary>
		/// <param name='button'>
		/// The Button clicked
		/// </param>
		private void HandleBackButtonClickEvent(GameObject button)
		{
			MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu("WorldSelection", null, MenuDeactivationType.Deactivate);
		}
		
		// GameMenu Methods
		protected override void HandleNavigateBack(elbeRo.UI.Window.Menu previousMenu)
		{
			// Sending OnClick triggers the button's listener, which runs
			// HandleBackButtonClickEvent just like a tap.
			backButton.SendMessage("OnClick");
		}

		[SerializeField, VerifyNotNull, Header("Buttons")]
		private GameObject addCoinsButton;

		[SerializeField, VerifyNotNull]
		private GameObject shopButton;
		
		[SerializeField, VerifyNotNull]
		private GameObject backButton;

        [SerializeField, VerifyNotNull]
        private GameObject achievementsButton;
		
	}
}

/*
 * World selection menu with back, shop and add-coins buttons. Back and Shop switch to the MainMenu
 * and Shop menus with MenuDeactivationType.Deactivate. Add Coins fades the camera in, opens the
 * menu named by UIPurchaseCreditsButtonOffer.GetMoreCoinsMenu on top with None, and fades out
 * again. The achievements button is hidden each time the menu is enabled.
 */
using elbeRo.Audio;
using elbeRo.UI;
using CYVATRA.GameLogic;
using UnityEngine;
using elbeRo.UI.Window;

namespace CYVATRA.UI.Menu
{
    public sealed class UIWorldSelectionMenu : UIMDSMenu
    {
        #region Editor

        [SerializeField]
        [Header("Buttons")]
        GameObject backButton;

        [SerializeField]
        GameObject achievementsButton;

        [SerializeField]
        GameObject addCoinsButton;

        [SerializeField]
        GameObject shopButton;			

		#endregion				

        #region Methods

        protected override void Awake()
        {
            base.Awake();

            if (backButton)
                UIEventListener.Get(backButton).onClick = HandleBackButtonClickEvent;
            if (shopButton)
                UIEventListener.Get(shopButton).onClick = HandleShopButtonClickEvent;
            if (addCoinsButton)
                UIEventListener.Get(addCoinsButton).onClick = HandleAddCoinsClickEvent;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            if (achievementsButton)
                achievementsButton.SetActive(false);
        }

        void HandleBackButtonClickEvent(GameObject go)
        {
            MenuManager.Instance.ActivateMenu("MainMenu", null, MenuDeactivationType.Deactivate);
        }

        void HandleShopButtonClickEvent(GameObject go)
        {
            MenuManager.Instance.ActivateMenu("Shop", null, MenuDeactivationType.Deactivate);
        }

        void HandleAddCoinsClickEvent(GameObject go)
        {
            CameraFade.FadeIn(() => {
                // The target menu name is chosen at click time, and None keeps this menu in place
                // beneath it.
                MenuManager.Instance.ActivateMenu(UIPurchaseCreditsButtonOffer.GetMoreCoinsMenu(), null, MenuDeactivationType.None);
                CameraFade.FadeOut();
            });            
        }        

        #endregion

        protected override void HandleNavigateBack(elbeRo.UI.Window.Menu previousMenu)
        {
            // A back navigation clicks the back button, which opens MainMenu instead of returning
            // to the previous menu.
            backButton.SendMessage("OnClick");
        }
    }
}

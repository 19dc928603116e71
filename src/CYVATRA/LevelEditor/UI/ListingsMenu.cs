/*
 * Drives a level editor listings menu whose buttons each switch the MenuManager singleton to a
 * named menu or reload a listing in place. Awake wires each assigned button to its handler, and
 * OnEnable hides the blocker whenever the menu appears. The top rated, new and create buttons
 * compare the current menu's name with their target menu. Back navigation is routed through the
 * back button's click, so both paths share one handler.
 */
using CYVATRA.LevelEditor.UI.Dialogues;
using CYVATRA.UI.Menu;
using UnityEngine;
using elbeRo.UI.Window;
using elbeRo.Singleton;
using CYVATRA.LevelEditor.UI.Listings;
using CYVATRA.UI;

namespace CYVATRA.LevelEditor.UI {
	
	
	[AddComponentMenu("CYVATRA/LevelEditor/UI/Listings Menu")]
	
	public sealed class ListingsMenu : UIMDSMenu {
		[Header("Buttons")]
		[SerializeField]
		GameObject backButton = null;
		[SerializeField]
		GameObject addCoinsButton = null;
		[SerializeField]
		GameObject outfitsButton = null;
		
		[SerializeField]
		GameObject topRatedButton = null;
		[SerializeField]
		GameObject newButton = null;
		[SerializeField]
		GameObject loadButton = null;
		[SerializeField]
		GameObject createButton = null;
		
		[SerializeField]
		GameObject blocker = null;
		
		protected override void Awake()
		{
			base.Awake();
			
			// Assigning onClick replaces any handler already set on that listener; buttons left
			// unassigned in the inspector are skipped.
			if(backButton) UIEventListener.Get(backButton).onClick = HandleBackButtonClickEvent;
			if(addCoinsButton) UIEventListener.Get(addCoinsButton).onClick = HandleAddCoinsClickEvent;
			if(outfitsButton) UIEventListener.Get(outfitsButton).onClick = HandleOutfitsButtonClickEvent;
			if(topRatedButton) UIEventListener.Get(topRatedButton).onClick = HandleTopRatedButtonClickEvent;
			if(newButton) UIEventListener.Get(newButton).onClick = HandleNewButtonClickEvent;
			if(loadButton) UIEventListener.Get(loadButton).onClick = HandleLoadButtonClickEvent;
			if(createButton) UIEventListener.Get(createButton).onClick = HandleCreateButtonClickEvent;
		}
		
		protected override void OnEnable()
		{
			base.OnEnable();
			
			// Clears the blocker on every activation, so a blocker left on when the menu was last
			// hidden does not cover it.
			EnableBlocker(false);
		}
		
		public void EnableBlocker(bool enabled)
		{
			if(blocker != null) NGUITools.SetActive(blocker, enabled);
		}
		
		void HandleBackButtonClickEvent(GameObject go)
		{
			Menu previousMenu = MonoBehaviourSingleton<MenuManager>.Instance.GetPreviousMenu(this);
		
			// Only a previous UILevelSelectMenu leads to "LevelSelect"; every other case,
			// including no previous menu (null fails each is test), goes to "WorldSelection".
			string deactivateMenu = null;
			if(previousMenu is UIWorldSelectionMenu) deactivateMenu = "WorldSelection";
			else if(previousMenu is UILevelSelectMenu) deactivateMenu = "LevelSelect";
			else if(previousMenu is ListingsMenu) deactivateMenu = "WorldSelection";
			else deactivateMenu = "WorldSelection";
			
			MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu(deactivateMenu, null, MenuDeactivationType.Deactivate);
		}
		
		void HandleAddCoinsClickEvent(GameObject go)
		{
			// The menu switch runs from the fade-in callback, and the fade-out starts only after
			// the new menu is activated.
			CameraFade.FadeIn(delegate()
				{
					MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu(UIPurchaseCreditsButtonOffer.GetMoreCoinsMenu());
					CameraFade.FadeOut(null);
				}
			);
		}
		
		void HandleOutfitsButtonClickEvent(GameObject go)
		{
			MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu("Shop", null, MenuDeactivationType.Deactivate);
		}
		
		void HandleTopRatedButtonClickEvent(GameObject go)
		{
			Menu currMenu = MonoBehaviourSingleton<MenuManager>.Instance.CurrentMenu;
			// Menus are matched by GameObject name. Pressing the button while its own menu is
			// shown does not reactivate it; the grid is refilled only when the last load failed,
			// so a successful listing is not requested again.
			if(currMenu.name != "LevelEditorTopRated")
			{
				MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu("LevelEditorTopRated", null, MenuDeactivationType.Deactivate);
			}
			else
			{
				TopRatedLevels toprated = currMenu.GetComponentInChildren<TopRatedLevels>();
				if(toprated != null && !toprated.LastLoadingSuccessful)
				{
					toprated.FillGrid();
				}
			}
		}
		
		
		void HandleNewButtonClickEvent(GameObject go)
		{
			// Same name check as the top rated button, here for the latest levels listing.
			Menu currMenu = MonoBehaviourSingleton<MenuManager>.Instance.CurrentMenu;
			if(currMenu.name != "LevelEditorNew")
			{
				MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu("LevelEditorNew", null, MenuDeactivationType.Deactivate);
			}
			else
			{
				LatestLevels latest = currMenu.GetComponentInChildren<LatestLevels>();
				if(latest != null && !latest.LastLoadingSuccessful)
				{
					latest.FillGrid();
				}
			}
		}		

		void HandleLoadButtonClickEvent(GameObject go)
		{
			MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu("LevelEditorLoad", null, MenuDeactivationType.Deactivate);
		}
		
		void HandleCreateButtonClickEvent(GameObject go)
		{
			// Same check for the user's own levels listing.
			Menu currMenu = MonoBehaviourSingleton<MenuManager>.Instance.CurrentMenu;
			if(currMenu.name != "LevelEditorCreate")
			{
				MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu("LevelEditorCreate", null, MenuDeactivationType.Deactivate);
			}
			else
			{
				UserLevels userLevels = currMenu.GetComponentInChildren<UserLevels>();
				if(userLevels != null && !userLevels.LastLoadingSuccessful)
				{
					userLevels.FillGrid();
				}
			}
		}
		
		protected override void HandleNavigateBack(Menu previousMenu)
		{
			// Sends OnClick to the back button, so back navigation reaches
			// HandleBackButtonClickEvent through the button's listener.
			backButton.SendMessage("OnClick");
		}
	}
}

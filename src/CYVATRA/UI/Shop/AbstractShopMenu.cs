/*
 * Base for the shop menu, which switches among outfit, power-up and sale category panels and
 * routes back navigation. Activate first hides all categories immediately and shows ActiveCategory
 * without animation, and after the base activation it may open the prize-wheel dialog.
 * currentCategory tracks the visible panel so SwitchToCategory acts only on a real change.
 * DeactivateCategories resets it to null, which lets the next switch reactivate even the same
 * category. Back navigation walks the menu history to the nearest menu whose type is allowed and
 * falls back to world or level selection.
 */
namespace CYVATRA.UI.Shop
{
	using System.Collections.Generic;
	using elbeRo.AssetVerifier.Attributes;
	using elbeRo.Debugging;
	using Level;
	using elbeRo.Platform;
	using elbeRo.Singleton;
	using elbeRo.UI.Window;
	using elbeRo.EventSystems;

	using CYVATRA.Game.Costumes;
	using CYVATRA.Shop.Packages;
	using CYVATRA.UI.Dialogues;
	using CYVATRA.UI.Menu;
	using CYVATRA.Level;
	using CYVATRA.Game;
	using CYVATRA.Platform.IAP;
	using CYVATRA.Shop;
	using CYVATRA.Shop.Packages.Unlockables;
	using CYVATRA.Social;
	using CYVATRA.World;
	using elbeRo.Localization;
	using elbeRo.UI;
	using CYVATRA.Events.IAP;
	using CYVATRA.UI.Dialogues.PrizeWheel;
	using System;
	using UnityEngine;


	public abstract class AbstractShopMenu : UIMDSMenu
	{
		#region Fields
		
		[SerializeField, VerifyNotNull, Header("Buttons")]
		GameObject backButton; // The back button.

		[SerializeField, VerifyNotNull]
		GameObject addCoinsButton; // The add coins button.
		
		[SerializeField, VerifyNotNull]
		protected ShopCategory outfits; // The Outfit shop.
		
		[SerializeField, VerifyNotNull]
		protected ShopCategory powers; // The Power ups shop.

		[SerializeField, VerifyNotNull]
		protected ShopCategory sales; // The Sales shop.
		
		ShopCategory currentCategory;
		
		/// <summary>
		/// Read by Activate to choose the opening tab. Tab clicks do not change it, so reopening
		/// uses the value last assigned here, such as by ActivateMenuWithCategory, rather than the
		/// last tab clicked.
		/// </summary>
		public ShopCategoryType ActiveCategory { get; set; } // The currently active shop category
		
		//menus that the shop should allow access to
		List<Type> allowedMenuTypes = new List<Type>()
		{
			typeof(UIWorldSelectionMenu),
			typeof(UILevelSelectMenu),
			typeof(UIMainMenu),
			typeof(LevelEditor.UI.ListingsMenu)
		};
		#endregion Fields
		
		#region Unity
		protected override void Awake()
		{
			base.Awake();
			
			// Assigning event handlers.
			UIEventListener.Get(backButton).onClick = HandleBackButtonClickEvent;
			UIEventListener.Get(addCoinsButton).onClick = HandleAddCoinsClickEvent;
			
			UIEventListener.Get(outfits.Button.gameObject).onClick = HandleOutfitsButtonClickEvent;
			UIEventListener.Get(powers.Button.gameObject).onClick = HandlePowersButtonClickEvent;
			UIEventListener.Get(sales.Button.gameObject).onClick = HandleSalesButtonClickEvent;
			
			// Default tab until other code assigns one.
			ActiveCategory = ShopCategoryType.Outfits;
		}
		
		public override void Activate (Action onComplete)
		{
			// Clearing first sets currentCategory to null, so SwitchToCategory always activates a
			// panel here.
			DeactivateCategories();
			SwitchToCategory(ActiveCategory, true);

			base.Activate(() =>
			{
				if(onComplete != null)
				{
					onComplete();
				}

				// The dialog opens only when costume item 5 is unlocked and either the wheel is
				// available or a free spin is flagged and the bundle version differs from the one
				// last recorded.
				bool isSpinTheWheelUnlocked = CostumeDatabase.GetCostumeItem(5).IsUnlocked;
				bool isUpdated = CheckIfUpdated();
				if((UIPrizeWheelDialog.IsWheelAvailable() ||
					(PlayerPrefsManager.GetBool(PrizeWheelReward.FreeSpinAvailableKey) && isUpdated)))
				{
					if (isSpinTheWheelUnlocked)
					{
						// Recording the version makes CheckIfUpdated return false on later visits
						// until the bundle version changes.
						PlayerPrefsManager.SetString("PrizeWheel.LastVersion", RuntimePlayerSettings.BundleVersion);
						PlayerPrefsManager.SetBool(PrizeWheelReward.FreeSpinButtonActiveKey, true);
						// Falls back to day 1 when no login-bonus day is stored.
						int day = PlayerPrefsManager.GetInt("DailyLoginBonus.Day", 1);
						MonoBehaviourSingleton<UIPrizeWheelDialog>.Instance.Show(day);
					}
				}
			});
		}

		protected override void OnEnable()
		{
			base.OnEnable();

			EventSystem.Instance.AddListener<PurchaseSucceededEvent>(HandlePurchaseSucceeded);
		}
		
		protected virtual void OnDisable()
		{
			// Deactivate all of the category lists if the menu is disabled.
			DeactivateCategories();

			EventSystem.Instance.RemoveListener<PurchaseSucceededEvent>(HandlePurchaseSucceeded);
		}
		#endregion Unity
		
		#region Handlers
		/// <summary> Handles the clicked event for the Back button. </summary>
		void HandleBackButtonClickEvent(GameObject go)
		{
			string menuName = string.Empty;
			
			// Starts from the shop itself, whose type is not on the list, so the search
			// effectively begins one menu back.
			Menu firstAllowedMenu = GetPreviousAllowedMenu(this); //get the previous menu that is valid
			if(firstAllowedMenu)
			{
				menuName = firstAllowedMenu.name;
			}
			
			if (string.IsNullOrEmpty(menuName))
			{
				// Used only when no allowed menu is found in the history.
				if (WorldManager.HasPendingUnlockWorld || LevelManager.LastLevelFinished)
				{
					// Cleared so that a finished level redirects to world selection only once.
					LevelManager.LastLevelFinished = false;
					
					menuName = "WorldSelection";
				}
				else
				{
					menuName = "LevelSelect";
				}
			}

			MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu(menuName, null, MenuDeactivationType.Deactivate);
		}
		
		Menu GetPreviousAllowedMenu(Menu menu)
		{
			Menu retMenu = null;
			// Compares exact runtime types, so subclasses of the listed menus do not match.
			if(menu != null && allowedMenuTypes.Contains(menu.GetType()))
			{
				return menu;
			}
			
			if(menu != null)
			{
				// Recurses through MenuManager's previous-menu chain and returns null once it runs
				// out. For example, a history of level select, then another menu, then the shop
				// returns the level select menu.
				retMenu = GetPreviousAllowedMenu(MonoBehaviourSingleton<MenuManager>.Instance.GetPreviousMenu(menu));
			}
			return retMenu;
		}
		
		/// <summary> Handles the clicked event for the Add Coins button. </summary>
		void HandleAddCoinsClickEvent(GameObject go)
		{
			OpenMoreCoinsMenu();
		}
		
		// Open the More Coins menu (IAP).
		protected void OpenMoreCoinsMenu()
		{
			CameraFade.FadeIn(() =>
			{
				MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu(UIPurchaseCreditsButtonOffer.GetMoreCoinsMenu()); 
				CameraFade.FadeOut();
			});
		}
		
		/// <summary> Handles the clicked event for the Outfits button. </summary>
		void HandleOutfitsButtonClickEvent(GameObject go)
		{
			SwitchToCategory(ShopCategoryType.Outfits);
		}
		
		/// <summary> Handles the clicked event for the Powers button. </summary>
		void HandlePowersButtonClickEvent(GameObject go)
		{
			SwitchToCategory(ShopCategoryType.Powers);
		}
		
		/// <summary> Handles the clicked event for the Sales button. </summary>
		void HandleSalesButtonClickEvent(GameObject go)
		{
			SwitchToCategory(ShopCategoryType.Sale);
		}
		#endregion Handlers
		
		#region CategoryHandling
		/// <summary> Deactivate all the possible shop lists. </summary>
		protected void DeactivateCategories()
		{
			outfits.Deactivate(null, true);
			powers.Deactivate(null, true);
			sales.Deactivate(null, true);
			
			currentCategory = null;
		}
		
		/// <summary> Update the data for all the shop categories. </summary>
		protected void UpdateCategories()
		{
			outfits.CategoryGrid.UpdateData();
			powers.CategoryGrid.UpdateData();
			sales.CategoryGrid.UpdateData();
		}

		/// <summary> Switch to the given shop category. </summary>
		protected void SwitchToCategory(ShopCategoryType categoryType, bool immediately = false)
		{
			ShopCategory newCategory = null;
			
			switch (categoryType)
			{
				case ShopCategoryType.Outfits:
					newCategory = outfits;
					break;
					
				case ShopCategoryType.Powers:
					newCategory = powers;
					break;
					
				case ShopCategoryType.Sale:
					newCategory = sales;
					break;
			}
			
			// A category type with no case leaves newCategory null, which hides the current panel
			// and shows none.
			if (currentCategory != newCategory)
			{
				if (currentCategory != null)
				{
					currentCategory.Deactivate(null, immediately);
				}
				
				currentCategory = newCategory;
				
				if (currentCategory != null)
				{
					currentCategory.Activate(null, immediately);
				}
			}
		}

		bool CheckIfUpdated()
		{
			// With nothing stored the default "1.0.0" is used, so any other bundle version counts
			// as updated.
			return RuntimePlayerSettings.BundleVersion != PlayerPrefsManager.GetString("PrizeWheel.LastVersion", defaultValue: "1.0.0");
		}

		protected virtual void HandlePurchaseSucceeded(PurchaseSucceededEvent @event)
		{
			
		}
		
		#endregion CategoryHandling
		
		protected override void HandleNavigateBack(Menu previousMenu)
		{
			// Reuses the back button's click handler, so system back and the button take the same
			// path.
			backButton.SendMessage("OnClick");
		}

		public static void ActivateMenuWithCategory(ShopCategoryType categoryType, Action completed = null)
		{
			// Expects the menu registered as "Shop" to derive from this class.
			var shop = MonoBehaviourSingleton<MenuManager>.Instance.GetMenu("Shop") as AbstractShopMenu;
			// Set before activation because Activate reads it to pick the tab.
			shop.ActiveCategory = categoryType;

			MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu(shop, () =>
			{
				if(completed != null)
				{
					completed();
				}
			}, MenuDeactivationType.Deactivate);
		}
	}
}

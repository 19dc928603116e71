/*
 * Unlocks a costume through the shop on a new purchase, or directly on a restore, and blocks
 * purchase once the costume is unlocked.
 */
using CYVATRA.Game.Costumes;
using UnityEngine;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using CYVATRA.UI.Shop;

namespace CYVATRA.Platform.IAP.Components
{
	[AddComponentMenu("Costume")]
	public sealed class CostumeComponent : AbstractIAPItemComponent
	{
		#region inspector fields

		[SerializeField]
		private CostumeItem costumeItem;

		#endregion

		#region public properties

		public CostumeItem Costume
		{ 
			get { return costumeItem; }
		}

		#endregion

		/// <summary>
		/// Called by the IAPManaget to trigger the unlocking of the item
		/// </summary>
		public override void OnPurchased (bool restored)
		{
            if(!restored)
            {
	            MenuManager menuManager = MonoBehaviourSingleton<MenuManager>.Instance;
	            // The shop menu is activated first, and the callback then takes the first ShopGrid
	            // under it, inactive children included, so the costume goes through the shop's own
	            // buying path.
	            menuManager.ActivateMenu("Shop", () =>
	            {
	                ShopGrid shop = menuManager.CurrentMenu.GetComponentsInChildren<ShopGrid>(true)[0];
	                if (shop && costumeItem) {
	                    shop.Buy(costumeItem);
	                }
	            }, MenuDeactivationType.Deactivate);
            }
            else
            {
                costumeItem.IsUnlocked = true;
            }
		}

		public override bool CanPurchase
		{
			get
			{
				// IAPItemSettings.CanPurchase ANDs this in, so an unlocked costume makes the whole
				// item unpurchasable.
				return base.CanPurchase && !Costume.IsUnlocked;
			}
		}
	}
}

/*
 * Bundles a coin gift with a costume. A new purchase credits coinGift as a gift and then buys the
 * costume through the shop grid, while a restore only marks the costume unlocked and gives no
 * coins.
 */
using CYVATRA.Game.Costumes;
using UnityEngine;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using SpilGames.Unity.Helpers.PlayerData;
using CYVATRA.UI.Shop;

namespace CYVATRA.Platform.IAP.Components
{
	[AddComponentMenu("LimitedDeal")]
	public sealed class LimitedDealComponent : AbstractIAPItemComponent
	{
		#region inspector fields

		[SerializeField]
		private CostumeItem costumeItem;

		[SerializeField]
		private int coinGift;

		/// <summary>
		/// DealId plays no part in the purchase handling below.
		/// </summary>
		[SerializeField]
		private int dealId;
		#endregion
		
		#region public properties

		public CostumeItem Costume 
		{
			get { return costumeItem; }
		}

		public int CoinGift 
		{
			get { return coinGift; }
		}

		public int DealId 
		{
			get { return dealId; }
		}

		#endregion

		/// <summary>
		/// Called by the IAPManaget to trigger the unlocking of the item
		/// </summary>
		public override void OnPurchased (bool restored)
		{
            if(!restored)
            {
                // Coins are credited before the menu switch, so they are granted whatever the shop
                // callback later does.
                LocalPlayer.AddCredits(coinGift, MoneyType.Coin, PlayerDataUpdateReasons.Gift, Item.Sku); 

                MenuManager menuManager = MonoBehaviourSingleton<MenuManager>.Instance;
                menuManager.ActivateMenu("Shop", () =>
                {
					
                    ShopGrid grid = menuManager.CurrentMenu.GetComponentsInChildren<ShopGrid>(true)[0];
                    if (grid && costumeItem)
					{
						grid.Buy(costumeItem);
					}

                }, MenuDeactivationType.Deactivate);
            }
            else
            {
                costumeItem.IsUnlocked = true;
            }
		}
	}
}

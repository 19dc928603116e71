/*
 * Grants coinValue coins on a new purchase and nothing on a restore; the prices and the offer flag
 * are only exposed for reading.
 */
using UnityEngine;
using SpilGames.Unity.Helpers.PlayerData;

namespace CYVATRA.Platform.IAP.Components
{
	[AddComponentMenu("CoinPack")]
	public sealed class CoinPackComponent : AbstractIAPItemComponent
	{
		#region inspector fields

		[SerializeField]
		private int coinValue;

	    [SerializeField]
		private int iOSPrice;

		[SerializeField]
		private int googlePrice;

        [SerializeField]
        private bool isOffer;
		#endregion

		#region public properties

		public int CoinValue 
		{
			get { return coinValue; }
		}
		
		public int IOSPrice 
		{
			get { return iOSPrice; }
		}

		public int GooglePrice 
		{
			get { return googlePrice; }
		}

        public bool IsOffer
        {
            get { return isOffer; }
        }
		#endregion

		/// <summary>
		/// Called by the IAPManaget to trigger the unlocking of the item
		/// </summary>
        public override void OnPurchased(bool restored)
        {
            if(!restored)
            {
                // The item's SKU is passed along with the IAP reason. With coinValue 500, each
                // completed purchase adds 500 coins.
                LocalPlayer.AddCredits(coinValue, MoneyType.Coin, PlayerDataUpdateReasons.IAP, Item.Sku);
            }
        }
	}
}

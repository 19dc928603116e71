/*
 * Sets the coin doubler flag on purchase, announces it through the event system and rechecks the
 * coin achievements; the two prices are only exposed for reading.
 */
using elbeRo.EventSystems;
using elbeRo.Singleton;
using CYVATRA.Events;
using CYVATRA.Game.Costumes;
using CYVATRA.World;
using UnityEngine;
using CYVATRA.Social;

namespace CYVATRA.Platform.IAP.Components
{
	[AddComponentMenu("CoinDoubler")]
	public sealed class CoinDoublerComponent : AbstractIAPItemComponent
	{
		#region inspector fields

		[SerializeField]
		private int iOSPrice;

		[SerializeField]
		private int googlePrice;
		#endregion

		#region public properties

		public int IOSPrice 
		{
			get { return iOSPrice; }
		}

		public int GooglePrice 
		{
			get { return googlePrice; }
		}

		#endregion

		/// <summary>
		/// Called by the IAPManaget to trigger the unlocking of the item
		/// </summary>
		public override void OnPurchased (bool restored)
		{
			// This runs for new purchases and restores alike, so a restore also sets the flag and
			// sends the event again.
			IAPManager.HasCoinDoubler = true;
			AbstractSingleton<EventSystem>.Instance.SendEvent<CoinDoublerBoughtEvent>(null);
			AchievementChecker.CheckAndReportCoinsAchievements();
		}
	}
}

/*
 * Unlocks a world and hands out optional gifts. The costume gift is unlocked on purchase and on
 * restore; a new purchase also credits coinGift, queues the world unlock through
 * WorldManager.PendUnlockWorld and broadcasts a WorldBoughtEvent, while a restore unlocks the
 * world at once with no coins or event.
 */
using CYVATRA.Game.Costumes;
using CYVATRA.World;
using UnityEngine;
using elbeRo.EventSystems;
using elbeRo.Singleton;
using CYVATRA.Events;
using CYVATRA.Events.World;
using SpilGames.Unity.Helpers.PlayerData;

namespace CYVATRA.Platform.IAP.Components
{
	[AddComponentMenu("World")]
	public sealed class WorldComponent : AbstractIAPItemComponent
	{
		#region inspector fields

		[SerializeField]
		private AbstractWorld world;

		[SerializeField]
		private int iOSPrice;

		[SerializeField]
		private int googlePrice;

		[SerializeField]
		private int coinGift;

		[SerializeField]
		private CostumeItem costumeGift;
        #endregion
		
		#region public properties

		public AbstractWorld World 
		{
			get { return world; }
		}
		public int IOSPrice 
		{
			get { return iOSPrice; }
		}

		public int GooglePrice 
		{
			get { return googlePrice; }
		}

		public int CoinGift 
		{
			get { return coinGift; }
		}

        public CostumeItem CostumeGift
        {
            get { return costumeGift; }
        }

		#endregion

		/// <summary>
		/// Called by the IAPManaget to trigger the unlocking of the item
		/// </summary>
		public override void OnPurchased (bool restored)
		{

            // Skipped when no costume gift is assigned or it is already unlocked, so repeated
            // restores leave it alone.
            if (costumeGift && !costumeGift.IsUnlocked)
            {
                costumeGift.IsUnlocked = true;
            }

            if (!restored)
            {
                // A zero or negative coin gift makes no credit call at all.
                if (coinGift > 0) {
                    LocalPlayer.AddCredits(coinGift, MoneyType.Coin, PlayerDataUpdateReasons.Gift, Item.Sku);
                }

                WorldManager.PendUnlockWorld(world);

                Debug.Log("Purchased world "+world.WorldId);

                // The event is filled in through the callback so listeners receive the purchased
                // world.
                AbstractSingleton<EventSystem>.Instance.SendEvent<WorldBoughtEvent<World.AbstractWorld>>((@event) =>
                {
                    @event.World = world;
                });
            }
            else
            {
                WorldManager.UnlockWorld(world, true);
            }
		}
	}
}

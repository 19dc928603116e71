/*
 * A wearable item bought with coins, through an in-app purchase or won as a prize. Ownership is
 * stored in cloud save under a key containing the item's Id. The in-app purchase link is found by
 * searching the purchase items that carry a DressUpItemComponent pointing at this item. Buying,
 * prize rewards and that component all end in setting IsUnlocked.
 */
using elbeRo.Legacy.NGUIExtensions.Base;
using CYVATRA.Game.Costumes;
using CYVATRA.GameLogic;
using CYVATRA.Platform.IAP;
using CYVATRA.Shop.Packages.Unlockables;
using SpilGames.Unity.Helpers.PlayerData;
using UnityEngine;
using CYVATRA.Platform.IAP.Components;

namespace CYVATRA.Game.DressUp
{
    public class DressUpItem : EquipableItem
    {
        [Header("UI")]
        [SerializeField] GameObject uiPrefab = null;
        [SerializeField] SerializedSprite icon = null;

        /// <summary>
        /// Hidden in the inspector; this is the price used when the item is not unlocked by coins.
        /// </summary>
        [SerializeField, HideInInspector]
        private int noWifiCoinPrice = 0;

        public override SerializedSprite PrizeIcon { get { return icon; } }
        public override GameObject PrizeUIPrefab { get { return uiPrefab; } }

        public override bool IsAvailable
        {
            get
            {
                // The item needs dress-up enabled, the mode viewed, visibility, a prefab, and at
                // least one of a UI prefab or an icon.
                return GameSettings.DressUpEnabled && DressUp.DressUpViewed && IsVisible &&
                    Prefab != null && (uiPrefab != null || PrizeIcon != null);
            }
        }

        public override bool IsUnlocked
        {
            get
            {
                // Owned if either the local or the cloud value is true.
                return CloudSave.GetBool($"OwnsDressUpItem{Id}",
                    delegate (bool local, bool cloud)
                    {
                        return local || cloud;
                    });
            }
            set
            {
                CloudSave.SetBool($"OwnsDressUpItem{Id}", value, 
                    delegate (bool target, bool cloud)
                    {
                        return target || cloud;
                    });
            }
        }

        public override IAPItemSettings IapItem
        {
            get
            {
                // The purchase items are searched again on every access; null means no purchase
                // item refers to this one.
                var iapDressUps = IAPItemDatabase.GetListOfItemsWithComponent<DressUpItemComponent>();

                if (iapDressUps != null && iapDressUps.Count > 0)
                {
                    var component = iapDressUps.Find(i => i.DressItem == this);
                    if (component != null)
                        return component.Item;
                }

                return null;
            }
        }

        public override int CoinPrice
        {
            get
            {
                if (UnlockedByCoins)
                    return base.CoinPrice;
                else
                    return noWifiCoinPrice;
            }
        }

        public bool CanAfford { get { return LocalPlayer.HasEnoughCredits(CoinPrice, MoneyType.Coin); } }
        public override PrizeRewardType RewardType { get { return PrizeRewardType.DressUpItem; } }
        /// <summary>
        /// Owned items are never offered as prizes.
        /// </summary>
        public override bool CanBePrize { get { return base.CanBePrize && !IsUnlocked; } }

        public bool BuyWithCoins()
        {
            // CanAfford checks the same CoinPrice that is then deducted, so this branch has enough
            // coins.
            if (CanAfford)
            {
                // The coins are taken before the unlock, and the item name goes into the
                // transaction label.
                LocalPlayer.RemoveCredits(CoinPrice, MoneyType.Coin, PlayerDataUpdateReasons.ItemBought, "BuyDressUpItem", $"DressUp_{name}");
                Unlock();

                return true;
            }
            else
                return false;
        }

        public void Unlock()
        {
            IsUnlocked = true;
		}

        /// <summary>
        /// The amount is ignored; any prize amount unlocks the item once.
        /// </summary>
        public override void UnlockPrizeItem(int amount = 1)
        {
            Unlock();
        }
    }
}

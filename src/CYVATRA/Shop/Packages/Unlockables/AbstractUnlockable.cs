/*
 * Holds the shared unlocking data for shop items: how an item is unlocked, its coin price and
 * whether it is visible. The UnlockedBy* and InitiallyOwned flags each compare the single
 * serialized unlockType against one value, so at most one of them is true. Subclasses override
 * ownership, IAP lookup and what happening on a package unlock means.
 */
using elbeRo.Database;
using CYVATRA.Platform.IAP;
using UnityEngine;

namespace CYVATRA.Shop.Packages.Unlockables
{
    public abstract class AbstractUnlockable : IdAsset, IShopItem
    {
        [Header("Unlocking Data")]
        [SerializeField][HideInInspector]protected UnlockType unlockType;
        [SerializeField][HideInInspector]protected int coinPrice;
        [SerializeField]protected bool isVisible;

        /// <summary>
        /// Called when a package grants this item. The restored flag is passed through for
        /// subclasses to interpret.
        /// </summary>
        public abstract void UnlockByPackage(bool restored);

        protected AbstractUnlockable()
        {
        }

        /// <summary>
        /// The base reports never unlocked, and its setter discards the value. Subclasses that
        /// track ownership override the getter.
        /// </summary>
        public virtual bool IsUnlocked { get { return false; } set {} }
        public virtual UnlockType UnlockType { get { return unlockType; } }
        public virtual bool UnlockedByIAP { get { return unlockType == UnlockType.IAP; } }
        public virtual bool UnlockedByCoins { get { return unlockType == UnlockType.Coins; } }
        public virtual bool UnlockedByVideo { get { return unlockType == UnlockType.Video; } }
        public virtual bool UnlockedExclusive { get { return unlockType == UnlockType.Exclusive; } }
        public virtual bool InitiallyOwned { get { return unlockType == UnlockType.InitiallyOwned; } }
        public virtual int CoinPrice { get { return coinPrice; } }
        /// <summary>
        /// Null unless a subclass resolves an IAP entry.
        /// </summary>
        public virtual IAPItemSettings IapItem { get { return null; } }
        public virtual BasicPackage ExclusivePackage { get { return null; } }
        public virtual bool IsVisible { get { return isVisible; } set { isVisible = value; } }
    }
}

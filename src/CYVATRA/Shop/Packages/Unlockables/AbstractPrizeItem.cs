/*
 * Defines the base for items that can be given out as prizes. Subclasses supply the reward type,
 * display name and how the reward is granted, and may override the presentation hooks. Whether an
 * item may be a prize comes from a serialized flag combined with the inherited unlock type.
 */
using elbeRo.Legacy.NGUIExtensions.Base;
using UnityEngine;

namespace CYVATRA.Shop.Packages.Unlockables
{
    public abstract class AbstractPrizeItem : AbstractUnlockable
    {
        /// <summary>
        /// Set per asset. It only takes effect through CanBePrize, which also checks the unlock
        /// type.
        /// </summary>
        [SerializeField][HideInInspector]protected bool canBePrize;

        public abstract PrizeRewardType RewardType { get; }

        public abstract string DisplayName { get; }

        public abstract void UnlockPrizeItem(int amount = 1);

        protected AbstractPrizeItem()
        {
        }

        public virtual bool IsAvailable { get { return false; } }
        /// <summary>
        /// Both conditions must hold. An item whose unlock type is SpecialPrize is never eligible,
        /// even with the flag set.
        /// </summary>
        public virtual bool CanBePrize { get { return canBePrize && unlockType != UnlockType.SpecialPrize; } }
        public virtual bool CanHaveAmount { get { return false; } }
        public virtual SerializedSprite PrizeIcon { get { return null; } }
        public virtual GameObject PrizeUIPrefab { get { return null; } }
        /// <summary>
        /// Derived from PrizeUIPrefab, so a subclass that overrides that getter changes this result
        /// too.
        /// </summary>
        public virtual bool HasUIPrefab { get { return PrizeUIPrefab != null; } }
        public virtual GameObject UnlockFX { get { return null; } }
    }
}

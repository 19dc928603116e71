/*
 * Implements a prize that resolves to another prize when it is awarded. GetRandomReward picks
 * uniformly from the items PrizeItemDatabase currently considers eligible. If none are eligible,
 * it falls back to the database's coin reward item with the fallback amount. Unlocking this item
 * directly does nothing, so callers must resolve it first.
 */
using elbeRo.Database;
using elbeRo.Legacy.NGUIExtensions.Base;
using UnityEngine;

namespace CYVATRA.Shop.Packages.Unlockables
{
    public class RandomPrizeItem : AbstractPrizeItem
    {
        [SerializeField]
        private SerializedSprite icon;

        [SerializeField]
        private GameObject previewMesh;

        [SerializeField]
        protected GameObject unlockFX;
        public override bool IsAvailable { get { return true; } }

        public override PrizeRewardType RewardType { get { return PrizeRewardType.Random; } }
        public override SerializedSprite PrizeIcon { get { return icon; } }
        public override string DisplayName { get { return name; } }
        public override GameObject UnlockFX { get { return unlockFX; } }
        public override GameObject PrizeUIPrefab { get { return previewMesh; } }

        /// <summary>
        /// If the eligible list has 3 items, Random.Range(0, 3) returns 0, 1 or 2, and the amount
        /// is 1. If the list is empty, the amount becomes FallBackRewardAmount, for example 1000,
        /// and the coin reward item is returned. That item can be null when no database is loaded.
        /// Because this class reports itself as available, it can be chosen from the pool when its
        /// own prize flag is set.
        /// </summary>
        public AbstractPrizeItem GetRandomReward(out int amount)
        {
            var rewards = PrizeItemDatabase.GetPrizeItems();
            if (rewards.Count > 0)
            {
                amount = 1;
                return rewards[Random.Range(0, rewards.Count)];
            }
            else
            {
                amount = PrizeItemDatabase.FallBackRewardAmount;
                return PrizeItemDatabase.CoinRewardItem as AbstractPrizeItem;
            }
        }

        /// <summary>
        /// Deliberately empty. The reward is granted through the item returned by GetRandomReward.
        /// </summary>
        public override void UnlockByPackage(bool restored) {}
        public override void UnlockPrizeItem(int amount = 1) {}
    }
}

/*
 * Implements a prize that pays out coins. It reports itself as always available and able to carry
 * an amount, so GetPrizeItems can select it whenever its prize flag allows. Both unlock paths end
 * in one call that adds coins to the local player.
 */
using elbeRo.Database;
using elbeRo.Legacy.NGUIExtensions.Base;
using UnityEngine;

namespace CYVATRA.Shop.Packages.Unlockables
{
    public class CoinPrizeItem : AbstractPrizeItem
    {
        [SerializeField]
        private SerializedSprite icon;

        [SerializeField]
        private GameObject previewMesh;

        [SerializeField]
        protected GameObject unlockFX;

        public override bool IsAvailable { get { return true; } }
        public override bool CanHaveAmount { get { return true; } }

        public override PrizeRewardType RewardType { get { return PrizeRewardType.Coins; } }
        public override SerializedSprite PrizeIcon { get { return icon; } }
        public override string DisplayName { get { return name; } }
        public override GameObject UnlockFX { get { return unlockFX; } }
        public override GameObject PrizeUIPrefab { get { return previewMesh; } }

        /// <summary>
        /// Uses the default amount, so a package unlock grants exactly 1 coin.
        /// </summary>
        public override void UnlockByPackage(bool restored)
        {
            UnlockPrizeItem();
        }

        public override void UnlockPrizeItem(int amount = 1)
        {
            // Adds `amount` coins as the Coin money type, tagged with the BonusFeatures reason and
            // a "Mission Reward" label. For example, an amount of 1000 adds 1000 coins.
            LocalPlayer.AddCredits(amount, MoneyType.Coin, SpilGames.Unity.Helpers.PlayerData.PlayerDataUpdateReasons.BonusFeatures, "Mission Reward");
        }
    }
}

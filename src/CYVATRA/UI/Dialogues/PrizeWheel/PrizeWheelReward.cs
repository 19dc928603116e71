using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using CYVATRA.Game.Costumes;
using CYVATRA.Shop;
using CYVATRA.GameLogic;
using CYVATRA.Shop.Packages;
using CYVATRA.Shop.Packages.Unlockables;
using elbeRo.Platform.IAP;
using CYVATRA.Game.Dolphin;
using elbeRo.Localization;
using elbeRo.Legacy.NGUIExtensions.Base;

namespace CYVATRA.UI.Dialogues.PrizeWheel
{
    /// <summary>
    /// Holds an item, a coin amount and an image side by side. Nothing here enforces which of them
    /// applies.
    /// </summary>
    [Serializable]
    public struct PrizeWheelRewardItem
    {
        [SerializeField] public AbstractPrizeItem prizeItem;
        [SerializeField] public int coins;
        [SerializeField] public SerializedSprite image;
    }

    /// <summary>
    /// coinAmount is a plain int with no range check here. An unset rewardType defaults to Coins.
    /// </summary>
    [Serializable]
    public struct PrizeWheelRewardSlot
    {
		public PrizeRewardType rewardType;
        public int coinAmount;
    }

    /// <summary>
    /// Turns the wheel's slots (GameSettings.PrizeWheelRewardSlots) into the prizes they stand for
    /// on a given login day, and grants them. Also names the keys that remember an owed spin.
    /// </summary>
    public static class PrizeWheelReward
    {
        /// <summary>
        /// Set while a spin is owed: the wheel was shown and closed without spinning.
        /// </summary>
        public const string FreeSpinAvailableKey = "PrizeWheel.FreeSpinAvailable";

        /// <summary>
        /// Set when a spin button has been offered, cleared when the spin is used.
        /// </summary>
        public const string FreeSpinButtonActiveKey = "PrizeWheel.FreeSpinButtonActive";

        /// <summary>
        /// Costume slots offer the shop costume, not yet owned, whose speed is nearest to the day's
        /// value; dress-up slots a random dress-up prize; Random slots the random reward (drawn when won).
        /// A slot with nothing left to win falls back to coins: its coinAmount, or the prize
        /// database's fallback amount when that is 0.
        /// </summary>
        public static PrizeWheelRewardItem CreateItem(PrizeWheelRewardSlot slot, int day)
        {
            PrizeWheelRewardItem item = new PrizeWheelRewardItem();
            List<AbstractPrizeItem> prizes = PrizeItemDatabase.GetPrizeItems().FindAll(p => p.RewardType == slot.rewardType);

            switch (slot.rewardType)
            {
                case PrizeRewardType.Costume:
                    List<CostumeItem> costumes;
                    GameSettings.TryGetList("CostumeShop", out costumes);
                    costumes.RemoveAll(c => !c.CanBePrize);
                    float speed = GameSettings.GetDailySpinCostumeSpeedValue(day);
                    costumes.Sort((a, b) => Mathf.Abs(a.Speed - speed).CompareTo(Mathf.Abs(b.Speed - speed)));
                    item.prizeItem = costumes.Count > 0 ? costumes[0] : null;
                    break;
                case PrizeRewardType.DressUpItem:
                    item.prizeItem = prizes.Count > 0 ? prizes[UnityEngine.Random.Range(0, prizes.Count)] : null;
                    break;
                case PrizeRewardType.Random:
                    item.prizeItem = PrizeItemDatabase.RandomReward;
                    break;
            }

            if (item.prizeItem == null)
            {
                item.prizeItem = PrizeItemDatabase.CoinRewardItem;
                item.coins = slot.coinAmount > 0 ? slot.coinAmount : PrizeItemDatabase.FallBackRewardAmount;
            }

            item.image = item.prizeItem != null ? item.prizeItem.PrizeIcon : null;
            return item;
        }

        /// <summary>
        /// Unlocks the slot's prize and returns what was granted: for the random reward the prize
        /// it drew. amount is the coin count for coin prizes, 1 otherwise.
        /// </summary>
        public static AbstractPrizeItem Grant(PrizeWheelRewardItem item, out int amount)
        {
            AbstractPrizeItem prize = item.prizeItem;
            amount = prize != null && prize.CanHaveAmount ? item.coins : 1;

            RandomPrizeItem random = prize as RandomPrizeItem;
            if (random != null)
            {
                prize = random.GetRandomReward(out amount);
            }

            if (prize != null)
            {
                prize.UnlockPrizeItem(amount);
            }

            return prize;
        }
    }
}

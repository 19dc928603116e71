using System;
using elbeRo.Utils;
using UnityEngine;
using UnityEngine.Serialization;
using CYVATRA.Game.Costumes;
using CYVATRA.Shop;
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
}

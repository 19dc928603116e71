using System.Collections.Generic;
using CYVATRA.Shop.Packages.Unlockables;
using elbeRo.Legacy.NGUIExtensions.Base;
using Host.Scenes;
using UnityEngine;

namespace Host.Assets
{
    /// <summary>
    /// The prizes (PrizeItemDatabase): coins, and the random prize, which picks one of the
    /// database's prizes still to be won or, with none left, gives the fallback coins (1000).
    /// </summary>
    public static class PrizeAssets
    {
        public static CoinPrizeItem Coins { get; private set; }

        public static RandomPrizeItem Random { get; private set; }

        public static void Register()
        {
            Coins = Prize<CoinPrizeItem>("Coins", "prize_coins");
            Random = Prize<RandomPrizeItem>("RandomPrize", "prize_random");
            FrameworkAssets.AddDatabase(ScriptableObject.CreateInstance<PrizeItemDatabase>()
                .Set("assets", new List<AbstractPrizeItem> { Coins, Random })
                .Set("randomReward", Random)
                .Set("coinRewardItem", Coins));
        }

        private static T Prize<T>(string id, string sprite) where T : AbstractPrizeItem
        {
            T prize = ScriptableObject.CreateInstance<T>().Set("id", id)
                .Set("icon", new SerializedSprite { spriteName = sprite });
            prize.name = id;
            return prize;
        }
    }
}

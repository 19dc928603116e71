// Stands in for the Spil Games SDK's data types that the game fills or reads: wallet tracking
// entries, the reasons of player-data updates and the answer of a finished ad.
namespace SpilGames.Unity.Helpers.PlayerData
{
    public class TrackingCurrency
    {
        public string name;
        public int currentBalance;
        public int delta;
        public int type;
    }

    public class TrackingItem
    {
        public string name;
        public int amount;
        public int delta;
        public int type;
    }

    /// <summary>Why the player's wallet or inventory changed (the reason sent with wallet tracking).</summary>
    public static class PlayerDataUpdateReasons
    {
        public const string LevelComplete = "Level Complete";
        public const string ItemBought = "Item Bought";
        public const string ItemUpgrade = "Item Upgraded";
        public const string Gift = "Gift";
        public const string IAP = "IAP";
        public const string RewardAds = "Reward Ads";
        public const string DailyBonus = "Daily Bonus";
        public const string BonusFeatures = "Bonus Features";
    }
}

namespace SpilGames.Unity.Base.SDK
{
    public class SpilAdFinishedResponse
    {
        /// <summary>The ad's type as the network names it ("rewardVideo", "interstitial", "moreApps").</summary>
        public string type;

        /// <summary>How it ended: "close" (watched), "dismiss" (left early) or another answer.</summary>
        public string reason;

        public enumAdType GetTypeAsEnum()
        {
            switch ((type ?? string.Empty).ToLowerInvariant())
            {
                case "rewardvideo": return enumAdType.RewardVideo;
                case "interstitial": return enumAdType.Interstitial;
                case "moreapps": return enumAdType.MoreApps;
                default: return enumAdType.Unknown;
            }
        }

        public override string ToString()
        {
            return string.Format("SpilAdFinishedResponse(type: {0}, reason: {1})", type, reason);
        }
    }
}

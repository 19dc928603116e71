/*
 * Stores the prize items plus the special coin and random rewards and a fallback coin amount. Its
 * static accessors look the database up through RuntimeDatabaseManager on every call. When no
 * database is found they return an empty list, null or 0, so callers must handle the not-loaded
 * case.
 */
using System.Collections.Generic;
using elbeRo.Database;
using CYVATRA.Shop.Packages.Unlockables;
using UnityEngine;

namespace CYVATRA.Shop.Packages.Unlockables
{
    public class PrizeItemDatabase : AbstractGenericObjectDatabase<AbstractPrizeItem>
    {
        [SerializeField]
        private int fallBackRewardAmount = 1000;

        [Header("Special Case Rewards")]

        [SerializeField]private AbstractPrizeItem randomReward;
        [SerializeField]private AbstractPrizeItem coinRewardItem;

        /// <summary>
        /// Returns a new list each call.
        /// </summary>
        public static List<AbstractPrizeItem> GetPrizeItems()
        {
            AbstractGenericObjectDatabase<AbstractPrizeItem> database;
            if (RuntimeDatabaseManager.TryGetDatabase(out database))
            {
                // An item passes only if all three checks hold. In the classes shown here,
                // IsAvailable is true only for CoinPrizeItem and RandomPrizeItem. IsUnlocked stays
                // false unless a subclass overrides it. So, for example, a coin item with
                // canBePrize set and unlock type Coins is included.
                return database
                    .FindAll(item =>
                    (item as AbstractPrizeItem).CanBePrize && (item as AbstractPrizeItem).IsUnlocked == false && (item as AbstractPrizeItem).IsAvailable)
                    .ConvertAll(item =>
                    item as AbstractPrizeItem);

            }

            return new List<AbstractPrizeItem>();
        }

        public static AbstractPrizeItem CoinRewardItem
        {
            get
            {
                AbstractGenericObjectDatabase<AbstractPrizeItem> database;
                if (RuntimeDatabaseManager.TryGetDatabase(out database))
                {
                    // Reads private serialized fields through the concrete type.
                    PrizeItemDatabase prizeDatabase = (database as PrizeItemDatabase);
                    return prizeDatabase.coinRewardItem;
                }
                return null;
            }
        }

        public static int FallBackRewardAmount
        {
            get
            {
                AbstractGenericObjectDatabase<AbstractPrizeItem> database;
                if (RuntimeDatabaseManager.TryGetDatabase(out database))
                {
                    PrizeItemDatabase prizeDatabase = (database as PrizeItemDatabase);
                    return prizeDatabase.fallBackRewardAmount;
                }
                return 0;
            }
        }

        public static AbstractPrizeItem RandomReward
        {
            get
            {
                AbstractGenericObjectDatabase<AbstractPrizeItem> database;
                if (RuntimeDatabaseManager.TryGetDatabase(out database))
                {
                    PrizeItemDatabase prizeDatabase = (database as PrizeItemDatabase);
                    return prizeDatabase.randomReward;
                }
                return null;
            }
        }
    }
}

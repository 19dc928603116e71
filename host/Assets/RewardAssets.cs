using System.Collections.Generic;
using CYVATRA.Ads;
using CYVATRA.Game.Costumes;
using CYVATRA.GameLogic;
using CYVATRA.Platform.IAP;
using CYVATRA.Platform.News;
using CYVATRA.Platform.PushNotifications;
using CYVATRA.Platform.PushNotifications.Components;
using CYVATRA.Platform.SeasonEvents;
using CYVATRA.Shop.Packages;
using CYVATRA.Shop.Packages.Unlockables;
using CYVATRA.UI.Dialogues.PrizeWheel;
using Host.Scenes;
using UnityEngine;
using UnityEngine.Hosting;

namespace Host.Assets
{
    /// <summary>
    /// What the rewards and offers read: GameSettings' daily video limits, remove-ads switch,
    /// between-level promotion order, promoted packs and deals, the sales list and the prize
    /// wheel's slots; the prizes (coins, the random prize); two local notifications that give a
    /// costume; a news entry about a costume; the Christmas season's settings.
    /// </summary>
    public static class RewardAssets
    {
        /// <summary>Watched videos a day per place; places not listed have no limit.</summary>
        public const int GeneralVideosPerDay = 3, SpinWheelVideosPerDay = 1;

        public static void Register()
        {
            using (Engine.Building())
            using (Engine.Assets())
            {
                GameSettings settings = Resources.Load<GameSettings>("GameSettings");
                BasicPackage starter = PackageDatabase.FindPackage(p => p.PackageName == "StarterPack");
                settings.Set("enableRemoveAds", new FeatureSwitch { iOS = true, android = true })
                    .Set("prizeWheelRewards", new[]
                    {
                        Slot(PrizeRewardType.Coins, 500), Slot(PrizeRewardType.Costume, 0), Slot(PrizeRewardType.Coins, 1000), Slot(PrizeRewardType.Random, 0)
                    });
                GameSettings.RewardedVideoLimits.Add(new RewardedVideoLimits { adLocation = AdLocation.General, dailyLimit = GeneralVideosPerDay });
                GameSettings.RewardedVideoLimits.Add(new RewardedVideoLimits { adLocation = AdLocation.SpinWheel, dailyLimit = SpinWheelVideosPerDay });
                GameSettings.PromotionTypeOrder.AddRange(new[] { LevelCompletePromotion.TemptToBuy, LevelCompletePromotion.PackPromotion });
                GameSettings.OrderedPromotionItems.Add(starter);
                GameSettings.OrderedPromotionDeals.Add(IAPItemDatabase.GetIAPItemBySku(IAPAssets.Deal));
                ShopAssets.Field<List<ListMapping>>(settings, "listMappings").Add(ShopAssets.List("SalesShop", starter));

                CoinPrizeItem coins = Prize<CoinPrizeItem>("Coins").Set("icon", ShopAssets.Sprite("Coin"));
                RandomPrizeItem random = Prize<RandomPrizeItem>("Surprise").Set("icon", ShopAssets.Sprite("Coin"));
                IAPAssets.Add<PrizeItemDatabase, AbstractPrizeItem>(coins, random, CostumeDatabase.GetCostumeItem(13))
                    .Set("coinRewardItem", coins).Set("randomReward", random);

                IAPAssets.Add<PushNotificationDatabase, PushNotificationSettings>(
                    Notification("Notification.Gift1", 86400f), Notification("Notification.Gift2", 3 * 86400f));

                OutfitNews news = ScriptableObject.CreateInstance<OutfitNews>().Set("id", "News.Golden").Set("title", "News.Golden")
                    .Set("costume", CostumeDatabase.GetCostumeItem(4));
                news.name = "News.Golden";
                IAPAssets.Add<NewsDatabase, AbstractNewsSettings>(news);

                SeasonEventSettings christmas = ScriptableObject.CreateInstance<SeasonEventSettings>().Set("id", "Christmas2016")
                    .Set("seasonEvent", SeasonEvent.Christmas2016)
                    .Set("mainMenuWorld", new GameObject("ChristmasArena"))
                    .Set("mainMenuTrainer", new GameObject("ChristmasTrainer"))
                    .Set("freeCostume", CostumeDatabase.GetCostumeItem(13));
                christmas.name = "Christmas2016";
                IAPAssets.Add<SeasonEventsDatabase, SeasonEventSettings>(christmas);
            }
        }

        private static PrizeWheelRewardSlot Slot(PrizeRewardType type, int coins)
        {
            return new PrizeWheelRewardSlot { rewardType = type, coinAmount = coins };
        }

        private static T Prize<T>(string name) where T : AbstractPrizeItem
        {
            T prize = ScriptableObject.CreateInstance<T>().Set("id", name).Set("unlockType", UnlockType.SpecialPrize).Set("isVisible", true);
            prize.name = name;
            return prize;
        }

        /// <summary>A recurring notification, due after the given seconds, that gives a costume when it has been shown.</summary>
        private static PushNotificationSettings Notification(string name, float seconds)
        {
            var notification = ScriptableObject.CreateInstance<PushNotificationSettings>().Set("id", name).Set("title", name + ".Title")
                .Set("message", name + ".Message").Set("time", seconds);
            notification.name = name;
            notification.Set("components", new List<AbstractPushNotificationComponent> { ScriptableObject.CreateInstance<CostumeComponent>().Set("item", notification) });
            return notification;
        }
    }
}

/*
 * Static store of the local user's lasting state, read and written through PlayerPrefsManager, or
 * PlayerPrefs directly for a few keys, on each property access. The currency balance is derived
 * rather than stored: GetCredits subtracts a running withdraw total from a running deposit total,
 * each kept under its own key, so adding and spending only raise counters. A daily deal promotion
 * is chosen per calendar day, and reading CurrentDealPromotion can start one as a side effect.
 * CurrentPlayerData caches one PlayerData and refreshes its costume data from CostumeManager on
 * each read. Upgrades check funds, apply the costume upgrade, and only then charge and save.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using SpilGames.Unity.Helpers.PlayerData;

using elbeRo.Localization;
using elbeRo.Extensions;
using elbeRo.Legacy.NGUIExtensions.Base;
using elbeRo.Platform;
using System.Runtime.Serialization.Formatters.Binary;

using elbeRo.General;
using elbeRo.Singleton;
using CYVATRA.Show.Tricks;
using CYVATRA.UI.Dialogues;
using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;

namespace CYVATRA
{
    public static class LocalPlayer
    {
        /// <summary>
        /// Built on the first read of CurrentPlayerData and kept for the lifetime of the process.
        /// Its name and icon stay as they were on that first read.
        /// </summary>
        private static Game.PlayerData cachedPlayer;

        public static int PlayedLevelCount
        {
            get { return PlayerPrefsManager.GetInt("PlayedLevelCount"); }
            set { PlayerPrefsManager.SetInt("PlayedLevelCount", value); }
        }

        /// <summary>
        /// Unlike PlayedLevelCount, this is not persisted and starts at 0 on every run.
        /// </summary>
        public static int StartedLevelCount
        {
            get;
            set;
        }

        public static string PromotionAcceptedVersion
        {
            get { return PlayerPrefsManager.GetString("PromotionAcceptedVersion", string.Empty); }
            set { PlayerPrefsManager.SetString("PromotionAcceptedVersion", value); }
        }

        public static Game.Dolphin.Skill CurrentFreeUpgrade
        {
            // Stored as an int. When no value has been saved yet, Airtime is returned.
            get { return (Game.Dolphin.Skill) PlayerPrefsManager.GetInt("CurrentFreeUpgrade", (int) Game.Dolphin.Skill.Airtime, null); }
            set { PlayerPrefsManager.SetInt("CurrentFreeUpgrade", (int) value); }
        }

        public static int LastShownPromotionIndex
        {
            // Read straight from PlayerPrefs rather than PlayerPrefsManager. -1 is returned when
            // no index has been stored.
            get { return PlayerPrefs.GetInt("LastShownPromotionIndex", -1); }
            set { PlayerPrefs.SetInt("LastShownPromotionIndex", value); }
        }

        public static bool DealPromotionActive
        {
            get
            {
                // Each read of CurrentDealPromotion runs its getter, which may start a new deal.
                // This line can therefore trigger that side effect up to twice.
                bool result = CurrentDealPromotion != null && CurrentDealPromotion.CanPurchase;
                // The deal counts as active only while its end time lies ahead. Example: end at
                // 10:00:00 and now 09:59:30 gives 30 seconds, so it is active; from 10:00:00
                // onward it is not.
                result &= DealRemainingTime.TotalSeconds > 0;

                return result;
            }
        }

        public static Platform.IAP.IAPItemSettings CurrentDealPromotion
        {
            get
            {
                // The key includes the string form of today's date, so each calendar day reads a
                // fresh key. On a new day the lookup finds no sku, and a new deal is started.
                string sku = PlayerPrefs.GetString("CurrentDealPromotion_" + DateTime.Today, string.Empty);
                Platform.IAP.IAPItemSettings settings = Platform.IAP.IAPItemDatabase.GetIAPItemBySku(sku);

                // This covers both an empty stored sku and one that the database no longer
                // resolves.
                if (settings == null)
                {
                    settings = StartNewDealPromotion();
                }
                else if (DealPromotionTimer == null)
                {
                    // The timer lives only in memory. When today's deal was already stored before
                    // this run, the first read in this run creates the timer from the current
                    // time.
                    DealPromotionTimer = new TimeTracker(DateTime.Now);
                }

                return settings;
            }
            // Writes to today's key only. Assigning null stores an empty string, which the getter
            // then treats as no deal and replaces with a new one.
            set { PlayerPrefs.SetString("CurrentDealPromotion_" + DateTime.Today, value == null ? string.Empty : value.Sku); }
        }

        public static Platform.IAP.IAPItemSettings CurrentDealPromotionTarget
        {
            get 
            {
                if (CurrentDealPromotion)
                {
                    // Reads CurrentDealPromotion again, which re-runs its getter. The deal item is
                    // taken from the PromotionDealComponent of the current deal.
                    Platform.IAP.Components.PromotionDealComponent promotionDeal = CurrentDealPromotion.GetComponent<Platform.IAP.Components.PromotionDealComponent>();
                    return promotionDeal.DealItem;
                }

                return null;
            }
        }

        public static TimeTracker DealPromotionTimer
        {
            get;
            private set;
        }

        public static DateTime DealPromotionEndTime
        {
            // DateTime.MinValue before any deal has started, which makes DealRemainingTime
            // strongly negative, so DealPromotionActive is false.
            get { return PlayerPrefsManager.GetObject<DateTime>("DealPromotionEndTime", DateTime.MinValue); }
            private set { PlayerPrefsManager.SetObject("DealPromotionEndTime", value); }
        }

        public static TimeSpan DealRemainingTime
        {
            get { return DealPromotionEndTime - DateTime.Now; }
        }

        /// <summary>
        /// Restarts the countdown of the current deal from now, using its configured Duration. When
        /// there is no deal, nothing changes.
        /// </summary>
        public static void ResetPromotionDealTimer()
        {
            if (CurrentDealPromotion)
            {
                Platform.IAP.Components.PromotionDealComponent promotionDeal = CurrentDealPromotion.GetComponent<Platform.IAP.Components.PromotionDealComponent>();
                DealPromotionEndTime = DateTime.Now + TimeSpan.FromSeconds(promotionDeal.Duration);
            }
        }

        public static Game.PlayerData CurrentPlayerData
        {
            get
            {
                // The first read builds the player with the localized default name and the current
                // costume's preview image, stats and saved equipment.
                if (cachedPlayer == null)
                {
                    var costume = Shop.CostumeManager.CurrentCostume;

                    cachedPlayer = new Game.PlayerData(
                        Localizer.Get("DefaultUsername"),
                        Shop.CostumeManager.CurrentCostume.PreviewImage,
                        costume,
                        costume.Speed,
                        costume.AirTime,
                        LoadEquip(Shop.CostumeManager.CurrentCostume),
                        true);
                }
                else
                {
                    // Later reads refresh costume, speed, airtime and equipment, because the
                    // costume may have changed in the shop. Name and icon have private setters and
                    // keep their first values.
                    var costume = Shop.CostumeManager.CurrentCostume;
                    cachedPlayer.PlayerCostume = costume;
                    cachedPlayer.Speed = costume.Speed;
                    cachedPlayer.Airtime = costume.AirTime;
                    cachedPlayer.CurrentEquip = LoadEquip(Shop.CostumeManager.CurrentCostume);
                }



                return cachedPlayer;
            }
        }

        public static int GetCredits(MoneyType moneyType = MoneyType.Coin)
        {
            // Example: deposits of 500 and withdrawals of 120 give a balance of 380.
            return GetDeposit(moneyType) - GetWithdraw(moneyType);
        }

        private static int GetDeposit(MoneyType moneyType = MoneyType.Coin)
        {
            // The older single-key balance is read only as the default for the deposit key. A
            // balance saved under the old key therefore becomes the starting deposit when no
            // deposit key exists yet.
            var oldCredits = CloudSave.GetInt(
                               CurrencyUtils.GetMoneyPlayerPrefName(moneyType),
                               (local, cloud) =>
                               {
                                   return Mathf.Max(local, cloud);
                               },
                               0);

            var key = CurrencyUtils.GetMoneyPlayerPrefName(moneyType) + "_Deposit";
            var deposit = CloudSave.GetInt(key, (local, cloud) =>
            {
                return Mathf.Max(local, cloud);
            }, oldCredits);

            return deposit;
        }

        private static void SetDeposit(int amount, MoneyType moneyType = MoneyType.Coin)
        {
            var key = CurrencyUtils.GetMoneyPlayerPrefName(moneyType) + "_Deposit";
            // Stores the new running total, not a delta. Callers pass the old total plus the
            // amount.
            CloudSave.SetInt(key, amount, (target, cloud) =>
            {
                return target;
            });

            // Achievements are re-checked after every change to the deposit.
            Social.AchievementChecker.CheckAndReportCoinsAchievements();
            Social.AchievementChecker.CheckAndReportStarMasterAchievement();
        }

        private static int GetWithdraw(MoneyType moneyType = MoneyType.Coin)
        {
            var key = CurrencyUtils.GetMoneyPlayerPrefName(moneyType) + "_Withdraw";
            var withdraw = CloudSave.GetInt(key, (local, cloud) =>
            {
                return Mathf.Max(local, cloud);
            }, 0);

            return withdraw;
        }

        private static void SetWithdraw(int amount, MoneyType moneyType = MoneyType.Coin)
        {
            var key = CurrencyUtils.GetMoneyPlayerPrefName(moneyType) + "_Withdraw";
            CloudSave.SetInt(key, amount, (target, cloud) =>
            {
                return target;
            });

            Social.AchievementChecker.CheckAndReportCoinsAchievements();
            Social.AchievementChecker.CheckAndReportStarMasterAchievement();
        }

        /// <summary>
        /// Writes the older single-key balance, which GetDeposit reads only as a fallback default.
        /// </summary>
        private static void SetCredits(int credits, Func<int, int, int> func, MoneyType moneyType = MoneyType.Coin)
        {
            CloudSave.SetInt(
                CurrencyUtils.GetMoneyPlayerPrefName(moneyType),
                credits,
                                (target, cloud) =>
                                {
                                    return func(target, cloud);
                                });

            Social.AchievementChecker.CheckAndReportCoinsAchievements();
            Social.AchievementChecker.CheckAndReportStarMasterAchievement();
        }

        public static void RemoveCredits(int amount, MoneyType moneyType, string reason, string location, string item)
        {
            // Adds to the withdraw total without checking the balance here. The upgrade methods
            // call HasEnoughCredits before charging.
            var amountWithdrawn = GetWithdraw(moneyType);
            SetWithdraw(amountWithdrawn + amount, moneyType);


            // Tracking is sent only for coins, and only when both reason and location are given.
            // Spending still happens without them.
            if (moneyType == MoneyType.Coin && !string.IsNullOrEmpty(reason) && !string.IsNullOrEmpty(location))
            {
                List<TrackingCurrency> trackingCurrencies = new List<TrackingCurrency>();
                TrackingCurrency trackingCurrency = new TrackingCurrency();
                trackingCurrency.name = moneyType.ToString();
                // currentBalance is the balance after this withdrawal, and delta is the negative
                // amount.
                trackingCurrency.currentBalance = GetCredits(moneyType);
                trackingCurrency.delta = -amount;
                trackingCurrency.type = (int)moneyType;
                trackingCurrencies.Add(trackingCurrency);

                List<TrackingItem> trackingItems = new List<TrackingItem>();
                if (!string.IsNullOrEmpty(item))
                {
                    var trackingItem = new TrackingItem();
                    trackingItem.name = item;
                    // The item entry reports one unit gained, with an amount of 0 and a type of 0.
                    trackingItem.amount = 0;
                    trackingItem.delta = 1;
                    trackingItem.type = 0;
                    trackingItems.Add(trackingItem);
                }

                // The item list is passed as null when no item name was given.
                SpilGames.Unity.Spil.Instance.TrackWalletInventoryEvent(reason, location, trackingCurrencies, trackingItems.Count > 0 ? trackingItems : null, null, null);
            }
        }

        public static void AddCredits(int credits, MoneyType moneyType, string reason, string location)
        {
            var currentDeposit = GetDeposit(moneyType);
            SetDeposit(currentDeposit + credits, moneyType);


            if (moneyType == MoneyType.Coin && !string.IsNullOrEmpty(reason) && !string.IsNullOrEmpty(location))
            {
                List<TrackingCurrency> trackingCurrencies = new List<TrackingCurrency>();
                TrackingCurrency trackingCurrency = new TrackingCurrency();
                trackingCurrency.name = moneyType.ToString();
                // The balance is read after the deposit, so it already includes the credits just
                // added.
                trackingCurrency.currentBalance = GetCredits(moneyType);
                trackingCurrency.delta = credits;
                trackingCurrency.type = (int)moneyType;
                trackingCurrencies.Add(trackingCurrency);

                SpilGames.Unity.Spil.Instance.TrackWalletInventoryEvent(reason, location, trackingCurrencies, null, null, null);
            }
        }

        public static bool HasEnoughCredits(int amount, MoneyType moneyType = MoneyType.Coin)
        {
            var currentCredits = GetCredits(moneyType);
            // Spending down to exactly zero is allowed. With 100 credits, an amount of 100 returns
            // true and 101 returns false.
            return currentCredits - amount >= 0;
        }

        public static Game.Dolphin.UpgradeError TryUpgradeSpeed(Game.Costumes.CostumeItem costume)
        {
            var result = Game.Dolphin.UpgradeError.None;
            var speed = costume.GetNextSpeedUpgradeCosts();
            // A cost of -1 means no further speed upgrade. None is then returned without any
            // charge.
            if (speed != -1)
            {
                if (HasEnoughCredits(speed, MoneyType.Coin))
                {
                    // The costume's own error flags are combined into the result. The charge below
                    // only happens when the costume reported no error.
                    result |= costume.UpgradeSpeed();
                    if (result == Game.Dolphin.UpgradeError.None)
                    {
                        // The label formats the speed after the upgrade as a whole percentage, so
                        // a speed of 0.25 shows as 25 percent.
                        RemoveCredits(speed, MoneyType.Coin, PlayerDataUpdateReasons.ItemUpgrade, "OutfitShop", "Speed Bought " + string.Format("{0:P0}", costume.Speed));
                        // Flushes the preferences right after the charge, so the upgrade and the
                        // payment are saved together.
                        PlayerPrefsManager.Save();
                    }
                }
                else
                {
                    result |= Game.Dolphin.UpgradeError.NotEnoughCredits;
                }
            }

            return result;
        }

        /// <summary>
        /// Cost, upgrade and tracking label use the costume passed in, as in TryUpgradeSpeed.
        /// </summary>
        public static Game.Dolphin.UpgradeError TryUpgradeAirTime(Game.Costumes.CostumeItem costume)
        {
            var result = Game.Dolphin.UpgradeError.None;
            var costumeItem = costume;
            var airTime = costumeItem.GetNextAirTimeUpgradeCosts();
            // A cost of -1 means no further airtime upgrade. None is returned and nothing is
            // charged.
            if (airTime != -1)
            {
                 if (HasEnoughCredits(airTime, MoneyType.Coin))
                {
                    result |= costumeItem.UpgradeAirTime();
                    if (result == Game.Dolphin.UpgradeError.None)
                    {
                        RemoveCredits(airTime, MoneyType.Coin, PlayerDataUpdateReasons.ItemUpgrade, "OutfitShop", "AirTime Bought " + string.Format("{0:P0}", costume.AirTime));
                        PlayerPrefsManager.Save();
                    }
                }
                else
                {
                    result |= Game.Dolphin.UpgradeError.NotEnoughCredits;
                }
            }

            return result;
        }

        public static Game.Costumes.EquipRecord LoadEquip(Game.Costumes.CostumeItem costume)
        {
            // The compare lambda is ignored by CloudSave. An empty EquipRecord is the default when
            // nothing is stored under this costume's key.
            var result = CloudSave.GetObject("CostumeEquip_" + costume.CostumeId,
                                (target, cloud) =>
                                {
                                    return target;
                                },
                                new Game.Costumes.EquipRecord()
                                );

            // When the stored record is not marked initialized, the equipment is rebuilt from one
            // string key per EquipCategory.
            if (!result.Initialized)
            {
                result = new Game.Costumes.EquipRecord();
                Array enums = Enum.GetValues(typeof(Game.Costumes.EquipCategory));
                for (int i = 0; i < enums.Length; i++)
                {
                    // The key is built from the costume id and the category name. For example, the
                    // category Hat gives Costume.<id>.Equipped.Hat. Empty entries are skipped.
                    var cloudEquipId = CloudSave.GetString(string.Format("Costume.{0}.Equipped.{1}", costume.CostumeId, enums.GetValue(i).ToString()), string.Empty);
                    if (!string.IsNullOrEmpty(cloudEquipId))
                    {
                        var item = Game.Costumes.EquipableItemDatabase.GetItemByGUID(cloudEquipId);
                        result.EquipItem(item);
                    }
                }
            }

            return result;
        }

        public static void SaveEquip(Game.Costumes.CostumeItem costume, Game.Costumes.EquipRecord equip)
        {
            // Saved as one object per costume id, the same key that LoadEquip reads first.
            CloudSave.SetObject("CostumeEquip_" + costume.CostumeId, equip, (target, cloud) =>
            {
                return target;
            });
        }

        public static void InitializePrizeWheel()
        {
            // The flag defaults to true, so the first call on a new install sets up the timestamp.
            bool firstTime = PlayerPrefsManager.GetBool("SpinWheelIsFirstTime", true);
            if (firstTime)
            {
                var newDateTime = DateTime.Now;
                // The first free spin becomes available FreeSpinInitialDelay after this moment.
                newDateTime += GameLogic.GameSettings.FreeSpinInitialDelay;

                PlayerPrefsManager.SetObject(UI.Dialogues.PrizeWheel.UIPrizeWheelDialog.TimeStampKey, newDateTime);
                // Clearing the flag makes every later call leave the stored timestamp alone.
                PlayerPrefsManager.SetBool("SpinWheelIsFirstTime", false);
            }
        }

        private static Platform.IAP.IAPItemSettings StartNewDealPromotion()
        {
            // Takes the first purchasable deal in the configured order. It returns null when none
            // can be bought, and no state is written in that case.
            Platform.IAP.IAPItemSettings settings = GameLogic.GameSettings.OrderedPromotionDeals.FindFirstOrDefault((d) => d.CanPurchase);
            if (settings)
            {
                Platform.IAP.Components.PromotionDealComponent promotionDeal = settings.GetComponent<Platform.IAP.Components.PromotionDealComponent>();

                // Stores today's sku, an end time of now plus Duration, and a fresh timer. The
                // order matters, because DealPromotionActive reads the end time.
                CurrentDealPromotion = settings;
                DealPromotionEndTime = DateTime.Now + TimeSpan.FromSeconds(promotionDeal.Duration);
                DealPromotionTimer = new TimeTracker(DateTime.Now);
            }

            return settings;
        }
    }
}

/*
 * Gives static, read-only access to game tuning stored in a GameSettings ScriptableObject asset:
 * feature switches, promotion lists, coin rewards, upgrade limits, surprise chest, prize wheel and
 * try-out values. Every static member reads through Instance, which loads the asset from Resources
 * on first use or, if none is found, creates a hidden instance holding only the field initializer
 * values. Feature switches are read through their android flag. A few helpers turn inputs into
 * table lookups: upgrade cost by skill value, star coins by star count, stars by satisfaction,
 * daily spin value by day, and named IdAsset lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using elbeRo.Attributes;
using elbeRo.Database;
using elbeRo.Extensions;
using CYVATRA.UI.Dialogues.PrizeWheel;
using CYVATRA.Platform.IAP;
using CYVATRA.Platform.SeasonEvents;
using CYVATRA.Shop;
using UnityEngine;
using CYVATRA.Shop.Packages;

namespace CYVATRA.GameLogic
{
    /// <summary>
    /// Pairs a name with a FilteredList. TryGetList takes the first mapping whose name matches
    /// through EqualsIgnoreCase.
    /// </summary>
    [Serializable]
    public class ListMapping
    {
        public string              name;
        public FilteredList list;
    }
    
    public class GameSettings : ScriptableObject
    {
        /// <summary>
        /// Cached asset. Unity's overloaded bool test in Instance also treats a destroyed object as
        /// missing, so it gets resolved again.
        /// </summary>
        private static GameSettings instance;

        /// <summary>
        /// The static properties read only the android flag of each switch below.
        /// </summary>
        [SerializeField, Header("Build Feature Switches")]
        private FeatureSwitch showChristmasItems;
        [SerializeField] private FeatureSwitch allowEarlyUnlockLevel;
        [SerializeField] private FeatureSwitch enableRecommendedStats;
        [SerializeField] private FeatureSwitch saveParentalGateSuccess;
        [SerializeField] private FeatureSwitch allowFreeSkillUpgrades;
        [SerializeField] private FeatureSwitch showSurpriseChest;
        [SerializeField] private FeatureSwitch dressUpEnabled;
        [SerializeField] private FeatureSwitch enableCrossPromotion;
        [SerializeField] private FeatureSwitch enableRemoveAds;
        /// <summary>
        /// Hidden in the inspector and searched only by TryGetList.
        /// </summary>
        [SerializeField, Header("Ordered Lists"), HideInInspector]
        private List<ListMapping>               listMappings;
        [SerializeField, Header("Rewarded Video Limits")]
        private List<RewardedVideoLimits>       rewardedVideoLimits;
        [Header("Costume Upgrades")]
        [SerializeField]private int[] skillUpgradeCosts;
        [SerializeField]private PrizeWheelRewardSlot[] prizeWheelRewards;
        /// <summary>
        /// Entry 0 is day 1. Days past the end reuse the last entry, and days below 1 use the
        /// first. The array must not be empty.
        /// </summary>
        [SerializeField]private float[]                dailySpinCostumeValues;
        [SerializeField] private bool recommendedCostumesVideo;
        
        // Upsell
        [ReorderableList(true, true, true, true), SerializeField, Header("Between Level Promotion")]
        private List<LevelCompletePromotion> promotionTypeOrder;
        [SerializeField, ReorderableList(true, true, true, true)]
        private List<BasicPackage>            orderedPromotionItems;
        [SerializeField, ReorderableList(true, true, true, true)]
        private List<IAPItemSettings>      orderedPromotionDeals;

        // General
        [SerializeField, Header("General Settings")]
        private int targetFramerate = 60;
        [SerializeField] private bool activateRestoreHack = true;
        [SerializeField] private bool activateDeviceIdWorkaround = true;
        [SerializeField] private bool activateScreenRotation = true;

        // Coins
        [SerializeField, Header("Coin Rewards")]
        private int rewardedVideoCoins = 500;
        [SerializeField] private int facebookButtonCoins = 150;
        /// <summary>
        /// Indexed directly by star count in GetLevelStarCoins.
        /// </summary>
        [SerializeField] private int[] levelStarCoins = new[] {0, 5, 15, 25};
        /// <summary>
        /// Ascending satisfaction thresholds. The index of the highest threshold met is the star
        /// count, e.g. satisfaction 85 meets 0, 50 and 80, giving 2 stars.
        /// </summary>
        [SerializeField] private int[] audienceStarValues = new[] { 0, 50, 80, 100 };

        // Coin mode
        [SerializeField, Header("Coin Mode"), elbeRo.Attributes.TimeSpan] private float coinModeCooldown = 1800f;
        [SerializeField, Range(0f, 1.1f)]
        private float maxFreeUpgradeValue = 0.6f;
        [SerializeField]private float maxUpgradeableSpeed = 1.0f;
        [SerializeField]private float maxUpgradeableAirTime = 1.0f;
        [SerializeField]private float skillIncreasePerUpgrade = 0.1f;

        // Surprise chest
        [SerializeField, Header("Surprise Chest"),Range(0f,1.1f)]
        private float          maxStatsForSurpriseChest = 0.7f;
        [SerializeField] private int surpriseChestCoinReward = 1000;
        [SerializeField] private int surpriseChestNoVideoCoinReward = 500;
        [SerializeField,Range(0,1f)]
        private float costumePropability = 0.5f;
        [SerializeField] private int openChestCoinPrice = 1000;

        // Prize wheel
        [SerializeField, Header("Prize Wheel"), elbeRo.Attributes.TimeSpan] private float freeSpinDuration = 1800;
        /// <summary>
        /// Seconds, exposed as FreeSpinInitialDelay: the default 300 is 5 minutes.
        /// </summary>
        [SerializeField, elbeRo.Attributes.TimeSpan] private float freeSpinInitialDelay = 300;
        
        // Daily Try Out
        [SerializeField, Header("Try Outfit Data")]
        private float tryOutSpeedThreshold = 0.5f;

        [SerializeField] private float tryOutAirtimeThreshold = 0.5f;
        [SerializeField, Range(0f,1f)]
        private float tryOutCostumeDiscount = 0.25f;
        [SerializeField] private int tryOutsPerDay = 5;
        [SerializeField] private int tryOutCoinPrice = 500;
        [SerializeField] private int levelsForCrossPromotion = 5;

        //General
        public static GameSettings Instance {
            // Resolves in order: the cached object, then a Resources asset named after the class,
            // then a new instance. HideAndDontSave keeps that fallback out of the hierarchy and
            // out of saved data.
            get {
                if (instance) return instance;

                instance = Resources.Load<GameSettings>(nameof(GameSettings));

                if (instance) return instance;

                instance       = CreateInstance<GameSettings>();
                instance.hideFlags = HideFlags.HideAndDontSave;

                return instance;
            }
        }
        public static int  TargetFramerate    => Instance.targetFramerate;
        public static bool ActivateRestoreHack => Instance.activateRestoreHack;
        public static bool ActivateDeviceIdWorkaround => Instance.activateDeviceIdWorkaround;
        public static bool ActivateScreenRotation     => Instance.activateScreenRotation;
        /// <summary>
        /// Christmas while the build shows its Christmas items, else None (no event).
        /// </summary>
        public static SeasonEvent ActiveSeason => ShowChristmasItems ? SeasonEvent.Christmas2016 : SeasonEvent.None;
        
        //Prize wheel
        public static System.TimeSpan FreeSpinInitialDelay => System.TimeSpan.FromSeconds(Instance.freeSpinInitialDelay);
        public static System.TimeSpan FreeSpinDuration     => System.TimeSpan.FromSeconds(Instance.freeSpinDuration);

        //Daily try out
        public static float TryOutSpeedTreshold     => Instance.tryOutSpeedThreshold;
        public static float TryOutAirtimeThreshold  => Instance.tryOutAirtimeThreshold;
        public static float TryOutCostumeDiscount   => Instance.tryOutCostumeDiscount;
        public static int   TryOutsPerDay           => Instance.tryOutsPerDay;

        /// <summary>
        /// Also drives ActiveSeason, and through it GetActiveSeasonEventSettings.
        /// </summary>
        public static bool ShowChristmasItems => Instance.showChristmasItems.android;

        //Between level promotion
        public static int ShowPromotionInterval => Instance.promotionTypeOrder.Count;

        public static List<LevelCompletePromotion> PromotionTypeOrder => Instance.promotionTypeOrder;
        
        public static List<BasicPackage> OrderedPromotionItems => Instance.orderedPromotionItems;

        public static List<IAPItemSettings> OrderedPromotionDeals => Instance.orderedPromotionDeals;

        /// <summary>
        /// True as soon as any package in orderedPromotionItems reports IsUnlocked. An empty list
        /// gives false.
        /// </summary>
        public static bool AnyPromotionBought
        {
            get
            {
                for (var i = 0; i < Instance.orderedPromotionItems.Count; i++)
                {
                    if (Instance.orderedPromotionItems[i].IsUnlocked)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public static bool AllowEarlyUnlockLevel => Instance.allowEarlyUnlockLevel.android;
        public static bool EnableRecommendedStats => Instance.enableRecommendedStats.android;

        public static bool SaveParentalGateSuccess => Instance.saveParentalGateSuccess.android;

        public static float MaxFreeUpgradeValue => Instance.maxFreeUpgradeValue;

        public static bool AllowFreeSkillUpgrades => Instance.allowFreeSkillUpgrades.android;
        public static bool                ShowSurpriseChest          => Instance.showSurpriseChest.android;
        public static bool                DressUpEnabled             => Instance.dressUpEnabled.android;
        public static float               MaxStatsForSurpriseChest   => Instance.maxStatsForSurpriseChest;
        public static int                 SurpriseChestCoinReward    => Instance.surpriseChestCoinReward;
        public static int                 SurpriseChestNoVideoCoinReward => Instance.surpriseChestNoVideoCoinReward;
        public static int                 RewardedVideoCoins         => Instance.rewardedVideoCoins;
        public static int                 FacebookButtonCoins        => Instance.facebookButtonCoins;
        public static int                 LevelsForCrossPromotion    => Instance.levelsForCrossPromotion;
        public static List<RewardedVideoLimits> RewardedVideoLimits  => Instance.rewardedVideoLimits;
        public static PrizeWheelRewardSlot[]    PrizeWheelRewardSlots=> Instance.prizeWheelRewards;
        public static float                     MaxUpgradeableSpeed  => Instance.maxUpgradeableSpeed;
        public static float                     MaxUpgradeableAirTime => Instance.maxUpgradeableAirTime;
        public static float                     SkillIncreasePerUpgrade  => Instance.skillIncreasePerUpgrade;
        public static System.TimeSpan           CoinModeCooldown    => System.TimeSpan.FromSeconds(Instance.coinModeCooldown);
        public static float                     SurpriseChestCostumePropability => Instance.costumePropability;
        public static bool                EnableCrossPromotion => Instance.enableCrossPromotion.android;
        public static bool                EnableRemoveAds      => Instance.enableRemoveAds.android;
        public static int OpenChestCoinPrice => Instance.openChestCoinPrice;
        public static int         TryOutCoinPrice        => Instance.tryOutCoinPrice;
        public static bool RecommendedCostumesVideo => Instance.recommendedCostumesVideo;

        /// <summary>
        /// The lookup key is ActiveSeason, so the result follows the showChristmasItems switch.
        /// </summary>
        public static SeasonEventSettings GetActiveSeasonEventSettings()
        {
            return SeasonEventsDatabase.GetSeasonEventByType(ActiveSeason);
        }
        
        public static int GetUpgradeCosts(float targetSkillValue)
        {
            // Maps skill values in steps of 0.1 starting at 0.1, e.g. a target of 0.5 gives (0.5 -
            // 0.1) * 10 = 4.
            int skillValueIndex = Mathf.FloorToInt((targetSkillValue-0.1f) * 10);

            if (skillValueIndex >= 0 && skillValueIndex < Instance.skillUpgradeCosts.Length)
            {
                return Instance.skillUpgradeCosts[skillValueIndex];
            }

            // -1 marks a target below 0.1 or past the end of skillUpgradeCosts, so callers must
            // check for it before treating the result as a price.
            return -1;
        }

        public static float GetDailySpinCostumeSpeedValue(int day)
        {
            // Day 1 reads index 0. With 3 entries, day 7 clamps to index 2 and day 0 clamps to
            // index 0.
            return Instance.dailySpinCostumeValues[Mathf.Clamp(day - 1,0,Instance.dailySpinCostumeValues.Length-1)];
        }

        /// <summary>
        /// result is never null. It is empty when no name matches, in which case a warning is
        /// logged and false is returned. Otherwise it holds the mapped list's items of type T in
        /// enumeration order, and true is returned even if none are of type T.
        /// </summary>
        public static bool TryGetList<T>(string name, out List<T> result) where T : IdAsset
        {
            result = new List<T>();
            ListMapping mapping = Instance.listMappings.Find(m => m.name.EqualsIgnoreCase(name));

            if (mapping != null)
            {
                // The is test drops items of other types, so the as cast never yields null here.
                result.AddRange(mapping.list.Items.Where(i => i is T).Select(i => i as T));
                return true;
            }

            Debug.LogWarning($"no list by name '{name}' found");
            return false;
        }

        /// <summary>
        /// Star counts past the table fall back to entry 0, e.g. star 5 with four entries returns
        /// the star-0 reward (0 by default).
        /// </summary>
        public static int GetLevelStarCoins(int star)
        {
            if (star < Instance.levelStarCoins.Length)
            {
                return Instance.levelStarCoins[star];
            }

            return Instance.levelStarCoins[0];
        }

        public static int GetStarsBySatisfaction(int satisfaction)
        {
            // Satisfaction below every threshold keeps 0 stars. The loop never breaks, so the last
            // threshold met wins, which relies on ascending values.
            int star = 0;
            for (int i = 0; i < Instance.audienceStarValues.Length; i++)
            {
                if (satisfaction >= Instance.audienceStarValues[i])
                {
                    star = i;
                }
            }

            return star;
        }
    }
}

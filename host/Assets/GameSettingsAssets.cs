using System.Collections.Generic;
using CYVATRA.GameLogic;
using CYVATRA.Platform.IAP;
using CYVATRA.Shop.Packages;
using CYVATRA.UI.Dialogues.PrizeWheel;
using Host.Scenes;
using UnityEngine;
using UnityEngine.Hosting;

namespace Host.Assets
{
    /// <summary>
    /// The game's settings asset (Resources "GameSettings"): the field defaults, with the switches
    /// and lists the game reads set as the build would have them.
    /// </summary>
    public static class GameSettingsAssets
    {
        public static void Register()
        {
            GameSettings settings = ScriptableObject.CreateInstance<GameSettings>()
                .Set("saveParentalGateSuccess", new FeatureSwitch { iOS = true, android = true })
                .Set("listMappings", new List<ListMapping>())
                .Set("rewardedVideoLimits", new List<RewardedVideoLimits>())
                .Set("promotionTypeOrder", new List<LevelCompletePromotion>())
                .Set("orderedPromotionItems", new List<BasicPackage>())
                .Set("orderedPromotionDeals", new List<IAPItemSettings>())
                .Set("prizeWheelRewards", new PrizeWheelRewardSlot[0])
                .Set("dailySpinCostumeValues", new[] { 0.5f });
            settings.name = "GameSettings";
            Engine.RegisterResource("GameSettings", settings);

            // The level editor's settings also keep the device ids GeneralSettings records at start.
            Engine.RegisterResource("LevelEditorSettings", ScriptableObject.CreateInstance<CYVATRA.LevelEditor.Settings>());
        }
    }
}

/*
 * Builds the single mission asset and registers it. Register creates a PlayLevelQuest, fills in
 * its description, goals, tokens and time limit through chained Set calls, then adds it to the
 * QuestDatabase. Goal and Token each tie their sub-goal or description token back to the same
 * quest, and List wraps quests in FilteredLists for the database.
 */
using System.Collections.Generic;
using CYVATRA.Game.Missions;
using CYVATRA.Game.Missions.Tokens;
using CYVATRA.Shop;
using CYVATRA.Shop.Packages.Unlockables;
using elbeRo.Database;
using Host.Scenes;
using UnityEngine;

namespace Host.Assets
{
    /// <summary>
    /// The missions (QuestDatabase). The one mission, a PlayLevelQuest, asks for 3 won shows
    /// within a minute: 50 coins at 1, the random prize at 2 and 300 coins at 3 (the prizes of
    /// the PrizeItemDatabase).
    /// </summary>
    public static class QuestAssets
    {
        public const string QuestId = "WinThreeShows";

        public static void Register()
        {
            AbstractPrizeItem coins = PrizeItemDatabase.CoinRewardItem;
            PlayLevelQuest quest = ScriptableObject.CreateInstance<PlayLevelQuest>().Set("id", QuestId);
            quest.name = QuestId;
            // Only targets 1 and 2 go in goals, because target 3 is the mainGoal. The "[coins]"
            // token is a constant 300 that matches the main goal's prize, so change both together.
            // The "[levels]" token instead reads the quest's TargetValue.
            quest.Set("questDescription", "Quest.WinShows")
                .Set("mainGoal", Goal(quest, 3, coins, 300))
                .Set("goals", new List<SubGoal> { Goal(quest, 1, coins, 50), Goal(quest, 2, PrizeItemDatabase.RandomReward, 1) })
                .Set("tokens", new List<AbstractToken>
                {
                    Token<IntToken>("[levels]", quest, false).Set("propertyName", "TargetValue"),
                    Token<IntToken>("[coins]", quest, true).Set("value", 300)
                })
                .Set("timeLimit", 60f);

            // The quest is the only entry of the random list, and the specific list stays empty.
            IAPAssets.Add<QuestDatabase, AbstractQuestSettings>(quest)
                .Set("randomQuestList", List(quest))
                .Set("specificQuestList", List());
        }

        private static SubGoal Goal(AbstractQuestSettings quest, int target, AbstractPrizeItem prize, int amount)
        {
            return new SubGoal(quest).Set("targetValue", target).Set("prize", prize).Set("prizeAmount", amount);
        }

        /// <summary>A token of the description: a constant, or the named property of the quest.</summary>
        private static T Token<T>(string token, AbstractQuestSettings quest, bool constant) where T : AbstractToken
        {
            return ScriptableObject.CreateInstance<T>().Set("token", token).Set("targetSettings", quest).Set("constant", constant);
        }

        /// <summary>
        /// Every list gets an empty set of filter types, and called with no items it gives an empty
        /// list.
        /// </summary>
        private static FilteredList List(params IdAsset[] items)
        {
            return ScriptableObject.CreateInstance<FilteredList>()
                .Set("filterTypes", new List<TypeReferences.ClassTypeReference>())
                .Set("items", new List<IdAsset>(items));
        }
    }
}

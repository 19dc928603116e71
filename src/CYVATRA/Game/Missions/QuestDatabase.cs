/*
 * Picks a new quest at random from two lists filled in the editor. With the configured probability
 * the specific list is tried first. The random list is the fallback when that roll fails or finds
 * nothing. Only entries that are quest settings and pass the caller's predicate are eligible.
 */
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Database;
using CYVATRA.Shop;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CYVATRA.Game.Missions
{
    public sealed class QuestDatabase : AbstractGenericObjectDatabase<AbstractQuestSettings>
    {
        #region Fields===
        /// <summary>
        /// Chance, from 0 to 1, of trying the specific list first. The default of 0.5 gives roughly
        /// even odds.
        /// </summary>
        [SerializeField, Range(0, 1)] private float specialQuestPropability = 0.5f;
        [SerializeField] private FilteredList randomQuestList;
        [SerializeField] private FilteredList specificQuestList;
        #endregion

        #region Properties
        public FilteredList RandomQuestList
        {
            get
            {
                return randomQuestList;
            }
        }

        public FilteredList SpecificQuestList
        {
            get
            {
                return specificQuestList;
            }
        }

        public float SpecialQuestPropability
        {
            get
            {
                return specialQuestPropability;
            }
        }
        #endregion

        #region API
        /// <summary>
        /// Returns null when no runtime database is registered or neither list has an eligible
        /// entry. At probability 1 the specific list is always tried, since Random.value never
        /// exceeds 1.
        /// </summary>
        public static AbstractQuestSettings GetNewQuest(Predicate<AbstractQuestSettings> predicate = null)
        {
            AbstractQuestSettings result = null;
            AbstractGenericObjectDatabase<AbstractQuestSettings> database;
            if (elbeRo.Database.RuntimeDatabaseManager.TryGetDatabase(out database))
            {
                var qdb = database as QuestDatabase;
                if (UnityEngine.Random.value <= qdb.SpecialQuestPropability)
                {
                    result = GetQuestFromList(qdb.SpecificQuestList.Items, predicate);
                }
                if (result == null)
                {
                    result = GetQuestFromList(qdb.RandomQuestList.Items, predicate);
                }
            }
            return result;
        }

        /// <summary>
        /// Filters by runtime type and predicate, then picks one uniformly. Random.Range with int
        /// bounds excludes the upper bound, so three eligible items give index 0, 1 or 2.
        /// </summary>
        private static AbstractQuestSettings GetQuestFromList(List<elbeRo.Database.IdAsset> list, Predicate<AbstractQuestSettings> predicate)
        {
            var eligableItems = list.FindAll(q => q.GetType().IsSubclassOf(typeof(AbstractQuestSettings))
            && (predicate == null || predicate.Invoke((AbstractQuestSettings)q))).ConvertAll<AbstractQuestSettings>(a => a as AbstractQuestSettings);
            if (eligableItems.Count > 0)
            {
                return eligableItems[UnityEngine.Random.Range(0, eligableItems.Count)];
            }
            return null;
        }
        #endregion
    }
}

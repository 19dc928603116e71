/*
 * Goal set up in the editor inside a quest's settings, with a target value, a prize and its
 * amount. When a quest starts, CreateRecord builds a SubGoalRecord that reads these values once,
 * so the running quest keeps its own copies.
 */
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Database;
using CYVATRA.Game.Missions.Records;
using CYVATRA.Shop.Packages.Unlockables;
using System;
using UnityEngine;

namespace CYVATRA.Game.Missions
{
    [Serializable]
    public class SubGoal
    {
        #region Fields
        [SerializeField] private int targetValue;
        [SerializeField] private AbstractPrizeItem prize;
        [SerializeField] private int prizeAmount;
        /// <summary>
        /// Back-reference to the owning settings, hidden in the Inspector and assigned in the
        /// constructor.
        /// </summary>
        [SerializeField, HideInInspector] private AbstractQuestSettings questSettings;
        #endregion

        public SubGoal(AbstractQuestSettings quest)
        {
            this.questSettings = quest;
        }

        #region Properties
        public int TargetValue
        {
            get
            {
                return targetValue;
            }
        }

        public AbstractPrizeItem Prize
        {
            get
            {
                return prize;
            }
        }

        public int PrizeAmount
        {
            get
            {
                return prizeAmount;
            }
        }
        #endregion

        #region API
        public SubGoalRecord CreateRecord()
        {
            return new SubGoalRecord(this);
        }
        #endregion
    }
}

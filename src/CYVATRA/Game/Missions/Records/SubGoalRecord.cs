/*
 * Tracks one goal of a running quest. The target, prize and amount are taken from a SubGoal when
 * the record is built, and the collected flag is kept here. Collecting grants the prize and writes
 * the whole quest back through QuestManager.Save.
 */
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Database;
using elbeRo.Serialization;
using CYVATRA.Shop.Packages.Unlockables;
using System.Runtime.Serialization;
using UnityEngine;

namespace CYVATRA.Game.Missions.Records
{

    [System.Serializable]
    [DataContract]
    public class SubGoalRecord : SerializedUnique
    {
        #region Fields
        [SerializeField]
        [DataMember]
        private int targetValue;
        [SerializeField]
        [DataMember]
        private AssetRef<AbstractPrizeItem> prize;
        [SerializeField]
        [DataMember]
        private int prizeAmount;
        [SerializeField]
        [DataMember]
        private bool prizeCollected;
        #endregion

        public SubGoalRecord(SubGoal subGoal)
        {
            targetValue = subGoal.TargetValue;
            prizeAmount = subGoal.PrizeAmount;
            prize = subGoal.Prize;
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

        public bool PrizeCollected
        {
            get
            {
                return prizeCollected;
            }
            // Every change saves the active quest, so a QuestManager controller must exist when a
            // prize is collected.
            private set
            {
                prizeCollected = value;
                QuestManager.Save();
            }
        }
        #endregion
        #region API
        /// <summary>
        /// A goal counts as finished at equality; for example, target 50 and progress 50 is
        /// finished.
        /// </summary>
        public bool GetIsFinished(int progress)
        {
            return progress >= TargetValue;
        }

        /// <summary>
        /// The flag is set and saved before the prize is unlocked. A RandomPrizeItem draws the
        /// actual item and amount, so the returned item can differ from Prize.
        /// </summary>
        public AbstractPrizeItem CollectPrize()
        {
            PrizeCollected = true;
            var result = Prize;
            int amount = PrizeAmount;
            if (Prize is RandomPrizeItem)
            {
                result = (Prize as RandomPrizeItem).GetRandomReward(out amount);
            }
            result.UnlockPrizeItem(amount);
            return result;
        }

        /// <summary>
        /// Does not reset the collected flag and does not save.
        /// </summary>
        public void OverwriteReward(AbstractPrizeItem newReward, int amount = 1)
        {
            prize = newReward;
            prizeAmount = amount;
        }
        #endregion
    }
}

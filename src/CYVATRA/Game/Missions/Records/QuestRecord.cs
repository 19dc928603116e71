/*
 * Holds the saved state of one quest: its settings reference, goal records, progress counter,
 * absolute deadline and current state. It is serialized both by Unity and as a data contract. The
 * controller link is not serialized, so a loaded record starts without one and QuestManager builds
 * it. Success depends on the main goal alone, measured against the single counter. Description
 * text is localized and its tokens are filled from this record.
 */
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Database;
using elbeRo.EventSystems;
using elbeRo.Extensions;
using elbeRo.Localization;
using elbeRo.Serialization;
using elbeRo.Singleton;
using CYVATRA.Game.Missions.Events;
using CYVATRA.Game.Missions.Tokens;
using CYVATRA.Shop.Packages.Unlockables;
using CYVATRA.UI.Effects;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using UnityEngine;

namespace CYVATRA.Game.Missions.Records
{
    [Serializable]
    [DataContract]
    public sealed class QuestRecord : SerializedUnique
    {
        #region Fields
        [SerializeField]
        [DataMember]
        private AssetRef<AbstractQuestSettings> quest;
        [SerializeField]
        [DataMember]
        private List<SubGoalRecord> questGoals = new List<SubGoalRecord>();
        [SerializeField]
        [DataMember]
        private SubGoalRecord mainGoal;
        [SerializeField]
        [DataMember]
        private int progress;
        [SerializeField]
        [DataMember]
        private DateTime timeLimit;
        [SerializeField]
        [DataMember]
        private QuestState questState;
        [NonSerialized]
        [IgnoreDataMember]
        private Missions.QuestController controller;
        #endregion

        #region Construction
        /// <summary>
        /// Goal records that test false are skipped. The deadline is fixed here as a wall-clock
        /// time, so a five-minute TimeLimit ends five minutes after construction.
        /// </summary>
        public QuestRecord(AbstractQuestSettings questSettings)
        {
            quest = questSettings;
            var goals = questSettings.Goals;
            for (int i = 0; i < goals.Count; i++)
            {
                SubGoal item = questSettings.Goals[i];
                SubGoalRecord record = item.CreateRecord();
                if (record)
                {
                    QuestGoals.Add(record);
                }
            }
            MainGoal = questSettings.MainGoal.CreateRecord();
            timeLimit = DateTime.Now + questSettings.TimeLimit;
            QuestState = QuestState.InProgress;
        }
        #endregion
        #region Properties
        [IgnoreDataMember]
        public AbstractQuestSettings Settings
        {
            get
            {
                return quest;
            }
        }

        [IgnoreDataMember]
        public int Progress
        {
            get
            {
                return progress;
            }
        }

        /// <summary>
        /// Fraction of the main goal reached; for example, 30 of 120 gives 0.25. Float division by
        /// a zero target gives NaN or infinity, not an exception.
        /// </summary>
        [IgnoreDataMember]
        public float ProgressPercentage
        {
            get
            {
                return (float)Progress / (float)TargetValue;
            }
        }

        [IgnoreDataMember]
        public Missions.QuestController Controller
        {
            get
            {
                return controller;
            }
            set
            {
                controller = value;
            }
        }

        [IgnoreDataMember]
        public int TargetValue
        {
            get
            {
                return MainGoal.TargetValue;
            }
        }

        [IgnoreDataMember]
        public DateTime TimeLimit
        {
            get
            {
                return timeLimit;
            }
        }

        [IgnoreDataMember]
        public List<SubGoalRecord> QuestGoals
        {
            get
            {
                return questGoals;
            }
            private set
            {
                questGoals = value;
            }
        }

        [IgnoreDataMember]
        public SubGoalRecord MainGoal
        {
            get
            {
                return mainGoal;
            }
            private set
            {
                mainGoal = value;
            }
        }

        [IgnoreDataMember]
        public QuestState QuestState
        {
            get
            {
                return questState;
            }
            set
            {
                questState = value;
            }
        }
        #endregion
        #region API
        /// <summary>
        /// Sub-goal records take no part here; only the main goal's target is compared.
        /// </summary>
        public bool GetIsSucceeded()
        {
            return MainGoal.GetIsFinished(Progress);
        }

        /// <summary>
        /// Adds the amount and clamps the result to 0..TargetValue. For example, 95 plus 10 with
        /// target 100 stores 100, and a negative report cannot go below 0. It returns true in every
        /// case.
        /// </summary>
        public bool ReportProgress(int progress)
        {
            this.progress = Mathf.Clamp(this.progress + progress, 0, TargetValue);
            return true;
        }

        /// <summary>
        /// These developer helpers exist only in builds that define DEVELOPER_CONSOLE; elsewhere,
        /// calls to them are removed.
        /// </summary>
        [Conditional("DEVELOPER_CONSOLE")]
        public void Restart()
        {
            progress = 0;
        }

        /// <summary>
        /// Moving the deadline to now makes the controller's next timer tick also settle the quest
        /// and send QuestFinished.
        /// </summary>
        [Conditional("DEVELOPER_CONSOLE")]
        public void FailMission()
        {
            timeLimit = System.DateTime.Now;
            questState = QuestState.Failed;
        }

        /// <summary>
        /// Fills the counter and sends QuestFinished, but leaves QuestState unchanged and does not
        /// save.
        /// </summary>
        [Conditional("DEVELOPER_CONSOLE")]
        public void Succeed()
        {
            progress = TargetValue;
            if (GetIsSucceeded())
            {
                EventSystem.Instance.SendEvent<QuestFinished>(@event => @event.Quest = this);
            }
        }

        public string GetLocalizedDescription()
        {
            return LocalizeString(Settings.Description);
        }

        /// <summary>
        /// Looks up the text, then replaces each non-null token's placeholder with its value for
        /// this record, in list order. The count is read once, before the loop.
        /// </summary>
        private string LocalizeString(string locaID)
        {
            string result = Localizer.Get(locaID);
            for (int i = Settings.Tokens.Count, j = 0; j < i; j++)
            {
                var token = Settings.Tokens[j];
                if (token != null)
                {
                    result = result.Substitute(token.Token, token.GetValue(this));
                }
            }
            return result;
        }
        #endregion
    }
}

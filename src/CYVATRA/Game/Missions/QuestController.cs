/*
 * Tracks one quest's time and state. The controller links itself to a QuestRecord, derives the
 * starting state, and on each TimeTracker interval marks the quest Successful or Failed once the
 * time limit passes. Progress arrives through the settings' handler and goes through QuestManager
 * into ReportProgress, which sends QuestFinished when the goal is met. Dispose must run before a
 * controller is dropped, so that the handler, the back-link and the timer subscription are
 * released.
 */
using elbeRo;
using elbeRo.EventSystems;
using elbeRo.General;
using elbeRo.Localization;
using elbeRo.Serialization;
using elbeRo.Singleton;
using CYVATRA.Game.Missions.Events;
using CYVATRA.Game.Missions.Records;
using System;

namespace CYVATRA.Game.Missions
{
    public class QuestController : IDisposable
    {
        /// <summary>
        /// The back-link lets QuestManager.CreateController refuse a second controller for this
        /// record. Success is checked first, so a record whose goal was met but whose time has run
        /// out still starts as Successful.
        /// </summary>
        public QuestController(QuestRecord questRecord)
        {
            Record = questRecord;
            Record.Controller = this;
            Timer = new TimeTracker(DateTime.Now, 1);
            Timer.OnTimerInterval += HandleTimerUpdate;
            if (Record.GetIsSucceeded())
            {
                Record.QuestState = QuestState.Successful;
            }
            else if (GetRemainingTime().TotalSeconds <= 0)
            {
                Record.QuestState = QuestState.Failed;
            }
            else
            {
                Record.QuestState = QuestState.InProgress;
            }
            // Each call of this handler reports one unit of progress through QuestManager, which
            // also saves the record.
            Record.Settings.AddQuestProgressHandler(() =>
            {
                UnityEngine.Debug.Log("Quest Progress reported!");
                QuestManager.ReportQuestProgress(QuestProgress.Create(1));
            });
        }

        public QuestRecord Record { get; private set; }

        public TimeTracker Timer { get; private set; }

        /// <summary>
        /// Replaces the main goal's prize with a random one, with amount 1, only when the current
        /// prize is already unlocked. The change is not saved here.
        /// </summary>
        public void ReplaceOwnedRewards()
        {
            if (Record.MainGoal.Prize.IsUnlocked)
            {
                var newReward = Shop.Packages.Unlockables.PrizeItemDatabase.RandomReward;
                Record.MainGoal.OverwriteReward(newReward);
            }
        }

        #region Object methods
        /// <summary>
        /// These operators let callers write if (controller), as QuestManager does. No equality
        /// operator is overloaded, so they compare by reference.
        /// </summary>
        public static implicit operator bool(QuestController obj)
        {
            return !(obj == null);
        }

        public static bool operator true(QuestController obj)
        {
            return !(obj == null);
        }

        public static bool operator false(QuestController obj)
        {
            return (obj == null);
        }
        #endregion

        #region Dispose interface
        /// <summary>
        /// The record is tested through its base type's bool conversion before its handler and
        /// back-link are cleared. The timer subscription is removed in either case.
        /// </summary>
        public void Dispose()
        {
            if ((SerializedUnique)Record)
            {
                Record.Settings.RemoveQuestProgressHandler();
                Record.Controller = null;
            }
            Timer.OnTimerInterval -= HandleTimerUpdate;
        }
        #endregion

        #region Time methods
        /// <summary>
        /// Once time has run out, this sets the final state, sends QuestFinished and unsubscribes,
        /// so this path fires the event once. A controller built for an already expired quest still
        /// sends it on its first tick.
        /// </summary>
        private void HandleTimerUpdate()
        {
            if (GetRemainingTime().TotalSeconds <= 0)
            {
                Record.QuestState = Record.GetIsSucceeded() ? QuestState.Successful : QuestState.Failed;
                EventSystem.Instance.SendEvent<Events.QuestFinished>((QuestFinished @event) => @event.Quest = Record);
                Timer.OnTimerInterval -= HandleTimerUpdate;
            }
        }

        public TimeSpan GetRemainingTime()
        {
            DateTime now = DateTime.Now;
            DateTime end = Record.TimeLimit;
            return end - now;
        }

        /// <summary>
        /// Shows HH:MM:SS when an hour or more remains, otherwise MM:SS. For example, 1h 5m 3s
        /// gives "01:05:03", 4m 7s gives "04:07", and no time left gives "00:00".
        /// </summary>
        public string GetRemainingTimeString()
        {
            TimeSpan timePassed = GetRemainingTime();
            if (timePassed.TotalSeconds <= 0)
            {
                return string.Format("{0:D2}:{1:D2}", 0, 0);
            }
            if (timePassed.TotalHours >= 1)
            {
                return string.Format("{0:D2}:{1:D2}:{2:D2}", timePassed.Hours, timePassed.Minutes, timePassed.Seconds);
            }
            else
            {
                return string.Format("{0:D2}:{1:D2}", timePassed.Minutes, timePassed.Seconds);
            }
        }
        #endregion

        #region Controller functions
        /// <summary>
        /// Returns Reported when the counter moved and GoalFinished when the goal is met while time
        /// remains. A report that arrives after success also yields GoalFinished and another
        /// QuestFinished. After expiry, an unmet quest is marked Failed and None is returned.
        /// </summary>
        public ReportProgressResult ReportProgress(QuestProgress progress)
        {
            ReportProgressResult result = ReportProgressResult.None;

            if (GetRemainingTime().TotalSeconds > 0)
            {
                if (!Record.GetIsSucceeded() && Record.ReportProgress(progress.Progress))
                {
                    result |= ReportProgressResult.Reported;
                }
                if (Record.GetIsSucceeded())
                {
                    Record.QuestState = QuestState.Successful;
                    EventSystem.Instance.SendEvent<Events.QuestFinished>((QuestFinished @event) => @event.Quest = Record);
                    result |= ReportProgressResult.GoalFinished;
                }
            }
            else if (!Record.GetIsSucceeded())
            {
                Record.QuestState = QuestState.Failed;
                EventSystem.Instance.SendEvent<Events.QuestFinished>((QuestFinished @event) => @event.Quest = Record);
            }
            return result;
        }
        #endregion
    }
}

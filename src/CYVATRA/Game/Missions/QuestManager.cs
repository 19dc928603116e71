/*
 * Keeps the single active quest. Its record is stored in PlayerPrefs under one key and wrapped by
 * one QuestController, which is built lazily from the saved record or when a new quest starts.
 * Progress reports and prize collection write the record back through Save. Shutdown and
 * FinishCurrentQuest dispose the controller so its timer and handler stop. QuestProgress carries a
 * pooled amount plus optional named parameters into the controller.
 */
using elbeRo.Platform;
using elbeRo.Pooling;
using CYVATRA.Game.Missions.Records;

namespace CYVATRA.Game.Missions
{
    public static class QuestManager
    {
        private static QuestController questController;

        /// <summary>
        /// The first read after startup or Shutdown loads the saved record and builds its
        /// controller. Later reads return the controller's record without touching PlayerPrefs.
        /// </summary>
        public static QuestRecord CurrentQuest
        {
            get
            {
                if (questController == null && SavedQuest != null)
                {
                    UnityEngine.Debug.Log("Loaded current Quest");
                    questController = CreateController(SavedQuest);
                }
                return questController ? questController.Record : null;
            }
        }

        public static QuestState CurrentQuestState
        {
            get
            {
                QuestState result = QuestState.NoQuest;
                if (CurrentQuest != null)
                {
                    result = CurrentQuest.QuestState;
                }
                return result;
            }
        }

        /// <summary>
        /// Each read loads a fresh record from PlayerPrefs. Each write is flushed at once, and null
        /// is stored as an empty string.
        /// </summary>
        private static QuestRecord SavedQuest
        {
            get
            {
                return PlayerPrefsManager.GetObject<QuestRecord>("SavedQuest");
            }
            set
            {
                if (value == null)
                {
                    PlayerPrefsManager.SetString("SavedQuest", string.Empty);
                }
                else
                {
                    PlayerPrefsManager.SetObject("SavedQuest", value);
                }
                PlayerPrefsManager.Save();
            }
        }

        public static void Shutdown()
        {
            if (questController)
            {
                questController.Dispose();
            }
            questController = null;
        }

        /// <summary>
        /// Only quests whose main reward is still locked and available qualify. Returns false when
        /// none is found.
        /// </summary>
        public static bool StartNewQuest()
        {
            Missions.AbstractQuestSettings newQuest = QuestDatabase.GetNewQuest(q => !q.MainReward.IsUnlocked && q.MainReward.IsAvailable);
            if (newQuest)
            {
                var record = new QuestRecord(newQuest);
                return AddQuest(record);
            }
            return false;
        }

        /// <summary>
        /// Returns false when there is no current quest. Otherwise it disposes the controller and
        /// clears the saved record.
        /// </summary>
        public static bool FinishCurrentQuest()
        {
            if (CurrentQuest != null)
            {
                DisposeController();
                SavedQuest = null;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Saves the record before building the controller. The bool comes from QuestController's
        /// conversion and is false when CreateController returned null.
        /// </summary>
        private static bool AddQuest(QuestRecord questRecord)
        {
            SavedQuest = questRecord;
            UnityEngine.Debug.Log("Started new Quest");
            return CreateController(questRecord);
        }

        private static void DisposeController()
        {
            if (questController)
            {
                questController.Dispose();
                questController = null;
            }
        }

        /// <summary>
        /// The progress object goes back to the pool here, so callers must not use it after this
        /// call.
        /// </summary>
        public static ReportProgressResult ReportQuestProgress(QuestProgress progress)
        {
            ReportProgressResult result = ReportProgressResult.None;
            result |= questController.ReportProgress(progress);
            //If we failed or succeeded, we must save our progress. 
            //Counters might be reported from two objects, and we don't want
            //to lose our progress should one object not be able to report the progress.
            ObjectPoolManager.ReturnObject(progress);
            Save();
            return result;
        }

        public static void Save()
        {
            SavedQuest = questController.Record;
        }

        /// <summary>
        /// Returns null and keeps the current controller when the record already has one. Otherwise
        /// the old controller is disposed first, so only one timer and one progress handler stay
        /// subscribed.
        /// </summary>
        private static QuestController CreateController(QuestRecord record)
        {
            QuestController result = null;
            if (record.Controller == null)
            {
                DisposeController();
                result = new QuestController(record);
                questController = result;
            }
            return result;
        }
    }

    /// <summary>
    /// Pooled carrier for a progress amount and named parameters. Obtain it with Create, which
    /// clears values left from earlier use.
    /// </summary>
    public class QuestProgress : IPoolObject
    {
        private int progress;
        private System.Collections.Generic.Dictionary<string, object> parameters = new System.Collections.Generic.Dictionary<string, object>();

        public int Progress
        {
            get
            {
                return progress;
            }
        }

        /// <summary>
        /// Returns false with default(T) when the key is absent. A stored value of another type
        /// makes the cast throw.
        /// </summary>
        public bool TryGetValue<T>(string key, out T value)
        {
            value = default(T);
            object parameter;
            if (parameters.TryGetValue(key, out parameter))
            {
                value = (T)parameter;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns itself for chaining. A repeated key makes Dictionary.Add throw.
        /// </summary>
        public QuestProgress AddParameter(string key, object value)
        {
            parameters.Add(key, value);
            return this;
        }
        #region IPoolObject interface
        public void OnReturnedToPool()
        {
            parameters.Clear();
            progress = 0;
        }
        #endregion

        public static QuestProgress Create(int progress)
        {
            QuestProgress result = ObjectPoolManager.CreateObject<QuestProgress>();
            result.parameters.Clear();
            result.progress = progress;
            return result;
        }
    }
}

/*
 * Owns the achievements and leaderboards set in the inspector and fronts one social backend, which
 * Initialize builds: the editor backend inside the editor, the Play Games backend otherwise. Each
 * achievement keeps its own local progress and pending flag. Reports tell the backend what
 * changed. Backend events come back through the Handle methods, which copy backend progress into
 * the local entries and raise AchievementEvents. A failed report leaves IsReportPending set, and
 * CheckPendingAchievements replays it after the next start-up initialization. Until Initialize has
 * run, reports, scores and overlays reach no backend.
 */
#region Namespace

using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;
using elbeRo.General;
using elbeRo.Singleton;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

#endregion Namespace

namespace elbeRo.Platform.Social.Achievements
{
    /// <summary>
    /// T is the concrete manager, so Instance returns that subclass. Subclasses hook in through
    /// CheckAllAchievements, OnAchievementReported, GetAchievementsIdForReport and the virtual
    /// Achievements property.
    /// </summary>
    public abstract class AbstractAchievementsManager<T> : MonoBehaviourSingleton<T>, IAchievementsManager where T : MonoBehaviour, ISingleton, IAchievementsManager
    {
        #region Events

        /// <summary>
        /// These events are static in a generic class, so each concrete T has its own subscriber
        /// list. HandleAuthenticated relays the backend's sign-in event here.
        /// </summary>
        public static event Action OnAuthenticated;

        public static event Action OnAuthenticationFailed;

        #endregion Events

        #region Inspector variables

        [SerializeField]
        private SerializedAchievement[] achievements;

        [SerializeField]
        private GameCenterSettings gameCenterSettings;

        [SerializeField]
        private GameCircleSettings gameCircleSettings;

        /// <summary>
        /// Passed to the backend on devices. In the editor, the default SocialSettings instance is
        /// used instead.
        /// </summary>
        [SerializeField]
        private GameServicesSettings gameServicesSettings;

        /// <summary>
        /// Maps public leaderboard ids to per-platform ids for ReportScore.
        /// </summary>
        [SerializeField]
        private List<Leaderboard> leaderBoards;

        /// <summary>
        /// When true, OnStart initializes the backend, then replays pending reports and re-checks
        /// all achievements.
        /// </summary>
        [SerializeField]
        private bool loginOnAwake = true;

        #endregion Inspector variables

        #region Variables

        /// <summary>
        /// Passed to every backend Initialize call, including the re-initialization in the overlay
        /// methods. It stays a default instance with the popup flag off unless Initialize swaps in
        /// gameServicesSettings.
        /// </summary>
        private SocialSettings currentSettings = new SocialSettings();

        /// <summary>
        /// Null until Initialize builds a backend, and null again after OnInitialized disposes it.
        /// Every backend call below checks it first.
        /// </summary>
        private ISocialManager socialManagerInstance;

        #endregion Variables

        #region Properties

        public bool HasBeenInitialized
        {
            get { return socialManagerInstance != null; }
        }

        public ISocialManager SocialManager
        {
            get
            {
                return socialManagerInstance;
            }
        }

        public bool IsAuthenticated
        {
            get
            {
                return socialManagerInstance != null && socialManagerInstance.IsUserAuthenticated;
            }
        }

        /// <summary>
        /// Returns the serialized array as is, so callers share the same entries. Array order
        /// decides which entry GetAchievement finds first.
        /// </summary>
        public virtual IAchievement[] Achievements
        {
            get { return achievements; }
        }

        public List<string> Leaderboards
        {
            get
            {
                // Builds a fresh list of public ids, in inspector order, on each read. Changing
                // that list does not touch the configuration.
                var ids = new List<string>();
                for (int i = 0; i < leaderBoards.Count; i++)
                {
                    ids.Add(leaderBoards[i].Id);
                }
                return ids;
            }
        }

        public bool LoginOnAwake
        {
            get { return loginOnAwake; }
        }

        #endregion Properties

        #region Protected methods

        /// <summary>
        /// Disposes any earlier backend so that HasBeenInitialized reads false and the next
        /// Initialize builds and subscribes a new one.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            if (socialManagerInstance != null)
            {
                socialManagerInstance.Dispose();
                socialManagerInstance = null;
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

            if (loginOnAwake)
            {
                // The success flag is ignored, so pending reports and CheckAllAchievements run
                // even after a failed sign-in. Passing false keeps notifications off.
                Initialize(success =>
                {
                    CheckPendingAchievements();
                    CheckAllAchievements(false);
                });
            }
        }

        /// <summary>
        /// Runs only after a backend confirms a report. It receives the public id and the progress
        /// just saved.
        /// </summary>
        protected virtual void OnAchievementReported(string id, float percentCompleted, bool displayed) { }

        #endregion Protected methods

        #region Public methods

        public void Initialize(Action<bool> onSuccess = null)
        {
            // The first call picks and builds the backend. Later calls only ask it to sign in, and
            // through Authenticate they pass false to onSuccess at once if the user is already
            // signed in.
            if (!HasBeenInitialized)
            {
                Debug.Log("AchievementsManager.Initialize");

                if (Application.isEditor)
                {
                    Debug.Log("AchievementsManager: selecting editor");
                    socialManagerInstance = new EditorSocialPlatformManager();
                }
                else
                {
                    Debug.Log("AchievementsManager: selecting gameservices");
                    currentSettings = gameServicesSettings;
                    socialManagerInstance = new GPGSSocialPlatformManager();
                }

                if (socialManagerInstance != null)
                {
                    // Subscribed before the backend's Initialize, so authentication and load
                    // events raised during that call still reach this manager.
                    socialManagerInstance.OnAuthenticated += HandleAuthenticated;
                    socialManagerInstance.OnAuthenticationFailed += HandleAuthentcationFailed;
                    socialManagerInstance.OnAchievementsLoaded += HandleAchievementsLoaded;
                    socialManagerInstance.OnAchievementReported += HandleAchievementReported;

                    Debug.Log("AchievementsManager: SocialManager.Initialize");
                    socialManagerInstance.Initialize(this, currentSettings, onSuccess);
                }
            }
            else if (socialManagerInstance != null)
            {
                Authenticate(onSuccess);
            }
        }

        private void HandleAchievementReported(string achievementReportId)
        {
            if (socialManagerInstance != null)
            {
                // Matches on the report id, the id the backend knows. The backend's double
                // percentCompleted is cast to float and overwrites local progress. Unknown ids are
                // ignored.
                var achievement = GetAchievement(a => a.AchievementsReportId == achievementReportId);
                if (achievement != null)
                {
                    var socialAchievement = socialManagerInstance.GetAchievement(achievementReportId);
                    if (socialAchievement != null)
                    {
                        var newProgress = socialAchievement.percentCompleted;

                        achievement.Progress = (float)newProgress;
                    }
                }
            }
        }

        private void HandleAchievementsLoaded()
        {
            if (socialManagerInstance != null)
            {
                if (socialManagerInstance.Achievements != null)
                {
                    foreach (var socialAchievement in socialManagerInstance.Achievements)
                    {
                        // Each backend entry is matched by report id, and entries with no local
                        // match are skipped. Each match raises an AchievementEvent without a
                        // notification, marked Completed only when progress is exactly 100.
                        var achievement = GetAchievement(a => a.AchievementsReportId == socialAchievement.id);
                        if (achievement != null)
                        {
                            achievement.Progress = (float)socialAchievement.percentCompleted;

                            EventSystem.Instance.SendEvent((AchievementEvent e) =>
                            {
                                e.AchievementId = achievement.AchievementsId;
                                e.Completed = (achievement.Progress == 100);
                                e.ShouldDisplayNotification = false;
                            });
                        }
                    }
                }
            }
        }

        public void Authenticate(Action<bool> onSuccess = null)
        {
            Debug.LogWarning("AchievementsManager: Authenticate");
            // Asks the backend to sign in only when a backend exists and the user is signed out.
            // In every other case onSuccess gets false right away, even when the user is already
            // signed in.
            if (HasBeenInitialized && !socialManagerInstance.IsUserAuthenticated)
            {
                socialManagerInstance.Authenticate(onSuccess);
            }
            else if (onSuccess != null)
            {
                onSuccess(false);
            }
        }

        private void HandleAuthenticated()
        {
            if (OnAuthenticated != null)
            {
                OnAuthenticated();
            }
        }

        private void HandleAuthentcationFailed()
        {
            if (OnAuthenticationFailed != null)
            {
                OnAuthenticationFailed();
            }
        }

        /// <summary>
        /// Goes through the singleton Instance. It replays each report left pending by an earlier
        /// failure and skips null slots and achievements already at 100 or more. Each replay sends
        /// the stored progress with notifications off.
        /// </summary>
        public void CheckPendingAchievements()
        {
            var achievementAmount = Instance.Achievements.Length;
            for (int i = 0; i < achievementAmount; i++)
            {
                var achievement = Instance.Achievements[i];
                if (achievement != null && achievement.IsReportPending)
                {
                    if (!Instance.HasUnlockedAchievement(achievement.AchievementsId))
                    {
                        ReportAchievement(achievement.AchievementsId, achievement.Progress, false);
                    }
                }
            }
        }

        public virtual string GetAchievementsIdForReport(IAchievement achievement)
        {
            return achievement.AchievementsReportId;
        }

        /// <summary>
        /// Empty hook for subclasses. OnStart calls it with notify false after initialization.
        /// </summary>
        public virtual void CheckAllAchievements(bool notify = true)
        {
        }

        /// <summary>
        /// Does nothing for an unknown id, or for unchanged progress with no report pending. Without a backend the new progress
        /// is still saved, but nothing is reported and no event is sent.
        /// </summary>
        public void ReportAchievement(string id, float percentCompleted, bool displayNotification = true)
        {
            var achievement = GetAchievement(a => a.AchievementsId == id);
            Debug.Log("ReportAchievement - Reporting achievement progress: " + id);
            if (achievement != null)
            {
                if (achievement.Progress != percentCompleted || achievement.IsReportPending)
                {
                    // Resolved through the virtual mapping before Progress is overwritten.
                    var achievementToUnlock = GetAchievementsIdForReport(achievement);

                    // The editor, and any report of 100 or more, sends the absolute value.
                    // Otherwise the backend gets the increment over stored progress. Example: with
                    // 40 stored, reporting 70 on a device sends 30 and reporting 100 sends 100; in
                    // the editor, reporting 70 sends 70.
                    float change = percentCompleted;
                    if (!Application.isEditor && percentCompleted < 100)
                    {
                        change = percentCompleted - achievement.Progress;
                    }

                    // Must come after the increment is computed from the old value. The new
                    // progress is saved even when no backend exists.
                    achievement.Progress = percentCompleted;
                    if (socialManagerInstance != null)
                    {
                        Debug.Log("ReportAchievement - Reporting achievement to social manager: " + id);
                        socialManagerInstance.ReportAchievementProgress(achievementToUnlock, change, displayNotification, (success, achievementId, progress, notify) =>
                        {
                            // if it fails, try again later
                            achievement.IsReportPending = !success;
                            // OnAchievementReported runs only on success, but the AchievementEvent
                            // below is sent either way. It carries the notify flag the backend
                            // passes back and marks Completed only at exactly 100.
                            if (success)
                            {
                                OnAchievementReported(id, achievement.Progress, notify);
                            }

                            EventSystem.Instance.SendEvent((AchievementEvent e) =>
                            {
                                e.AchievementId = id;
                                e.Completed = (achievement.Progress == 100);
                                e.ShouldDisplayNotification = notify;
                            });

                        });
                    }
                }
            }
        }

        /// <summary>
        /// Scans in array order, skips null slots, and returns the first match or null.
        /// </summary>
        public IAchievement GetAchievement(Predicate<IAchievement> predicate)
        {
            for (int i = 0; i < Achievements.Length; i++)
            {
                var achievement = Achievements[i];
                if (achievement != null && predicate(achievement))
                {
                    return achievement;
                }
            }

            return null;
        }

        public bool HasUnlockedAchievement(string id)
        {
            var achievement = GetAchievement(a => a.AchievementsId == id);
            // An unknown id counts as not unlocked.
            return achievement != null && achievement.Progress >= 100;
        }

        public virtual void ResetAchievements()
        {
            // The backend reset, when a backend exists, runs before every local entry is cleared.
            if (socialManagerInstance != null)
            {
                socialManagerInstance.ResetAchievements();
            }

            var achievementsLength = Achievements.Length;
            for (int i = 0; i < achievementsLength; i++)
            {
                Achievements[i].Reset();
            }
        }

        public void ReportScore(long score, string leaderboardID, Action<bool> onSuccess = null)
        {
            Debug.Log("ReportScore: " + score + ": " + leaderboardID);
            if (socialManagerInstance != null)
            {
                // A known public id becomes its GameServicesId, which itself falls back to the
                // public id when empty. An unknown id passes through unchanged. With no backend,
                // nothing happens and onSuccess is not called.
                string leaderboardId = leaderboardID;
                var leaderboard = GetLeaderBoard(leaderboardID);
                if (leaderboard != null)
                {
                    leaderboardId = leaderboard.GameServicesId;
                }

                socialManagerInstance.ReportScore(score, leaderboardId, onSuccess);
            }
        }

        private Leaderboard GetLeaderBoard(string leaderboardId)
        {
            return leaderBoards.Find(lb => lb.Id == leaderboardId);
        }

        public void ShowDefaultAchievementsOverlay(bool authenticate = false)
        {
            if (socialManagerInstance != null)
            {
                // When authenticate is set and the user is signed out, the backend is initialized
                // again with currentSettings, and the UI opens only if that succeeds. Otherwise
                // the UI opens at once, signed in or not.
                if (!socialManagerInstance.IsUserAuthenticated)
                {
                    if (authenticate)
                    {
                        socialManagerInstance.Initialize(this, currentSettings, success =>
                        {
                            if (success)
                            {
                                socialManagerInstance.ShowDefaultAchievementUI();
                            }
                        });
                    }
                    else
                    {
                        socialManagerInstance.ShowDefaultAchievementUI();
                    }
                }
                else
                {
                    socialManagerInstance.ShowDefaultAchievementUI();
                }
            }
        }

        /// <summary>
        /// Same flow as the achievements overlay, for leaderboards.
        /// </summary>
        public void ShowDefaultLeaderboardsOverlay(bool authenticate = false)
        {
            if (socialManagerInstance != null)
            {
                if (!socialManagerInstance.IsUserAuthenticated)
                {
                    if (authenticate)
                    {
                        socialManagerInstance.Initialize(this, currentSettings, success =>
                        {
                            if (success)
                            {
                                socialManagerInstance.ShowDefaultLeaderboardUI();
                            }
                        });
                    }
                    else
                    {
                        socialManagerInstance.ShowDefaultLeaderboardUI();
                    }
                }
                else
                {
                    socialManagerInstance.ShowDefaultLeaderboardUI();
                }
            }
        }

        /// <summary>
        /// Same flow again, for challenges.
        /// </summary>
        public void ShowDefaultChallengesOverlay(bool authenticate = false)
        {
            if (socialManagerInstance != null)
            {
                if (!socialManagerInstance.IsUserAuthenticated)
                {
                    if (authenticate)
                    {
                        socialManagerInstance.Initialize(this, currentSettings, success =>
                        {
                            if (success)
                            {
                                socialManagerInstance.ShowDefaultChallengesUI();
                            }
                        });
                    }
                    else
                    {
                        socialManagerInstance.ShowDefaultChallengesUI();
                    }
                }
                else
                {
                    socialManagerInstance.ShowDefaultChallengesUI();
                }
            }
        }

        #endregion Public methods
    }
}

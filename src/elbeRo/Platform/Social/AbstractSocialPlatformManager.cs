/*
 * Base for social platform managers built on UnityEngine.Social. Authenticate calls into the
 * platform. ProcessAuthentication then records the state, raises events, and on success loads
 * achievements. ProcessLoadedAchievements caches them for GetAchievement and
 * IsAchievementCompleted. Progress reports go through ReportAchievementProgress_Internal, which
 * checks authentication and completion, asks for the platform banner, and on success raises
 * OnAchievementReported and reloads achievements to refresh the cache. Derived classes supply
 * Initialize and may override the banner, reset, challenge UI and Dispose hooks.
 */
using elbeRo.Platform.Social.Achievements;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace elbeRo.Platform.Social {
    /// <summary>
    /// An abstract wrapper for UnityEngine.Social. 
    /// Derived classes can be use for different platforms and methods, such as GameCenter, Google Play, etc.
    /// </summary>
    public abstract class AbstractSocialPlatformManager : System.IDisposable, ISocialManager {
        /// <summary>
        /// Unknown is the default value until Authenticate runs.
        /// </summary>
        public enum State { Unknown, PendingAuthentication, Authenticated, AuthenticationFailed };

        /// <summary>
        /// Only Authenticate and ProcessAuthentication in this class change the state. Derived
        /// classes may set it too.
        /// </summary>
        protected State authenticationState;

        #region Events

        ///<summary>
        ///Occurs when on authenticated.
        ///</summary>
        public event System.Action OnAuthenticated;

        ///<summary>
        ///Occurs when on authentication failed.
        ///</summary>
        public event System.Action OnAuthenticationFailed;

        ///<summary>
        ///Occurs when on achievements loaded.
        ///</summary>
        public event System.Action OnAchievementsLoaded;

        ///<summary>
        ///Occurs when on achievement reported.
        ///</summary>
        public event System.Action<string> OnAchievementReported;


        #endregion

        #region Properties

        ///<summary>
        ///Gets a value indicating whether this instance is user authenticated.
        ///</summary>
        public virtual bool IsUserAuthenticated {
            get {
                // The value is read live from the platform's local user, not from
                // authenticationState.
                return UnityEngine.Social.localUser.authenticated;
            }
        }

        ///<summary>
        ///Gets a value indicating whether this instance has default achievements banner.
        ///</summary>
        public virtual bool HasDefaultAchievementsBanner {
            get {
                // Returning false means ReportAchievementProgress_Internal never enables the
                // banner and tells callers to show their own notice. Derived classes override this
                // where the platform has one.
                return false;
            }
        }

        /// <summary>
        /// Gets the achievements.
        /// </summary>
        /// <value>The achievements.</value>
        public UnityEngine.SocialPlatforms.IAchievement[] Achievements { get; private set; }
        /// <summary>
        /// Gets a value indicating whether this instance show default achievement popup.
        /// </summary>
        /// <value><c>true</c> if this instance show default achievement popup; otherwise, <c>false</c>.</value>
        public bool ShowDefaultAchievementPopup { get; protected set; }
        /// <summary>
        /// Gets the manager.
        /// </summary>
        /// <value>The manager.</value>
        protected IAchievementsManager Manager { get; private set; }

        #endregion

        #region Initialisation

        /// <summary>
        /// Initialize the specified manager and settings.
        /// </summary>
        /// <param name="manager">Manager.</param>
        /// <param name="settings">Settings.</param>
        protected void Initialize (IAchievementsManager manager, SocialSettings settings) {
            Manager = manager;
            // With no settings object, the default popup is enabled.
            ShowDefaultAchievementPopup = settings == null || settings.showDefaultAchievementsPopup;
        }

        /// <summary>
        /// Initialize manager.
        /// </summary>
        /// <param name="manager">Manager.</param>
        /// <param name="settings">Settings.</param>
        /// <param name="onSuccess">On Success.</param>
        public abstract void Initialize (IAchievementsManager manager, SocialSettings settings, System.Action<bool> onSuccess);

        /// <summary>
        /// Authenticate user.
        /// </summary>
        /// <param name="onSuccess">On Success.</param>
        public virtual void Authenticate (System.Action<bool> onSuccess) {
            // The state is marked pending before the asynchronous call, so it stays pending until
            // the platform callback runs.
            authenticationState = State.PendingAuthentication;
            // The caller's callback runs before ProcessAuthentication. It therefore fires before
            // OnAuthenticated or OnAuthenticationFailed and before achievements start loading.
            UnityEngine.Social.localUser.Authenticate(success => {
                if (onSuccess != null) {
                    onSuccess(success);
                }
                ProcessAuthentication(success);
            });
        }
        #endregion

        #region Protected utility methods

        ///<summary>
        ///Processes the authenication.
        ///</summary>
        ///<param name='success'>
        ///Success.
        ///</param>
        protected void ProcessAuthentication (bool success) {
            if (success) {
                Debug.Log("Social: Authenticated, checking achievements");
                authenticationState = State.Authenticated;

                if (OnAuthenticated != null) {
                    OnAuthenticated();
                }
                // Achievements are loaded only after OnAuthenticated handlers have run, so the
                // cache is empty during those handlers.
                LoadAchievements();
            } else {
                Debug.Log("Social: Failed to authenticate");
                authenticationState = State.AuthenticationFailed;
                if (OnAuthenticationFailed != null) {
                    OnAuthenticationFailed();
                }
            }
        }

        /// <summary>
        /// Loads the achievements.
        /// </summary>
        protected virtual void LoadAchievements () {
            // Loading is asynchronous, and ProcessLoadedAchievements receives the result later.
            UnityEngine.Social.LoadAchievements(ProcessLoadedAchievements);
        }

        /// <summary>
        /// Processes the loaded achievements.
        /// </summary>
        /// <param name="achievements">Achievements.</param>
        protected virtual void ProcessLoadedAchievements (UnityEngine.SocialPlatforms.IAchievement[] achievements) {
            // The array is read without a null check and then replaces the whole cache, so
            // achievements missing from a new result drop out of lookups.
            if (achievements.Length == 0) {
                Debug.Log("Social: no achievements found");
            } else {
                Debug.Log("Social: Got " + achievements.Length + " achievements");
            }
            // GetAchievement and IsAchievementCompleted read this cached array.
            this.Achievements = achievements;

            if (OnAchievementsLoaded != null) {
                OnAchievementsLoaded();
            }
        }

        /// <summary>
        /// Adds the achievement progress.
        /// </summary>
        /// <param name="achievementReportId">Achievement report identifier.</param>
        /// <param name="percentageToAdd">Percentage to add.</param>
        public virtual bool AddAchievementProgress (string achievementReportId, float percentageToAdd) {
            var achievement = GetAchievement(achievementReportId);
            if (achievement != null) {
                // The new total is current progress plus the increment, with no upper bound. For
                // example, 40 + 25 reports 65, and an achievement not in the cache reports just
                // the increment.
                ReportAchievementProgress(achievementReportId, (float)achievement.percentCompleted + percentageToAdd, false, null);
            } else {
                ReportAchievementProgress(achievementReportId, percentageToAdd, false, null);
            }
            // It returns true whether or not the report later succeeds. The outcome is not passed
            // on, because the callback is null.
            return true;
        }

        /// <summary>
        /// Enables the default achievements banner.
        /// </summary>
        /// <param name="enable">If set to <c>true</c> enable.</param>
        protected virtual void EnableDefaultAchievementsBanner (bool enable) {
            //implement in derived classes
        }

        /// <summary>
        /// Reports the achievement progress.
        /// </summary>
        private void ReportAchievementProgress_Internal (string achievementReportId, float progressCompleted, bool notify,
            System.Action<bool, string, float, bool> onReported) {
            Debug.Log("ReportAchievementProgress_Internal Called: " + achievementReportId);
            // The live platform check means an expired login fails here even if
            // authenticationState still says Authenticated.
            if (IsUserAuthenticated) {
                Debug.Log("ReportAchievementProgress_Internal User is authenticated: " + achievementReportId);
                // Completion is judged from the cache, so an achievement not yet loaded counts as
                // incomplete and is reported.
                if (!IsAchievementCompleted(achievementReportId)) {
                    Debug.Log("ReportAchievementProgress_Internal Achievement is not completed, reporting progress: " + achievementReportId);
                    // The banner is enabled only when settings allow it, the caller asked to
                    // notify, and the platform has one. Otherwise it is switched off for this
                    // report.
                    EnableDefaultAchievementsBanner(ShowDefaultAchievementPopup && notify && HasDefaultAchievementsBanner);
                    UnityEngine.Social.ReportProgress(achievementReportId, progressCompleted, result => {
                        Debug.Log("ReportAchievementProgress_Internal Achievement progress reported: " + achievementReportId);
                        if (result) {
                            // On success, listeners are told first, then achievements reload so
                            // the cache reflects the new progress.
                            NotifyAchievementReported(achievementReportId);
                            LoadAchievements();
                            Debug.Log("Social: Successfully reported progress for: " + achievementReportId);
                        } else {
                            Debug.LogWarning("Social: Reporting progress for: " + achievementReportId + " failed!");
                        }

                        if (onReported != null) {
                            // The last argument tells the caller to show its own notice: true only
                            // when notify was asked for and the platform banner was not used. For
                            // example, notify true with no default banner gives true.
                            onReported(result, achievementReportId, progressCompleted, notify &&
                            (!ShowDefaultAchievementPopup || !HasDefaultAchievementsBanner));
                        }
                    });
                } else if (onReported != null) {
                    // An already completed achievement is treated as a success with no notice and
                    // is not reported again.
                    onReported(true, achievementReportId, progressCompleted, false);
                }
            } else {
                Debug.LogWarning("Social: User is not authenticated");
                if (onReported != null) {
                    // When not authenticated, the callback still runs, with failure and no notice.
                    onReported(false, achievementReportId, progressCompleted, false);
                }
            }
        }

        /// <summary>
        /// Reports the achievement progress.
        /// </summary>
        /// <param name='achievementReportId'>
        /// Achievement report identifier.
        /// </param>
        /// <param name='progressCompleted'>
        /// Progress completed.
        /// </param>
        /// <param name='notify'>
        /// Notify.
        /// </param>
        public virtual void ReportAchievementProgress (string achievementReportId, float progressCompleted,
            bool notify, System.Action<bool, string, float, bool> onReported) {
            ReportAchievementProgress_Internal(achievementReportId, progressCompleted, notify, onReported);
        }

        /// <summary>
        /// Reports the score.
        /// </summary>
        /// <param name="score">Score.</param>
        /// <param name="leaderboardID">Leaderboard ID.</param>
        /// <param name="onSuccess">On Success.</param>
        public virtual void ReportScore (long score, string leaderboardID, System.Action<bool> onSuccess = null) {
            // When the user is not authenticated, nothing is reported and onSuccess is never
            // invoked in this implementation.
            if (IsUserAuthenticated) {
                UnityEngine.Social.ReportScore(score, leaderboardID, success => {
                    if (onSuccess != null) {
                        onSuccess(success);
                    }
                    Debug.Log(success ? "Reported score successfully" : "Failed to report score");
                });
            }
        }

        /// <summary>
        /// Notifies the achievement reported.
        /// </summary>
        /// <param name="id">Identifier.</param>
        protected void NotifyAchievementReported (string id) {
            if (OnAchievementReported != null) {
                OnAchievementReported(id);
            }
        }

        /// <summary>
        /// Notifies the authenticated.
        /// </summary>
        protected void NotifyAthenticated () {
            if (OnAuthenticated != null) {
                OnAuthenticated();
            }
        }

        /// <summary>
        /// Notifies the athentication failed.
        /// </summary>
        protected void NotifyAthenticationFailed () {
            if (OnAuthenticationFailed != null) {
                OnAuthenticationFailed();
            }
        }

        /// <summary>
        /// Notifies the acheiments loaded.
        /// </summary>
        protected void NotifyAchievementsLoaded () {
            if (OnAchievementsLoaded != null) {
                OnAchievementsLoaded();
            }
        }

        /// <summary>
        /// Determines whether this instance is achievement completed with the specified achievementReportId.
        /// </summary>
        /// <returns><c>true</c> if this instance is achievement completed with the specified achievementReportId; otherwise, <c>false</c>.</returns>
        /// <param name="achievementReportId">Achievement report identifier.</param>
        public virtual bool IsAchievementCompleted (string achievementReportId) {
            // Before achievements load, every id counts as incomplete.
            if (Achievements != null) {
                var achievement = GetAchievement(achievementReportId);
                if (achievement != null) {
                    return achievement.completed;
                }
            }
            return false;
        }

        /// <summary>
        /// Resets achievements.
        /// </summary>
        public virtual void ResetAchievements () {
            // Implement in derived class
        }

        /// <summary>
        /// Gets the achievement.
        /// </summary>
        /// <returns>The achievement.</returns>
        /// <param name="achievementId">Achievement identifier.</param>
        public UnityEngine.SocialPlatforms.IAchievement GetAchievement (string achievementId) {
            if (Achievements != null) {
                var count = Achievements.Length;
                for (var i = 0; i < count; i++) {
                    // The comparison is ordinal, and the first matching id wins.
                    if (Achievements[i].id == achievementId) {
                        return Achievements[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Shows the default achievement UI.
        /// </summary>
        public virtual void ShowDefaultAchievementUI () {
            // When not authenticated, the call does nothing and the UI is not shown.
            if (IsUserAuthenticated) {
                UnityEngine.Social.ShowAchievementsUI();
            }
        }

        ///<summary>
        ///Shows the default leaderboard UI.
        ///</summary>
        public virtual void ShowDefaultLeaderboardUI () {
            // When not authenticated, the call does nothing and the leaderboard is not shown.
            if (IsUserAuthenticated) {
                UnityEngine.Social.ShowLeaderboardUI();
            }
        }

        /// <summary>
        /// Shows the default challenges UI.
        /// </summary>
        public virtual void ShowDefaultChallengesUI () {
            // Re-/Implement in derived class(es).
        }

        ///<summary>
        ///Resets the achievements handler.
        ///</summary>
        ///<param name='status'>
        ///Status.
        ///</param>
        protected void ResetAchievementsHandler (bool status) {
            if (status) {
                if (Achievements != null) {
                    // Clearing the cache makes IsAchievementCompleted return false for every id
                    // until achievements are loaded again.
                    Achievements = null;
                }
                Debug.Log("Social: Achievements successfully reseted!");
            } else {
                // On failure the cache is kept unchanged.
                Debug.LogWarning("Social: Achievements reset failure!");
            }
        }
        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Dispose this instance.
        /// </summary>
        public virtual void Dispose () {
        }

        #endregion

    }
}

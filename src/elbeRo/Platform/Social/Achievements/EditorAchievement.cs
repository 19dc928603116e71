/*
 * Holds one achievement's id and percentage for the editor backend, using the engine's
 * IAchievement interface with no remote service.
 */
using elbeRo.General;
using System;
using UnityEngine.SocialPlatforms;

namespace elbeRo.Platform.Social.Achievements
{
    public class EditorAchievement : UnityEngine.SocialPlatforms.IAchievement
    {
        private bool m_hidden;

        private DateTime m_lastReportedDate = DateTime.Today;

        public EditorAchievement(string i, double percentage)
        {
            id = i;
            percentCompleted = percentage;
        }

        public string id { get; set; }

        public double percentCompleted { get; set; }

        public bool completed
        {
            // Complete at 100 or more.
            get { return percentCompleted >= 100d; }
        }

        public bool hidden
        {
            // Always false, since nothing sets m_hidden.
            get { return m_hidden; }
        }

        public DateTime lastReportedDate
        {
            get { return m_lastReportedDate; }
        }

        /// <summary>
        /// Calls the callback with true at once, without storing anything.
        /// </summary>
        public void ReportProgress(Action<bool> callback)
        {
            if (callback != null)
            {
                callback(true);
            }
        }
    }
}

/*
 * Serializable leaderboard entry that maps one public id to per-platform ids. Each platform id
 * falls back to the public id, with a warning, when left null or empty.
 */
using System;
using UnityEngine;

namespace elbeRo.Platform.Social.Achievements
{
    [Serializable]
    public class Leaderboard
    {
        [SerializeField]
        string id;

        [Tooltip("iOS"), SerializeField]
        string gameCenterId;

        [Tooltip("Amazon"), SerializeField]
        string gameCircleId;

        [Tooltip("Google"), SerializeField]
        string gameServicesId;

        public string Id
        {
            get
            {
                return id;
            }
        }

        /// <summary>
        /// Example: with gameCenterId empty and id "best", this returns "best" and logs the warning
        /// on every read.
        /// </summary>
        public string GameCenterId
        {
            get
            {
                if (string.IsNullOrEmpty(gameCenterId))
                {
                    Debug.LogWarning("No GameCenterId defined for leaderboard, using default Id instead");
                    return Id;
                }
                return gameCenterId;
            }
        }

        public string GameCircleId
        {
            get
            {
                if (string.IsNullOrEmpty(gameCircleId))
                {
                    Debug.LogWarning("No GameCircleId defined for leaderboard, using default Id instead");
                    return Id;
                }
                return gameCircleId;
            }
        }

        /// <summary>
        /// The achievements manager's ReportScore reads this to turn a public id into the id sent
        /// to the backend.
        /// </summary>
        public string GameServicesId
        {
            get
            {
                if (string.IsNullOrEmpty(gameServicesId))
                {
                    Debug.LogWarning("No GameServicesId defined for leaderboard, using default Id instead");
                    return Id;
                }
                return gameServicesId;
            }
        }
    }
}

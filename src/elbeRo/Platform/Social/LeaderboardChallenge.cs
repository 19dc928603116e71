/*
 * Pooled leaderboard challenge. Returning it to the pool sets the score to zero and the id to
 * null.
 */
using elbeRo.Pooling;

namespace elbeRo.Platform.Social
{
    public class LeaderboardChallenge : IChallenge, IPoolObject
    {
        public string LeaderboardId { get; set; }

        public int Score { get; set; }

        public void OnReturnedToPool()
        {
            Score = 0;
            LeaderboardId = null;
        }
    }
}

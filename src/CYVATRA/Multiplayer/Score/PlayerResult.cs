using CYVATRA.Game;

namespace CYVATRA.Multiplayer.Score
{
    /// <summary>
    /// Contains playerdata the result
    /// </summary>
    public class PlayerResult
    {

        /// <summary>
        /// Creates a new instance of <see cref="PlayerResult"/>
        /// </summary>
        /// <param name="data"></param>
        /// <param name="coinReward"></param>
        /// <param name="result"></param>
        public PlayerResult(PlayerData data, int coinReward, MatchResult result) {
            PlayerData = data;
            Result = result;
            CoinReward = coinReward;
        }

        /// <summary>
        /// Gets the score of this player
        /// </summary>
        public int Score {
            // The score is read live from PlayerData, so it follows later changes. CoinReward and
            // Result stay fixed from construction.
            get { return PlayerData.ScoreData.CurrentScore; }
        }

        /// <summary>
        /// Gets the coin reward this player aquired this match, can be 0
        /// </summary>
        public int CoinReward { get; private set; }

        /// <summary>
        /// Gets the player data of this player
        /// </summary>
        public PlayerData PlayerData { get; private set; }

        /// <summary>
        /// Gets the result for this player
        /// </summary>
        public MatchResult Result { get; private set; }
    }
}

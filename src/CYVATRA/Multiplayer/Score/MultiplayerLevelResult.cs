using elbeRo;
using CYVATRA.Multiplayer.Level;
using CYVATRA.Score;
using SpilGames.Unity.Helpers.PlayerData;
using UnityEngine;

namespace CYVATRA.Multiplayer.Score
{
    /// <summary>
    /// Defines a multiplayer levelresult
    /// </summary>
    public class MultiplayerLevelResult : PlayableLevelResult
    {
        /// <summary>
        /// Creates a new instance of <see cref="MultiplayerLevelResult"/>
        /// </summary>
        /// <param name="multiplayerLevel"></param>
        /// <param name="playerScore"></param>
        /// <param name="wonCoins"></param>
        /// <param name="leftPlayerResult"></param>
        /// <param name="rightPlayerResult"></param>
        /// <param name="succeeded"></param>
        public MultiplayerLevelResult(MultiplayerLevelData multiplayerLevel, int playerScore, int wonCoins, PlayerResult leftPlayerResult, PlayerResult rightPlayerResult, MatchResult succeeded) {
            Level = multiplayerLevel;
            // This is the local player's score, not the winner's.
            Score = playerScore;
            LeftPlayerResult = leftPlayerResult;
            RightPlayerResult = rightPlayerResult;
            UserResult = succeeded;
            WonCoins = wonCoins;
            // Only a Win counts as success. A Draw or a Lose leaves Succeeded false.
            Succeeded = UserResult == MatchResult.Win;
        }

        /// <summary>
        /// Returns the mutliplayer level as reference
        /// </summary>
        public MultiplayerLevelData MultiplayerLevel {
            get { return Level as MultiplayerLevelData; }
        }

        public PlayerResult LeftPlayerResult { get; private set; }
        public PlayerResult RightPlayerResult { get; private set; }
        public MatchResult UserResult { get; private set; }
        public int WonCoins { get; private set; }

        /// <summary>
        /// Override SaveScore to wrap won coins in
        /// </summary>
        public override void SaveScore() {
            // Only the won coins are credited here, and base.SaveScore is not called. The amount
            // may be 0.
            LocalPlayer.AddCredits(WonCoins, MoneyType.Coin, PlayerDataUpdateReasons.LevelComplete, "Level Coins Collected");
        }
    }
}

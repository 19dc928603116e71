using elbeRo;
using elbeRo.Extensions;
using elbeRo.Singleton;
using CYVATRA.Game;
using CYVATRA.Game.Dolphin;
using CYVATRA.Level;
using CYVATRA.Score;
using CYVATRA.Show;
using System;
using System.Collections.Generic;
using UnityEngine;

using Action = System.Action;
using Object = UnityEngine.Object;
using Coroutine = elbeRo.General.Coroutine;

namespace CYVATRA.Multiplayer.Level
{
    /// <summary>
    /// Levelcontroller for multiplayer, extends a playable controller
    /// </summary>
    public class MultiplayerLevelController : PlayableLevelController
    {
        /// <summary>
        /// Called when the party time countdown started, int paramter counts down on each interval
        /// </summary>
		public event Action<int> OnCountDownStart,
                                 OnCountDownIntervall;
	
        /// <summary>
        /// Called when the party time countdown finished
        /// </summary>
        public event Action OnCountDownFinished;

        /// <summary>
        /// Called when the trickset timer started, int paramter counts down on each interval
        /// </summary>
		public event Action<int> OnTricksetTimerStart,
                                 OnTricksetTimerIntervall;
	
        /// <summary>
        /// Called when the trickset timer finished
        /// </summary>
        public event Action OnTricksetTimerFinished;

        private Coroutine countDownTimer, tricksetTimer;
        private bool timeUp;

        /// <summary>
        /// Keeps track of already shuffled tricksets
        /// </summary>
        private List<Trickset> shuffledTricksets = new List<Trickset>();


        /// <summary>
        /// Creates a new instance of <see cref="MultiplayerLevelController"/>
        /// </summary>
        /// <param name="level"></param>
        public MultiplayerLevelController(MultiplayerLevelData level) : base(level) {
            // Level is assigned again here, so the shuffle below reads the multiplayer level's own
            // OrderedTricksets.
            Level = level;
            // The shuffled list holds the same Trickset references as OrderedTricksets, which lets
            // GetOrderedIndex map a shuffled position back with IndexOf.
            shuffledTricksets.Clear();
            shuffledTricksets.AddRange(Level.OrderedTricksets);
            shuffledTricksets.Shuffle();
        }

        /// <summary>
        /// Returns the Level as MultiplayerLevel or null
        /// </summary>
        public MultiplayerLevelData MultiplayerLevel {
            get { return Level as MultiplayerLevelData; }
        }   

        /// <summary>
        /// Override CurrentTricksetFinished to support time based tricksets
        /// </summary>
        public override bool CurrentTricksetFinished {
            get {
                // A set also ends when its timer runs out. timeUp is cleared only in
                // PrepareNextTrickset, so it stays true until the next set is prepared.
                return base.CurrentTricksetFinished || timeUp; 
            }
        }

        /// <summary>
        /// Called when show runtime initialized
        /// </summary>
        public override void StartShowRuntime() {
            base.StartShowRuntime();

            // The local player takes CurrentPlayerSide and the ghost takes the other side.
            // GetLevelResult reads LeftPlayer and RightPlayer, so they must be set here first.
            bool playerLeft = Utilities.CurrentPlayerSide == Side.Left;
            Utilities.LeftPlayer = playerLeft ? LocalPlayer.CurrentPlayerData : GhostManager.CurrentGhostPlayerData;
            Utilities.RightPlayer = playerLeft ? GhostManager.CurrentGhostPlayerData : LocalPlayer.CurrentPlayerData;
        }

        /// <summary>
        /// Cancels the current level/party
        /// </summary>
        public override void CancelLevel() {
            GhostManager.UpdateGhostData(null);
            base.CancelLevel();
        }

        /// <summary>
        /// Returns the <see cref="PlayableLevelResult"/>
        /// </summary>
        /// <returns></returns>
        public override PlayableLevelResult GetLevelResult() {
            PlayerData left = Utilities.LeftPlayer, right = Utilities.RightPlayer;
            // For example, left 1200 and right 900 give 300, so left wins and right loses. Equal
            // scores give both sides Draw, so the two results always mirror each other.
            int scoreDiff = left.ScoreData.CurrentScore - right.ScoreData.CurrentScore;

            Score.MatchResult resultLeft = scoreDiff > 0 ? Score.MatchResult.Win : scoreDiff < 0 ? Score.MatchResult.Fail : Score.MatchResult.Draw,
                              resultRight = scoreDiff < 0 ? Score.MatchResult.Win : scoreDiff > 0 ? Score.MatchResult.Fail : Score.MatchResult.Draw;

            Score.PlayerResult leftResult = new Score.PlayerResult(left, Utilities.GetMatchCoinReward(resultLeft), resultLeft),
                               rightResult = new Score.PlayerResult(right, Utilities.GetMatchCoinReward(resultRight), resultRight);
            // If the left player is not the user, the right player is taken to be the user.
            Score.MatchResult userResult = left.IsUser ? resultLeft : resultRight;
            int coinsWon = left.IsUser ? leftResult.CoinReward : rightResult.CoinReward;

            // The score passed is always the local player's own score, whichever side they play
            // on.
            return new Score.MultiplayerLevelResult(MultiplayerLevel, LocalPlayer.CurrentPlayerData.ScoreData.CurrentScore, coinsWon, leftResult, rightResult, userResult);
        }

        /// <summary>
        /// Returns the index of the ordered tricksets not where the current shuffled trickset comes from
        /// </summary>
        /// <returns></returns>
        public int GetOrderedIndex() {
            // With random order this reads the shuffled list. CurrentTricksetIndex must be below its count,
            // and the result is -1 if the trickset is not in the ordered list.
            if(!Settings.RandomTricksetOrder)
                return CurrentTricksetIndex;
            return Level.OrderedTricksets.IndexOf(shuffledTricksets[CurrentTricksetIndex]);
        }

        /// <summary>
        /// Starts a party time countdown
        /// </summary>
        /// <param name="time"></param>
        public void StartCountdown(int time) {
            // The old timer is cancelled first so that only one countdown ever raises the
            // countdown events.
            CancelCountdownTimer();
            countDownTimer = CountDown(time, OnCountDownIntervall, OnCountDownStart, OnCountDownFinished);
        }

        /// <summary>
        /// Stops a running countdown timer, if any
        /// </summary>
        public void CancelCountdownTimer() {
            if(countDownTimer) {
                countDownTimer.KillCoroutine();
                countDownTimer = null;
            }
        }

        /// <summary>
        /// Starts a trickset timer
        /// </summary>
        /// <param name="time"></param>
        public void StartTricksetTimer(int time) {
            CancelTricksetTimer();
            // The finished event fires before timeUp is set, so handlers that read
            // CurrentTricksetFinished still see the set as running unless the base criteria are
            // met.
            tricksetTimer = CountDown(time, OnTricksetTimerIntervall, OnTricksetTimerStart, new Action(() => {
                if(OnTricksetTimerFinished != null)
                    OnTricksetTimerFinished();
                timeUp = true;
            }));
        }

        /// <summary>
        /// Stops a running trickset timer, if any
        /// </summary>
        public void CancelTricksetTimer() {
            if(tricksetTimer) {
                tricksetTimer.KillCoroutine();
                tricksetTimer = null;
            }
        }

        private Coroutine CountDown(int target, Action<int> onInterval = null, Action<int> onStart = null, Action onComplete = null) {
            return Coroutine.Create(CountDownInternal(target, onInterval, onStart, onComplete));
        }

        /// <summary>
        /// Example with from = 3: onStart(3), then onInterval(2), (1), (0) one second apart, then
        /// onComplete. With from &lt;= 0, onStart and onComplete run back to back. While paused,
        /// each frame passes without counting. A pause that starts during the one-second wait does
        /// not stop that second from counting.
        /// </summary>
        private System.Collections.IEnumerator CountDownInternal(int from, Action<int> onInterval = null, Action<int> onStart = null, Action onComplete = null) {
            if(onStart != null)
                onStart(from);

            int counter = from;
            while(counter > 0) {
                if(!CYVATRAGame.Paused) {
                    yield return new WaitForSeconds(1f);
                    counter--;
                    if(onInterval != null)
                        onInterval(counter);

                    // The break skips the extra frame yield, so onComplete runs in the same frame
                    // as the last interval.
                    if(counter == 0)
                        break;
                }
                yield return null;
            }

            if(onComplete != null)
                onComplete();
        }

        /// <summary>
        /// Takes the agent out of physics, where it stays until MultiplayerTrickset.Activate
        /// hands it back, and tweens it to its spawn position in one second.
        /// </summary>
        private System.Collections.IEnumerator MovePlayerToSpawn(IPlayerAgent player, Vector3 target) {
            player.Buoyancy.EnableBuoyancy = false;
            player.CachedRigidbody.velocity = Vector3.zero;
            player.CachedRigidbody.useGravity = false;
            player.CachedRigidbody.isKinematic = true;

            GoTween tween = Go.to(player.CachedTransform, 1f, new GoTweenConfig().position(target));
            while(tween.state == GoTweenState.Running || tween.state == GoTweenState.Paused) {
                yield return null;
            }
        }

        /// <summary>
        /// Returns null once the index passes the end of the active list, and PrepareNextTrickset
        /// then reports false.
        /// </summary>
        private MultiplayerTrickset GetNextTrickset() {
            if(Settings.RandomTricksetOrder) {
                if(shuffledTricksets.Count > CurrentTricksetIndex) {
                    return shuffledTricksets[CurrentTricksetIndex] as MultiplayerTrickset;
                }
            }
            else {
                if(Level.OrderedTricksets.Count > CurrentTricksetIndex) {
                    return Level.OrderedTricksets[CurrentTricksetIndex] as MultiplayerTrickset;
                }
            }
            return null;
        }

        /// <summary>
        /// Instantiate the next Trickset
        /// </summary>
        /// <returns></returns>
        protected override GameObject InstantiateTrickset() {
            // This must index the same list as GetNextTrickset, or the spawned set and the
            // prepared positions come from different tricksets.
            if(Settings.RandomTricksetOrder)
                return Object.Instantiate(shuffledTricksets[CurrentTricksetIndex].gameObject);
            else
                return Object.Instantiate(Level.OrderedTricksets[CurrentTricksetIndex].gameObject);
        }

        /// <summary>
        /// Prepares the Trickset
        /// </summary>
        /// <param name="onComplete"></param>
        /// <returns></returns>
        protected override System.Collections.IEnumerator PrepareNextTrickset(System.Action<bool> onComplete) {
            MultiplayerTrickset trickset = GetNextTrickset();
            if(trickset) {
                // The player and the ghost always get opposite spawn positions.
                Vector3 playerTarget = Utilities.CurrentPlayerSide == Show.Side.Left ? trickset.LeftPlayerPosition : trickset.RightPlayerPosition,
                    ghostTarget = Utilities.CurrentPlayerSide == Show.Side.Right ? trickset.LeftPlayerPosition : trickset.RightPlayerPosition;

                Dolphin dolphin = MonoBehaviourSingleton<Dolphin>.Instance;
                Rigidbody dolphinRigid = dolphin.GetComponent<Rigidbody>();

                // Waits until both the dolphin and the ghost report being submerged. There is no
                // timeout, so this loops for as long as either stays dry.
                while(dolphin.Buoyancy.submerged <= 0f || MonoBehaviourSingleton<Ghost>.Instance.Buoyancy.submerged <= 0f)
                {
                    yield return null;
                }

                // The spawn move and the start delay always run for the first set. Later sets get
                // them only when PrepareTricksets is on.
                if(Settings.PrepareTricksets || CurrentTricksetIndex == 0) {
                    Coroutine movePlayerRoutine = Coroutine.Create(MovePlayerToSpawn(dolphin, playerTarget)),
                        moveGhostRoutine = Coroutine.Create(MovePlayerToSpawn(MonoBehaviourSingleton<Ghost>.Instance, ghostTarget));

                    while(movePlayerRoutine.IsRunning || moveGhostRoutine.IsRunning) {
                        yield return null;
                    }
                    yield return new WaitForSeconds(Settings.DelayTricksetStart);
                }
            }

            // This is cleared even when no trickset is left, so a finished timer never ends the
            // next set early.
            timeUp = false;
            // false tells the caller that there are no more tricksets.
            if(onComplete != null)
                onComplete(trickset != null);
        }
    }
}

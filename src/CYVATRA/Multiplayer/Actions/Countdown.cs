/*
 * Runs the level controller's party countdown for as long as its state is active, and marks the
 * action finished when the controller reports that the countdown is done. Entering the state
 * subscribes the handler and starts the timer. Leaving the state early cancels the timer.
 */
using elbeRo;
using elbeRo.General;
using elbeRo.StateMachine.Parameters;
using CYVATRA.Multiplayer.Level;
using CYVATRA.Show.Actions;
using CYVATRA.Show.Tricks;
using UnityEngine;

using Application = UnityEngine.Application;
using Random = UnityEngine.Random;
using Vector3 = UnityEngine.Vector3;
using Coroutine = elbeRo.General.Coroutine;

namespace CYVATRA.Multiplayer.Actions
{
    /// <summary>
    /// Action that starts the party countdown and finishes when it ran out
    /// </summary>
    [AddComponentMenu("CYVATRA/Multiplayer/Show countdown")]
    public class Countdown : AbstractShowAction
    {
        private Coroutine timerRoutine;
        private MultiplayerLevelController controller;

        [SerializeField]
        private IntParameter time = (IntParameter)3;

        public override void OnStateEnter() {
            base.OnStateEnter();
            IsFinished = false;
            controller = Runtime.LevelController as MultiplayerLevelController;
            // The handler must be subscribed before StartCountdown is called. At that call the
            // controller hands the event's current delegate to its coroutine, so a handler added
            // later would not be called.
            controller.OnCountDownFinished += HandleTimerFinished;
            controller.StartCountdown((int)time);
        }

        private void HandleTimerFinished() {
            IsFinished = true;
            controller.OnCountDownFinished -= HandleTimerFinished;
        }

        public override void OnStateExit() {
            base.OnStateExit();
            if(!IsFinished) {
                controller.CancelCountdownTimer();
            }
        }
    }
}

using elbeRo.StateMachine.Parameters;
using CYVATRA.Multiplayer.Level;
using CYVATRA.Show.Actions;
using UnityEngine;

namespace CYVATRA.Multiplayer.Actions
{
    /// <summary>
    /// Action that runs the trickset timer while the state runs: when it runs out, the running
    /// trickset counts as finished (MultiplayerLevelController.CurrentTricksetFinished). Leaving
    /// the state stops it.
    /// </summary>
    [AddComponentMenu("CYVATRA/Multiplayer/Trickset countdown")]
    public class TricksetCountdown : AbstractShowAction
    {
        [SerializeField]
        private IntParameter time = (IntParameter)20;

        public override void OnStateEnter() {
            base.OnStateEnter();
            ((MultiplayerLevelController)Runtime.LevelController).StartTricksetTimer((int)time);
        }

        public override void OnStateExit() {
            base.OnStateExit();
            ((MultiplayerLevelController)Runtime.LevelController).CancelTricksetTimer();
        }
    }
}

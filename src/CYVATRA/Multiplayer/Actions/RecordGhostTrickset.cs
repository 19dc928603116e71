using elbeRo.Singleton;
using elbeRo.StateMachine.Parameters;
using CYVATRA.Game.Dolphin;
using CYVATRA.Multiplayer.Level;
using CYVATRA.Show.Actions;
using System.Collections.Generic;
using UnityEngine;

namespace CYVATRA.Multiplayer.Actions
{
    /// <summary>
    /// Action that records the player's dolphin while the state runs: a new
    /// <see cref="GhostTricksetRecording"/> gets the dolphin's position at every physics step,
    /// timed from the state's start, which should be the running trickset's start. The index is
    /// the trickset's place in the level's ordered tricksets, as GhostControls replays it.
    /// </summary>
    [AddComponentMenu("CYVATRA/Multiplayer/Record Ghost Trickset")]
    public class RecordGhostTrickset : AbstractShowAction
    {
        [SerializeField]
        private InstanceParameter recording;
        [SerializeField]
        private IntParameter tricksetIndex;

        private GhostTricksetRecording trickset;
        private float time;

        public override void OnStateEnter() {
            base.OnStateEnter();
            MultiplayerLevelController controller = (MultiplayerLevelController)Runtime.LevelController;

            trickset = new GhostTricksetRecording();
            trickset.TimePoints = new List<TimePoint>();
            time = 0f;
            recording.Value = trickset;
            tricksetIndex.Value = controller.GetOrderedIndex();
        }

        public override void OnStateFixedUpdated() {
            base.OnStateFixedUpdated();
            time += Time.fixedDeltaTime;
            trickset.TimePoints.Add(new TimePoint(MonoBehaviourSingleton<Dolphin>.Instance.CachedRigidbody.position, time));
        }
    }
}

/*
 * Stores a ghost trickset recording into the passed ghost data, at a given trickset index, when
 * its state is entered. The slot must already exist, as in the null-filled list that
 * CreateNewGhostData builds. An index outside that list makes the list indexer throw.
 */
using elbeRo.StateMachine.Parameters;
using CYVATRA.Show.Actions;
using UnityEngine;

namespace CYVATRA.Multiplayer.Actions
{
    /// <summary>
    /// Action that adds a <see cref="GhostTricksetRecording"/> to the passed <see cref="GhostData"/>
    /// </summary>
    [AddComponentMenu("CYVATRA/Multiplayer/Add Recording to Ghost Data")]
    public class AddRecordingToGhostData : AbstractShowAction
    {
        [SerializeField]
        private InstanceParameter ghostData, recording;
        [SerializeField]
        private IntParameter tricksetIndex;

        public override void OnStateEnter() {
            base.OnStateEnter();
            GhostData data = (GhostData)ghostData.Value;
            GhostTricksetRecording trickset = (GhostTricksetRecording)recording.Value;
            data.TricksetData[tricksetIndex.Value] = trickset;
        }
    }
}

/*
 * Picks the opponent's ghost for a multiplayer round and publishes it through the result
 * parameter. The opponent is on the side opposite the local player. With ghosts enabled, a random
 * default recording of the level for that side is loaded, unless GhostManager already holds a
 * ghost for that side. A generated dummy replaces any recording that fails to load. With ghosts
 * disabled, a dummy is always installed.
 */
using elbeRo;
using elbeRo.StateMachine.Parameters;
using CYVATRA.Game.Costumes;
using CYVATRA.Multiplayer.Level;
using CYVATRA.Score;
using CYVATRA.Show;
using CYVATRA.Show.Actions;
using CYVATRA.Shop;
using System.Collections.Generic;
using UnityEngine;

using Object = UnityEngine.Object;

namespace CYVATRA.Multiplayer.Actions
{
    /// <summary>
    /// Action that loads the <see cref="GhostData"/> of the opponent
    /// and sets it to the result parameter
    /// </summary>
    [AddComponentMenu("CYVATRA/Multiplayer/Load Ghost Data")]
    public class LoadGhostData : AbstractShowAction
    {
        [SerializeField]
        private InstanceParameter result;

        public override void OnStateEnter() {
            base.OnStateEnter();
            MultiplayerLevelData mpLevel = Runtime.LevelController.Level as MultiplayerLevelData;

            Side right = Utilities.CurrentPlayerSide == Side.Left ? Side.Right : Side.Left;

            if(Utilities.GhostEnabled) {
                // A ghost already held for the opponent side is kept, so entering the state again
                // reuses it instead of drawing another random recording.
                if(GhostManager.CurrentGhostData == null || GhostManager.CurrentGhostData.Side != right) {
                    // GetRandomGhost returns null when the level lists no default ghosts for that
                    // side.
                    TextAsset recording = mpLevel.GetRandomGhost(right);

                    GhostData ghostData = Utilities.LoadGhostData(recording);
                    if(ghostData == null) {
                        Debug.LogError("No Ghost data found, using dummy!");
                        ghostData = CreateDummyGhost(mpLevel, right);
                    }
                    GhostManager.UpdateGhostData(ghostData);
                }
            }
            else {
                GhostData ghostData = CreateDummyGhost(mpLevel, right);
                GhostManager.UpdateGhostData(ghostData);
            }
            result.Value = GhostManager.CurrentGhostData;
        }

        /// <summary>
        /// Creates a dummy ghost that only stays in the air if no ghost commander sends us a valid ghost
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        private GhostData CreateDummyGhost(MultiplayerLevelData level, Side side) {
            // The costume is used only to seed a random equipment set. Each of the 20 recordings
            // holds a single time point at time 0, at (-15, 40) for the left side or (15, 40) for
            // the right. These match the default MultiplayerTrickset spawn positions.
            CostumeItem costume = CostumeManager.CurrentCostume;

            GhostData data = new GhostData();
            data.CostumeId = 2;
            data.Speed = 0.2f;
            data.AirTime = 0.2f;
            data.Username = "<Dummy>";
            data.Side = side;
            List<GhostTricksetRecording> trickRecordings = new List<GhostTricksetRecording>();
            for(int i = 0; i < 20; i++) {
                GhostTricksetRecording recording = new GhostTricksetRecording();
                recording.TimePoints = new List<TimePoint>();
                recording.TimePoints.Add(new TimePoint(new Vector3(side == Side.Left ? -15 : 15, 40), 0f));
                trickRecordings.Add(recording);
            }
            data.TricksetData = trickRecordings;
            data.Equip = CostumeEquip.GenerateRandomEquip(LocalPlayer.LoadEquip(costume));
            return data;
        }
    }
}

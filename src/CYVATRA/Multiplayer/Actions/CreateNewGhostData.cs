/*
 * Builds a new ghost record for the local player from the current costume, player side, settings
 * version and username, and publishes it through an instance parameter. Its trickset list gets one
 * empty slot for each ordered trickset of the running multiplayer level. Recording actions later
 * fill those slots by index.
 */
using elbeRo;
using elbeRo.General;
using elbeRo.StateMachine.Parameters;
using CYVATRA.Game;
using CYVATRA.Game.Costumes;
using CYVATRA.Multiplayer.Level;
using CYVATRA.Show.Actions;
using CYVATRA.Shop;
using System.Collections.Generic;
using UnityEngine;

namespace CYVATRA.Multiplayer.Actions
{
    /// <summary>
    /// Action to creates a new <see cref="GhostData"/> instance
    /// and sets it to the passed parameter
    /// </summary>
    [AddComponentMenu("CYVATRA/Multiplayer/Create new Ghost Data")]
    public class CreateNewGhostData : AbstractShowAction
    {
        [SerializeField]
        private InstanceParameter ghostRecording;

        public override void OnStateEnter() {
            base.OnStateEnter();

            // Get necessary stuff
            MultiplayerLevelData mpLevel = Runtime.LevelController.Level as MultiplayerLevelData;
            CostumeItem costume = CostumeManager.CurrentCostume;

            GhostData recording = new GhostData();
            recording.CostumeId = costume.CostumeId;
            recording.Speed = costume.Speed;
            recording.AirTime = costume.AirTime;
            recording.Side = Utilities.CurrentPlayerSide;
            recording.MultiplayerVersion = Settings.Version;
            recording.Username = Utilities.Username;
            recording.Equip = LocalPlayer.LoadEquip(costume);

            recording.TricksetData = new List<GhostTricksetRecording>();
            // With five ordered tricksets, for example, the list holds five nulls at indices 0 to
            // 4. The running level must be MultiplayerLevelData, because otherwise the `as` cast
            // leaves mpLevel null here.
            for(int i = 0; i < mpLevel.OrderedTricksets.Count; i++) {
                recording.TricksetData.Add(null);
            }
            ghostRecording.Value = recording;
        }
    }
}

using System;
using System.Collections.Generic;
using CYVATRA.Game.Costumes;
using CYVATRA.Show;

namespace CYVATRA.Multiplayer
{
    /// <summary>
    /// A recorded party to race against: who played it, with which costume and stats, on which
    /// side, and the path of each trickset (indexed like the level's ordered tricksets). Stored as
    /// JSON (<see cref="Utilities.LoadGhostData"/>, <see cref="Utilities.SaveNewGhostData"/>).
    /// </summary>
    [Serializable]
    public class GhostData
    {
        public int CostumeId;
        public float Speed;
        public float AirTime;
        public Side Side;
        /// <summary>
        /// The <see cref="Settings.Version"/> it was recorded with.
        /// </summary>
        public int MultiplayerVersion;
        public string Username;
        public EquipRecord Equip;
        public List<GhostTricksetRecording> TricksetData;
        /// <summary>
        /// Final score of the recorded party.
        /// </summary>
        public int Score;
    }
}

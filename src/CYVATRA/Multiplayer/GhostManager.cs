using elbeRo.Singleton;
using CYVATRA.Game;
using CYVATRA.Game.Costumes;

namespace CYVATRA.Multiplayer
{
    /// <summary>
    /// Holds the ghost the player races against. It outlives scene loads, so a next party can
    /// keep the same ghost.
    /// </summary>
    public static class GhostManager
    {
        public static GhostData CurrentGhostData { get; private set; }

        /// <summary>
        /// The ghost as a party player (not the user), built from CurrentGhostData. Null while
        /// there is no ghost.
        /// </summary>
        public static PlayerData CurrentGhostPlayerData { get; private set; }

        /// <summary>
        /// Replaces the ghost (null clears it), also as a player of the running party, and dresses
        /// the scene's ghost, if there is one, in the new ghost's costume.
        /// </summary>
        public static void UpdateGhostData(GhostData data)
        {
            PlayerData previous = CurrentGhostPlayerData;
            CurrentGhostData = data;
            CurrentGhostPlayerData = null;

            if (data != null)
            {
                CostumeItem costume = CostumeDatabase.GetCostumeItem(data.CostumeId);
                CurrentGhostPlayerData = new PlayerData(data.Username, costume ? costume.PreviewImage : null, costume, data.Speed, data.AirTime, data.Equip, false);

                Ghost ghost = MonoBehaviourSingleton<Ghost>.Instance;
                if (ghost)
                {
                    ghost.Initialize(data);
                }
            }

            // The running party's ghost side follows: its show loads the ghost (LoadGhostData)
            // after the controller gave the sides their players.
            if (Utilities.LeftPlayer == previous)
            {
                Utilities.LeftPlayer = CurrentGhostPlayerData;
            }
            else if (Utilities.RightPlayer == previous)
            {
                Utilities.RightPlayer = CurrentGhostPlayerData;
            }
        }
    }
}

/*
 * Holds one participant's state for a single game: name, icon, costume, speed, airtime, equipment,
 * and whether it is the user. Name, icon and IsUser are fixed at construction. Costume, stats and
 * equipment can be reassigned, and LocalPlayer does this on each read of its cached instance.
 */
using UnityEngine;
using elbeRo.Legacy.NGUIExtensions.Base;
using CYVATRA.Game.Costumes;

namespace CYVATRA.Game
{
    /// <summary>
    /// PlayerData is static container to represent a player during a game. For permanent stuff
    /// LocalPlayer should be used.
    /// </summary>
    public class PlayerData
    {
        public PlayerData(string name, SerializedSprite icon, CostumeItem costume, float speed, float airtime, EquipRecord equip, bool isUser)
        {
            PlayerName = name;
            PlayerIcon = icon;
            PlayerCostume = costume;
            IsUser = isUser;

            CurrentEquip = equip;

            Airtime = airtime;
            Speed = speed;
        }

        public string PlayerName { get; private set; }
        public SerializedSprite PlayerIcon { get; private set; }
        public CostumeItem PlayerCostume { get; set; }

        public float Speed { get; set; }
        public float Airtime { get; set; }

        public EquipRecord CurrentEquip { get; set; }

        /// <summary>
        /// The constructor does not set this, so it stays null until something assigns an agent.
        /// </summary>
        public IPlayerAgent Agent
        {
            get;
            set;
        }

        public Score.ScoreData ScoreData
        {
            // The score is not stored on this object. It is looked up from ScoreManager on every
            // access, keyed by this instance.
            get { return Score.ScoreManager.GetScore(this); }
        }

        public bool IsUser
        {
            get;
            private set;
        }
    }
}

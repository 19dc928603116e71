/*
 * Contracts for the player's dolphin, split into three parts. IPlayerAgent gives player data,
 * cached Unity components, buoyancy and bend access, and hands out the other two parts through
 * Controls and Spawner. IPlayerControls steers rotation and input, and IPlayerSpawner exposes the
 * worn costume.
 */
using UnityEngine;
using CYVATRA.Game.Dolphin;
using CYVATRA.Game.Costumes;
using CYVATRA.GameLogic;
using CYVATRA.Shop;
using CYVATRA.World;
using CYVATRA.PowerUp;
using CYVATRA.Physics;
using elbeRo.Localization;
using mp = CYVATRA.Multiplayer;
using elbeRo.Legacy.NGUIExtensions.Base;
using Prime31.ZestKit;
using elbeRo.Database;
using elbeRo.Audio;
namespace CYVATRA.Game
{
    public interface IPlayerAgent
    {
        PlayerData Player { get; }
        GameObject CachedGameObject { get; }
        Transform CachedTransform { get; }
        Rigidbody CachedRigidbody { get; }
        Buoyancy Buoyancy { get; }

        DolphinBend Bend { get; }
        DolphinBendController BendController { get; }

        IPlayerControls Controls { get; }
        IPlayerSpawner Spawner { get; }
    }

    public interface IPlayerControls
    {
        Quaternion LookRotation { get; }
        /// <summary>
        /// Settable switches, so callers can suspend rotation updates or input and later restore
        /// them.
        /// </summary>
        bool UpdateRotation { get; set; }
        bool InputEnabled { get; set; }

        void Bounce(Vector3 force);
    }

    public interface IPlayerSpawner
    {
        CostumeItem CurrentCostume { get; }
        DolphinCostume CostumeInstance { get; }
    }
}

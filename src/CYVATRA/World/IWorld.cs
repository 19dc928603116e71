/*
 * A world's id, plus a settable unlock flag and read-only visibility, mirroring ILevel.
 */
using UnityEngine;

namespace CYVATRA.World
{
    public interface IWorld
    {
        int WorldId { get; }
        bool IsUnlocked { get; set; }
        bool IsVisible { get; }
    }
}

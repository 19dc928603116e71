/*
 * Level contracts: a level's id, its unlock and visibility flags, and a controller typed to one
 * ILevel kind that holds the current show runtime.
 */
using UnityEngine;
using CYVATRA.Show;
using elbeRo.Localization;
using mp = CYVATRA.Multiplayer;

namespace CYVATRA.Level
{
    public interface ILevel
    {
        int LevelId { get; }
        bool IsUnlocked { get; set; }
        bool IsVisible { get; }
    }

    public interface ILevelController<T> where T : ILevel
    {
        T Level { get; }
        ShowRuntime CurrentShowRuntime { get; set; }
    }
}

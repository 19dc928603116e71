using UnityEngine;

namespace Host.Scenes
{
    /// <summary>
    /// What the "FreeShow" scene holds: every regular level (RegularLevelData.Scene) and every
    /// custom level plays there.
    /// </summary>
    public static class LevelScene
    {
        public const string Name = "FreeShow";

        public static void Build()
        {
            Level.Water.Build();
            Level.Dolphin.Build();
            Level.PowerUps.Build();
            Level.Camera.Build();
            Level.Stick.Build();
            Transform ui = Level.Hud.Build();
            Level.PauseMenu.Build(ui);
            Level.LevelComplete.Build(ui);
            Level.Show.Build();
            Level.CustomLevel.Build(ui);
            Level.GestureHud.Build(ui);
        }
    }
}

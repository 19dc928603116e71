namespace Host.Scenes
{
    /// <summary>
    /// What the "MultiplayerShow" scene holds (MultiplayerLevelData.Scene): all that the level
    /// scene holds, and the ghost dolphin the player races.
    /// </summary>
    public static class MultiplayerShowScene
    {
        public const string Name = "MultiplayerShow";

        public static void Build()
        {
            LevelScene.Build();
            MultiplayerShow.Ghost.Build();
        }
    }
}

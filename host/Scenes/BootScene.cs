namespace Host.Scenes
{
    /// <summary>
    /// The first scene: it holds the OBBDownloader, whose OnAwake loads "MainMenu",
    /// and the developer console.
    /// </summary>
    public static class BootScene
    {
        public static void Build()
        {
            SceneSetup.Create<OBBDownloader>("OBBDownloader");
            Boot.DeveloperConsolePart.Build();
        }
    }
}

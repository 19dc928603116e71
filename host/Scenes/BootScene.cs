namespace Host.Scenes
{
    /// <summary>
    /// The first scene: it holds only the OBBDownloader, whose OnAwake loads "MainMenu".
    /// </summary>
    public static class BootScene
    {
        public static void Build()
        {
            SceneSetup.Create<OBBDownloader>("OBBDownloader");
        }
    }
}

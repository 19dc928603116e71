namespace Host.Scenes
{
    /// <summary>
    /// The first scene: it holds the device and quality detection (QualityDetection,
    /// QualityDetectionCYVATRA), woken before anything reads ConfigGlobals, the OBBDownloader,
    /// whose OnAwake loads "MainMenu", the developer console, and the power-ups' and the audio
    /// managers, which stay.
    /// </summary>
    public static class BootScene
    {
        public static void Build()
        {
            SceneSetup.Create<QualityDetection>("QualityDetection");
            SceneSetup.Create<CYVATRA.General.QualityDetectionCYVATRA>("QualityDetectionCYVATRA");
            SceneSetup.Create<OBBDownloader>("OBBDownloader");
            Boot.DeveloperConsolePart.Build();
            Assets.PowerUpAssets.Build();
            Assets.AudioAssets.Build();
        }
    }
}

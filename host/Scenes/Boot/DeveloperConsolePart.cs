using CYVATRA.DebugConsole;

namespace Host.Scenes.Boot
{
    /// <summary>
    /// The game's developer console (an OnGUI window, kept across scenes): the backslash or caret
    /// key or seven taps in the screen's bottom-left corner open and close it.
    /// </summary>
    public static class DeveloperConsolePart
    {
        public static void Build()
        {
            SceneSetup.Create<DeveloperConsole>("DeveloperConsole");
        }
    }
}

using Host.Scenes.LevelEditor;

namespace Host.Scenes
{
    /// <summary>
    /// What the "LevelEditor" scene holds: the arena with its world camera, the editor's menu and
    /// its dialogs.
    /// </summary>
    public static class LevelEditorScene
    {
        public static void Build()
        {
            EditorStage.Build();
            EditorHud.Build();
            EditorDialogues.Build();
        }
    }
}

using UnityEngine;

namespace Host.Scenes
{
    /// <summary>
    /// What the "MainMenu" scene holds. The menus come in with the issues whose jobs use them.
    /// </summary>
    public static class MainMenuScene
    {
        public static void Build()
        {
            new GameObject("MainMenu");
            LevelEditor.ListingMenus.Build();
        }
    }
}

using CYVATRA.UI;
using CYVATRA.UI.Menu;
using Host.Scenes.MainMenu;
using UnityEngine;

namespace Host.Scenes.Level
{
    /// <summary>
    /// "PauseMenu": Continue, Options, Retry (which also ends the pause, UIPauseButton) and Main
    /// menu (which also loads "MainMenu" behind the loading screen and opens the main menu,
    /// UILoadLevel).
    /// </summary>
    public static class PauseMenu
    {
        public static void Build(Transform ui)
        {
            UIPauseMenu menu = Widgets.Menu<UIPauseMenu>("PauseMenu", ui);
            Transform t = menu.transform;
            Widgets.Text("Title", t).text = "Pause";
            GameObject retry = Caption(Widgets.Button("Retry", t));
            retry.AddComponent<UIPauseButton>().pause = false;
            GameObject mainMenu = Caption(Widgets.Button("Main menu", t));
            UILoadLevel load = mainMenu.AddComponent<UILoadLevel>();
            load.levelName = "MainMenu";
            load.loadingMenu = "LoadingScreen";
            load.menu = "MainMenu";
            menu.Set("continueButton", Caption(Widgets.Button("Continue", t)))
                .Set("optionsButton", Caption(Widgets.Button("Options", t)))
                .Set("retryButton", retry)
                .Set("mainMenuButton", mainMenu);
        }

        /// <summary>The button's name as its caption.</summary>
        internal static GameObject Caption(GameObject button)
        {
            Widgets.Text(button.name + "Label", button.transform).text = button.name;
            return button;
        }
    }
}

/*
 * On click, hides the movie bars and loads the scene named by levelName, optionally showing a
 * loading menu first. With loadingMenu set, that menu is activated and its callback immediately
 * deactivates the menu that was current at click time before starting the load; otherwise the load
 * starts at once. When the scene has loaded, LoadScene activates the follow-up menu and plays the
 * music.
 */
using UnityEngine;
using elbeRo.Legacy.NGUIExtensions.UI;
using elbeRo.UI.Window;
using elbeRo.Singleton;
using elbeRo.Audio;
using elbeRo.Utilities;

namespace CYVATRA.UI
{
    [AddComponentMenu("CYVATRA/UI/UILoadLevel")]
    public class UILoadLevel : UIBase
    {
        public string levelName;
        public AudioClip music;
        public string menu;
        public string loadingMenu = string.Empty;
        public float FadeTime = 2f;

        protected virtual void OnClick()
        {
            MovieBars.Hide();

            // An empty levelName only logs an error, although the movie bars have already been
            // hidden.
            if (string.IsNullOrEmpty(levelName))
            {
                Debug.LogError("Please define a level name to load");
            }
            else
            {
                if (!string.IsNullOrEmpty(loadingMenu))
                {
                    // Captured before ActivateMenu, so it still refers to the menu that was shown
                    // when the button was clicked.
                    elbeRo.UI.Window.Menu lastMenu = MenuManager.Instance.CurrentMenu;

                    MenuManager.Instance.ActivateMenu(loadingMenu, () =>
                    {
                        if (lastMenu)
                        {
                            MenuManager.Instance.DeactivateMenuImmediately(lastMenu);
                        }

                        LoadScene();
                    }, MenuDeactivationType.None);
                }
                else
                {
                    LoadScene();
                }
            }
        }

        protected void LoadScene()
        {
            // Chosen before the load from the current level: custom level data leads to
            // "LevelEditorNew" instead of menu. If menu is empty for a normal level, no menu is
            // activated.
            string nextMenu = (CYVATRA.Level.LevelManager.CurrentLevelController.Level is LevelEditor.Level.CustomLevelData) ? "LevelEditorNew" : menu;

            SceneUtility.LoadScene(levelName, (sceneName) =>
            {
                if (!string.IsNullOrEmpty(nextMenu))
                {
                    MenuManager.Instance.ActivateMenu(nextMenu, null, MenuDeactivationType.Deactivate);
                }

                if (music)
                {
                    // The clip is played by its name, so the audio manager must know a clip under
                    // that name.
                    AudioManager.Play(music.name);
                }
            });
        }
    }
}

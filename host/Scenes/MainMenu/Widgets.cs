using elbeRo.UI.Localization;
using UnityEngine;

namespace Host.Scenes.MainMenu
{
    /// <summary>
    /// The NGUI pieces the menus are made of, in their plainest form.
    /// </summary>
    public static class Widgets
    {
        /// <summary>A label showing the text table's entry for the key (UILocalizeLabel).</summary>
        public static UILabel Label(string name, Transform parent, string key)
        {
            UILabel label = SceneSetup.Create<UILabel>(name, parent);
            label.gameObject.AddComponent<UILocalizeLabel>()
                .Set("key", key)
                .Set("parameters", new UILocalizeLabel.UILocalizeLabelParameter[0]);
            return label;
        }

        /// <summary>A label whose text the code fills.</summary>
        public static UILabel Text(string name, Transform parent)
        {
            return SceneSetup.Create<UILabel>(name, parent);
        }

        /// <summary>A tappable object (sprite and collider), with a localized caption when a key is given.</summary>
        public static GameObject Button(string name, Transform parent, string key = null)
        {
            GameObject button = SceneSetup.Create<UISprite>(name, parent).gameObject;
            button.AddComponent<BoxCollider>();
            if (key != null) Label(name + "Label", button.transform, key);
            return button;
        }

        /// <summary>A menu, inactive until the MenuManager activates it by its name.</summary>
        public static T Menu<T>(string name, Transform parent) where T : elbeRo.UI.Window.Menu
        {
            T menu = SceneSetup.Create<T>(name, parent);
            menu.gameObject.AddComponent<UIPanel>();
            menu.gameObject.SetActive(false);
            return menu;
        }

        /// <summary>
        /// A dialog; it starts active so that its Awake registers it, then it hides itself. Its
        /// panel lies over the menus; its blocker ("Blocker", a full-screen background behind its
        /// controls) takes the touches on what it covers.
        /// </summary>
        public static T Dialog<T>(string name, Transform parent) where T : MonoBehaviour
        {
            T dialog = SceneSetup.Create<T>(name, parent);
            dialog.gameObject.AddComponent<UIPanel>().depth = 10;
            UIWidget blocker = SceneSetup.Create<UIWidget>("Blocker", dialog.transform);
            blocker.depth = -1;
            blocker.gameObject.AddComponent<BoxCollider>().size = new Vector3(Screen.width, Screen.height, 0f);
            dialog.Set("blocker", blocker.gameObject);
            return dialog;
        }

        /// <summary>The dialog's close button ("Close"), with the caption of the key.</summary>
        public static void CloseButton(MonoBehaviour dialog, string key = "OK")
        {
            dialog.Set("closeButton", Button("Close", dialog.transform, key));
        }
    }
}

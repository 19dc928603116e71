/*
 * Thin helpers over SceneSetup.Create for the NGUI pieces the editor screens use: labels,
 * fixed-size buttons, sprites, empty objects, and an extension that places a component by its
 * local position. Each helper returns what it made, so its result can go straight into a Set
 * chain.
 */
using UnityEngine;

namespace Host.Scenes.LevelEditor
{
    /// <summary>
    /// The plain NGUI pieces the level editor's screens are made of.
    /// </summary>
    internal static class Widgets
    {
        public static UILabel Label(string name, Transform parent, string text = "")
        {
            UILabel label = SceneSetup.Create<UILabel>(name, parent);
            label.text = text;
            return label;
        }

        /// <summary>A touchable object showing a text (none when text is null).</summary>
        public static GameObject Button(string name, Transform parent, string text = null)
        {
            BoxCollider box = SceneSetup.Create<BoxCollider>(name, parent);
            // Every button gets a 100 by 60 collider with zero depth, whether or not it has text.
            box.size = new Vector3(100f, 60f, 0f);
            // The label takes the button's name plus "Label", so a button named Back gets a
            // BackLabel child.
            if (text != null) Label(name + "Label", box.transform, text);
            return box.gameObject;
        }

        public static UISprite Sprite(string name, Transform parent)
        {
            return SceneSetup.Create<UISprite>(name, parent);
        }

        public static GameObject Empty(string name, Transform parent)
        {
            var go = new GameObject(name);
            // A null parent leaves the object at the scene root. Passing false keeps its local
            // position at the origin.
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        public static T At<T>(this T component, float x, float y) where T : Component
        {
            // Z is always 0. At returns the same component, so it can sit inside a Set call.
            component.transform.localPosition = new Vector3(x, y, 0f);
            return component;
        }
    }
}

using UnityEngine;

namespace Host.Scenes.Level
{
    /// <summary>
    /// The on-screen stick that the stick scheme reads, seen by the UI camera of the main menu's
    /// UI root (a world unit is a pixel there): its graphic is 200 pixels square with its bottom
    /// left corner at pixel (200, 100).
    /// </summary>
    public static class Stick
    {
        public static void Build()
        {
            int layer = LayerMask.NameToLayer("UI");
            var stick = SceneSetup.Create<UIVirtualThumbstick>("Thumbstick");
            stick.gameObject.layer = layer;
            var graphic = SceneSetup.Create<UISprite>("StickGraphic", stick.transform);
            graphic.gameObject.layer = layer;
            graphic.pivot = UIWidget.Pivot.BottomLeft;
            graphic.transform.position = new Vector3(200f - Screen.width / 2f, 100f - Screen.height / 2f, 0f);
            graphic.transform.localScale = new Vector3(200f, 200f, 1f);
            stick.stickGfx = graphic;
        }
    }
}

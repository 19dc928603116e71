using elbeRo.UI.Window;
using UnityEngine;

namespace Host.Scenes.Level
{
    /// <summary>
    /// The HUD layer that the gesture trick's board attaches to (GestureBoard.Start asks for the
    /// menu "HUD"); nothing switches it, so it shows whatever is put under it.
    /// </summary>
    public static class GestureHud
    {
        public static void Build(Transform ui)
        {
            SceneSetup.Create<Menu>("HUD", ui).gameObject.AddComponent<UIPanel>();
        }
    }
}

using System.Collections.Generic;
using CYVATRA.ThirdParty;
using CYVATRA.UI;
using elbeRo.UI.Window;
using UnityEngine;

namespace Host.Scenes.MainMenu
{
    /// <summary>
    /// What every menu of the scene hangs from: the UI root with its camera (orthographic, a world
    /// unit is a pixel, the screen's centre at the root), the MenuManager on it
    /// (so the UI stays across scene loads), the camera fade; beside it GeneralSettings with the
    /// main menu's arena and trainer, and the services the menus call (SpilCYVATRA, RewardManager).
    /// </summary>
    public static class UIRootPart
    {
        public static Transform Build()
        {
            UIRoot root = SceneSetup.Create<UIRoot>("UI Root");
            root.gameObject.AddComponent<MenuManager>();
            Camera camera = SceneSetup.Create<Camera>("UICamera", root.transform);
            camera.orthographic = true;
            camera.orthographicSize = Screen.height / 2f;
            // As NGUI makes it: it sees UI in front of and behind the root (the gesture board at z 0).
            camera.nearClipPlane = -10f;
            camera.gameObject.AddComponent<UICamera>();
            SceneSetup.Create<CameraFade>("CameraFade", root.transform);

            SceneSetup.Create<GeneralSettings>("GeneralSettings")
                .Set("arena", new GameObject("Arena"))
                .Set("trainer", new GameObject("Trainer"));
            SceneSetup.Create<SpilCYVATRA>("SpilCYVATRA");
            SceneSetup.Create<RewardManager>("RewardManager")
                .Set("allowedMenus", new List<string> { "MainMenu", "WorldSelection", "LevelSelect" })
                .Set("timeBetweenRewards", 86400f);
            return root.transform;
        }
    }
}

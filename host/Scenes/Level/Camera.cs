using UnityEngine;

namespace Host.Scenes.Level
{
    /// <summary>
    /// The main camera looking at the pool from the front, with FollowPanCYVATRA: it follows a
    /// target it is given, keeps its view inside the pool's bounds and goes back to its centre
    /// view ("CameraCenter").
    /// </summary>
    public static class Camera
    {
        public static void Build()
        {
            var center = new GameObject("CameraCenter").transform;
            center.position = new Vector3(0f, 50f, -74f);

            var camera = SceneSetup.Create<UnityEngine.Camera>("Main Camera");
            camera.tag = "MainCamera";
            camera.gameObject.AddComponent<FollowPanCYVATRA>()
                .Set("centerCamera", center)
                .Set("completeCamera", center)
                .Set("restrictionMin", new Vector2(-80f, 0f))
                .Set("restrictionMax", new Vector2(80f, 100f));
        }
    }
}

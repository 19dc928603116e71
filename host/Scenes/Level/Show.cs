using UnityEngine;

namespace Host.Scenes.Level
{
    /// <summary>
    /// The show's audience (its satisfaction decides the stars); the arena and the tricksets come
    /// from the level's data when the show spawns them. It comes after the HUD, so that it is
    /// still there while the HUD's audience bonus is torn down with the scene.
    /// </summary>
    public static class Show
    {
        public static void Build()
        {
            SceneSetup.Create<CYVATRA.Show.Audience>("Audience");
        }
    }
}

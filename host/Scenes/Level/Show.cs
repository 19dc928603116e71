using UnityEngine;

namespace Host.Scenes.Level
{
    /// <summary>
    /// The show's audience (its satisfaction decides the stars); the arena and the tricksets come
    /// from the level's data when the show spawns them.
    /// </summary>
    public static class Show
    {
        public static void Build()
        {
            SceneSetup.Create<CYVATRA.Show.Audience>("Audience");
        }
    }
}

using System.Collections.Generic;
using CYVATRA.Level;
using CYVATRA.Show;
using CYVATRA.Show.Tricks;
using CYVATRA.UI;
using CYVATRA.World;
using Host.Scenes;
using UnityEngine;
using UnityEngine.Hosting;

namespace Host.Assets
{
    /// <summary>
    /// What the levels play: the arenas of a world (one per show type) and each level's tricksets.
    /// A trick is a hoop: an Objective worth 100 points with a trigger box, an Obstacle that fades
    /// when it is done, and a target indicator on the HUD while it is active. Every level has two
    /// tricksets: a hoop to the dolphin's right (a level's id moves it a little), then two hoops
    /// in a row on the way back.
    /// </summary>
    public static class LevelAssets
    {
        private static GameObject indicatorPrefab;

        /// <summary>A world's arenas: the regular one and the event one.</summary>
        public static List<ArenaSettings> Arenas(string world)
        {
            using (Engine.Assets())
            {
                return new List<ArenaSettings>
                {
                    new ArenaSettings { type = ShowType.RegularShow, arenaPrefab = Arena(world + "Arena") },
                    new ArenaSettings { type = ShowType.EventShow, arenaPrefab = Arena(world + "EventArena") },
                };
            }
        }

        /// <summary>The level's tricksets, in the order they are played.</summary>
        public static List<Trickset> Tricksets(int levelId)
        {
            using (Engine.Assets())
            {
                if (!indicatorPrefab) indicatorPrefab = Indicator();
                // Just under the water's surface (y 30), where the dolphin swims.
                const float y = 29.5f;
                return new List<Trickset>
                {
                    Trickset("Trickset" + levelId + "-1", Hoop(1, new Vector3(14f + levelId, y, 0f))),
                    Trickset("Trickset" + levelId + "-2", Hoop(2, new Vector3(16f, y, 0f)), Hoop(3, new Vector3(10f, y, 0f))),
                };
            }
        }

        private static GameObject Arena(string name)
        {
            var arena = new GameObject(name);
            SceneSetup.Create<ArenaProp>("Stands", arena.transform);
            return arena;
        }

        private static Trickset Trickset(string name, params TricksetElement[] tricks)
        {
            return SceneSetup.Create<ObstacleTrickset>(name).Set("trickPrefabs", new List<TricksetElement>(tricks));
        }

        internal static TricksetElement Hoop(int id, Vector3 position)
        {
            var hoop = new GameObject("Hoop" + id);
            hoop.AddComponent<BoxCollider>().isTrigger = true;
            hoop.GetComponent<BoxCollider>().size = new Vector3(4f, 4f, 8f);
            hoop.AddComponent<Objective>().Set("description", "Hoop").Set("points", 100);
            hoop.AddComponent<Obstacle>().id = id;
            hoop.AddComponent<ObjectiveEffects>();
            hoop.AddComponent<AddTargetIndicator>().Set("prefab", indicatorPrefab);
            hoop.AddComponent<ObjectiveTrigger>();
            return new TricksetElement { Prefab = hoop, Position = position };
        }

        /// <summary>The HUD's marker for an active trick: an icon and the arrow pointing to it.</summary>
        private static GameObject Indicator()
        {
            UITargetIndicator indicator = SceneSetup.Create<UITargetIndicator>("TargetIndicator");
            indicator.Set("arrow", SceneSetup.Create<UISprite>("Arrow", indicator.transform))
                .Set("indicator", SceneSetup.Create<UISprite>("Icon", indicator.transform));
            return indicator.gameObject;
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using CYVATRA.Game.Dolphin;
using CYVATRA.Level;
using CYVATRA.Show.Tricks;
using CYVATRA.Tutorial;
using elbeRo.Database;
using elbeRo.Rendering;
using Host.Scenes;
using UnityEngine;
using UnityEngine.Hosting;

namespace Host.Assets
{
    /// <summary>
    /// The gesture trick and the tutorial in the levels that have them. The Harbour's first show
    /// opens with the gesture trick (GMGTrickset): a board at the UI camera's centre (a UI unit
    /// is a pixel; the board is shown three times its size) where the player traces a line, then
    /// a circle, each danced as a backflip; the pointer following the finger collects the points.
    /// The Lagoon's first show is the tutorial (RegularLevelItem counts it so): its first
    /// trickset also holds GestureAction with two spots in a row to the dolphin's right, which
    /// a swipe to the right crosses in order.
    /// </summary>
    public static class GestureAssets
    {
        public static void Register()
        {
            using (Engine.Assets())
            {
                RegularLevelData harbour = Level(4);
                harbour.orderedTricksets[0] = SceneSetup.Create<GMGTrickset>("GestureTrickset")
                    .Set("gmgPrefab", Board())
                    .Set("gestures", new[]
                    {
                        new Gesture { type = GestureType.HorizontalLine, dance = DanceType.Backflip },
                        new Gesture { type = GestureType.Circle, dance = DanceType.Backflip },
                    });

                var tutorial = (ObstacleTrickset)Level(1).orderedTricksets[0];
                tutorial.TrickPrefabs.Add(new TricksetElement { Prefab = Tutorial(), Position = new Vector3(0f, 29.5f, 0f) });
            }
        }

        /// <summary>A level of the registered LevelDatabase (asked before the game has looked the databases up).</summary>
        private static RegularLevelData Level(int id)
        {
            var databases = ShopAssets.Field<List<AbstractObjectDatabase>>(Resources.Load<RuntimeDatabaseManager>("RuntimeDatabaseManager"), "databases");
            return (RegularLevelData)databases.OfType<LevelDatabase>().First().FindFirst(level => ((AbstractLevelData)level).LevelId == id);
        }

        private static GameObject Board()
        {
            var board = new GameObject("GestureBoard");
            board.AddComponent<MeshFilter>();
            board.AddComponent<MeshRenderer>();
            board.AddComponent<GestureShapeRenderer>();
            board.AddComponent<Objective>().Set("description", "Gesture");

            var pointer = SceneSetup.Create<GesturePointer>("Pointer", board.transform);
            pointer.tag = "Pointer";
            pointer.gameObject.AddComponent<SphereCollider>().radius = 10f;
            pointer.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            pointer.trailPrefab = Trail();

            GestureBoard gestures = board.AddComponent<GestureBoard>();
            gestures.gesturePointer = pointer;
            gestures.gestureSuccess = new GameObject("GestureSuccess");
            gestures.PointCollectEffect = new GameObject("PointEffect");
            gestures.onCollectedSound = new AudioClip { name = "collect" };
            return board;
        }

        private static GameObject Tutorial()
        {
            var tutorial = SceneSetup.Create<GestureAction>("Tutorial");
            var spots = new GameObject[2];
            for (int i = 0; i < spots.Length; i++)
            {
                spots[i] = new GameObject("Spot" + (i + 1));
                spots[i].transform.SetParent(tutorial.transform, false);
                spots[i].transform.localPosition = new Vector3(8f + 9f * i, 0f, 0f);
                spots[i].AddComponent<BoxCollider>().isTrigger = true;
                spots[i].GetComponent<BoxCollider>().size = new Vector3(6f, 4f, 2f);
                spots[i].AddComponent<TriggerIndicator>();
            }
            tutorial.gestures = new[] { new GestureInfo { triggerObjects = spots } };
            tutorial.successClip = AudioClip.Create("tutorial_success", 44100, 1, 44100, false);
            tutorial.trailPrefab = Trail();
            return tutorial.gameObject;
        }

        private static GameObject Trail()
        {
            var trail = new GameObject("GestureTrail");
            trail.AddComponent<ExtendedTrailRenderer>();
            return trail;
        }
    }
}

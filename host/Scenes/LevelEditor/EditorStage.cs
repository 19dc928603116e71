using CYVATRA.LevelEditor;
using UnityEngine;

namespace Host.Scenes.LevelEditor
{
    /// <summary>
    /// The editor's arena, laid out as the level is played (the water line at 30 m, where the
    /// dolphin swims), seen by the world camera 10 m above and below the water line, 54 screen
    /// pixels to the metre, the screen's centre at x 0: a parent per trickset for the placed
    /// tricks, and the areas tricks may be placed in: water below, the water surface, air above
    /// 31.5 m, and the spot on the surface the tutorial asks for (x 11).
    /// </summary>
    public static class EditorStage
    {
        public static void Build()
        {
            Arena arena = SceneSetup.Create<Arena>("Arena");
            var tricksets = new Transform[4];
            for (int i = 0; i < tricksets.Length; i++)
            {
                tricksets[i] = Widgets.Empty("Trickset" + (i + 1), arena.transform).transform;
            }
            arena.Set("tricksets", tricksets);

            GameObject areas = Widgets.Empty("Areas", arena.transform);
            Area(areas.transform, "Water", LevelEditorAreaFlag.Water, new Vector3(0f, 24f), new Vector3(40f, 9f, 2f));
            Area(areas.transform, "WaterSurface", LevelEditorAreaFlag.WaterSurface, new Vector3(0f, 30f), new Vector3(40f, 2f, 2f));
            Area(areas.transform, "Air", LevelEditorAreaFlag.Air, new Vector3(0f, 36f), new Vector3(40f, 9f, 2f));
            Area(areas.transform, "TutorialSpot", LevelEditorAreaFlag.Tutorial, new Vector3(11f, 30f), new Vector3(3f, 2f, 2f));

            Camera arenaCamera = SceneSetup.Create<Camera>("WorldCamera");
            arenaCamera.orthographic = true;
            arenaCamera.orthographicSize = 10f;
            arenaCamera.transform.position = new Vector3(0f, 30f, -20f);
            Camera objectCamera = SceneSetup.Create<Camera>("ObjectCamera", arenaCamera.transform);
            objectCamera.orthographic = true;
            objectCamera.orthographicSize = 10f;
            arenaCamera.gameObject.AddComponent<WorldCamera>().Set("arenaCamera", arenaCamera).Set("objectCamera", objectCamera);
        }

        private static void Area(Transform parent, string name, LevelEditorAreaFlag flag, Vector3 position, Vector3 size)
        {
            BoxCollider box = SceneSetup.Create<BoxCollider>(name, parent);
            box.transform.localPosition = position;
            box.size = size;
            box.isTrigger = true;
            GameObject highlight = Widgets.Empty(name + "Highlight", box.transform);
            highlight.SetActive(false);
            box.gameObject.AddComponent<PlaceableArea>().Set("areaFlag", flag).Set("highlight", highlight);
        }
    }
}

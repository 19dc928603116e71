using System.Collections.Generic;
using CYVATRA.LevelEditor.Conditions;
using CYVATRA.LevelEditor.Show.Actions;
using CYVATRA.Shared.Conditions;
using CYVATRA.Show;
using CYVATRA.Show.Actions;
using CYVATRA.Show.Conditions;
using elbeRo.StateMachine;
using elbeRo.StateMachine.Actions.UI;
using elbeRo.StateMachine.Conditions;
using elbeRo.StateMachine.Parameters;
using TypeReferences;
using CYVATRA.Game;
using CYVATRA.Level;
using CYVATRA.LevelEditor;
using CYVATRA.LevelEditor.Level;
using CYVATRA.LevelEditor.Tricks;
using CYVATRA.LevelEditor.World;
using CYVATRA.Shop.Packages.Unlockables;
using CYVATRA.Show.Tricks;
using CYVATRA.UI.World;
using CYVATRA.World;
using elbeRo.Database;
using elbeRo.Legacy.NGUIExtensions.Base;
using elbeRo.Localization;
using Host.Scenes;
using UnityEngine;
using UnityEngine.Hosting;
using static Host.Assets.ShowAssets;

namespace Host.Assets
{
    /// <summary>
    /// The level editor's assets: the "LevelEditorSettings" asset with one trick of each kind, and
    /// the editor's world holding the custom level that saved levels are played as.
    /// </summary>
    public static class LevelEditorAssets
    {
        /// <summary>World id of the editor's entry in the world selection.</summary>
        public const int EditorWorldId = 100;

        public static void Register()
        {
            using (Engine.Assets())
            {
                var atlas = new GameObject("LevelEditorAtlas").AddComponent<UIAtlas>();
                atlas.texture = new Texture2D(256, 256);
                var outline = new Material(Shader.Find("Outlined"));
                outline.SetColor("_OutlineColor", new Color(1f, 1f, 1f, 0f));
                outline.SetColor("_HighlightColor", new Color(1f, 0.9f, 0.2f, 0f));

                const LevelEditorAreaFlag Surface = LevelEditorAreaFlag.WaterSurface | LevelEditorAreaFlag.GapLeftSurface | LevelEditorAreaFlag.GapRightSurface;
                const LevelEditorAreaFlag Air = LevelEditorAreaFlag.Air | LevelEditorAreaFlag.GapLeftAir | LevelEditorAreaFlag.GapRightAir;
                var tricks = new List<TrickData>
                {
                    Trick<TrickData>(10, "Ball", atlas, Surface | Air, false, true),
                    Trick<DonutPile>(1, "Donuts", atlas, Air, false, true),
                    Trick<BarrelIsland>(2, "BarrelIsland", atlas, Surface, true, true)
                        .Set("barrelPrefab", Placeholder("Barrel")).Set("barrelScale", Vector3.one)
                        .Set("barrelOffsets", new List<Vector3> { new Vector3(-1, 1, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0) }),
                    Trick<BowlingPlatform>(3, "Bowling", atlas, Surface, true, true)
                        .Set("pinPrefab", Placeholder("Pin"))
                        .Set("pinOffsets", new List<Vector3> { new Vector3(-1, 1, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0) }),
                    Trick<WaterSprinkler>(4, "Sprinkler", atlas, Surface, true, true)
                        .Set("ballPrefab", Placeholder("SprinklerBall")).Set("ballPosition", new Vector3(0, 3, 0)),
                    Trick<WeightBalance>(5, "Weight", atlas, Air, false, false).Set("snappingOffset", new Vector3(0, 0.5f, 0)),
                };

                var worlds = new List<Settings.WorldImage>();
                for (int i = 1; i <= 2; i++)
                {
                    worlds.Add(new Settings.WorldImage { name = "World" + i, worldIcon = Sprite(atlas, "World" + i) });
                }

                Settings settings = ScriptableObject.CreateInstance<Settings>()
                    .Set("tricks", tricks)
                    .Set("worlds", worlds)
                    .Set("cloudService", Settings.CloudService.Parse)
                    .Set("useAdForLevelCreation", true)
                    .Set("levelBaseHeight", 30f)
                    .Set("maximumLoadingTime", 3f)
                    .Set("editorObjectPositionOffset", new Vector3(0f, 0f, -1f))
                    .Set("coloredOutlineMaterial", outline)
                    .Set("coinCollectObjective", Placeholder("CoinCollectObjective"))
                    .Set("audioDuckingCurve", AnimationCurve.Linear(0f, 1f, 1f, 0.3f))
                    .Set("audioUnduckingCurve", AnimationCurve.Linear(0f, 0.3f, 1f, 1f))
                    .Set("editModeShow", Show("EditModeShow", true));
                foreach (string field in new[] { "shareButton", "shareDialogMessage", "shareDialogUnfinishedMessage", "shareFailedDialogTitle", "shareFailedDialogMessage", "tutorialPlaceObject", "tutorialPlayTestMode", "tutorialSelectObject", "tutorialDeleteObject", "tutorialTricksets", "tutorialShareLevel", "currentTricksetLoca", "invalidTricksetsLoca" })
                {
                    settings.Set(field, new LocalizationSelector("LevelEditor." + field));
                }
                Engine.RegisterResource("LevelEditorSettings", settings);

                // The custom level: four obstacle tricksets that a loaded level fills.
                var tricksets = new List<Trickset>();
                for (int i = 1; i <= 4; i++)
                {
                    tricksets.Add(new GameObject("CustomTrickset" + i).AddComponent<ObstacleTrickset>());
                }
                CustomLevelData customLevel = ScriptableObject.CreateInstance<CustomLevelData>().Set("orderedTricksets", tricksets);
                customLevel.name = "CustomLevel";

                LevelEditorWorld world = ScriptableObject.CreateInstance<LevelEditorWorld>()
                    .Set("worldId", EditorWorldId)
                    .Set("id", "LevelEditorWorld")
                    .Set("isVisible", true)
                    .Set("unlockType", UnlockType.Custom)
                    .Set("uiPrefab", WorldAssets.ItemPrefab<WorldItem>("LevelEditor").gameObject)
                    .Set("customLevel", customLevel)
                    .Set("unlockMessageLoca", new LocalizationSelector("LevelEditor.Locked"))
                    .Set("unlockWorldLoca", new LocalizationSelector("LevelEditor.Locked"));
                world.name = "LevelEditorWorld";
                AddWorld(world);
                // The level whose star opens the editor: the first of the first world.
                LevelWorld first = Worlds().Find(w => w.WorldId == 1) as LevelWorld;
                world.Set("unlockRequirement", first != null ? first.LevelDataList[0] as RegularLevelData : null);
                Database<ShowDatabase, ShowSettings>().Add(Show("CustomShow", false));
            }
        }

        /// <summary>Adds the world to the world database.</summary>
        public static void AddWorld(AbstractWorld world)
        {
            Worlds().Add(world);
        }

        private static List<AbstractWorld> Worlds()
        {
            return Database<WorldDatabase, AbstractWorld>();
        }

        /// <summary>The asset list of the database of that type, created when there is none yet.</summary>
        private static List<TAsset> Database<TDatabase, TAsset>() where TDatabase : AbstractGenericObjectDatabase<TAsset> where TAsset : ScriptableObject, IIdAsset
        {
            var manager = Resources.Load<RuntimeDatabaseManager>("RuntimeDatabaseManager");
            var databases = ShopAssets.Field<List<AbstractObjectDatabase>>(manager, "databases");
            AbstractObjectDatabase database = databases.Find(d => d is TDatabase);
            if (database == null)
            {
                database = ScriptableObject.CreateInstance<TDatabase>();
                databases.Add(database);
            }
            return ShopAssets.Field<List<TAsset>>(database, "assets");
        }

        /// <summary>
        /// A custom level's show: Load (the level's scene) → Arena (arena, "CustomLevelHUD") →
        /// Trickset → Clear → the next trickset, or once all are played Finish. Played from a
        /// list, Finish saves the result and opens "CustomLevelComplete", then the show stops. In
        /// the editor's test (testMode), Finish saves the result and FinishTestModeShow asks what
        /// next; the answer names the scene and menu that Leave goes to before the show stops.
        /// </summary>
        private static ShowSettings Show(string name, bool testMode)
        {
            var controller = ScriptableObject.CreateInstance<StateMachineController>();
            controller.name = name;
            var machine = ScriptableObject.CreateInstance<SerializedStateMachine>();
            machine.name = "Show";
            controller.SetGraph(machine);

            SerializedState load = machine.AddState("Load");
            Add<DeactivateMenu>(load).Set("menuName", string.Empty);
            Add<LoadLevelScene>(load);
            SerializedState arena = machine.AddState("Arena");
            Add<SpawnArena>(arena);
            Add<ActivateMenu>(arena).Set("menuName", "CustomLevelHUD");
            SerializedState trickset = machine.AddState("Trickset");
            Add<SpawnNextTrickset>(trickset);
            SerializedState clear = machine.AddState("Clear");
            Add<ClearTrickset>(clear);
            SerializedState finish = machine.AddState("Finish");
            Add<FinishLevel>(finish);
            SerializedState end = machine.AddState("End");
            Add<StopShow>(end);

            When<WaitForFinish>(load.AddTransition(arena));
            arena.AddTransition(trickset);
            When<TricksetFinished>(When<WaitForFinish>(trickset.AddTransition(clear)));
            When<HasNextTrickset>(When<WaitForFinish>(clear.AddTransition(trickset)));
            When<AllTricksetsPlayed>(When<WaitForFinish>(clear.AddTransition(finish)));
            if (testMode)
            {
                controller.AddParameter("NextScene", ParameterType.String, string.Empty);
                controller.AddParameter("NextMenu", ParameterType.String, string.Empty);
                var next = Add<FinishTestModeShow>(finish).Set("nextMenu", Linked("NextMenu")).Set("nextScene", Linked("NextScene"));
                SerializedState leave = machine.AddState("Leave");
                Add<LeaveShow>(leave).Set("scene", Linked("NextScene")).Set("menu", Linked("NextMenu"));
                When<WaitForFinish>(finish.AddTransition(leave));
                When<WaitForFinish>(leave.AddTransition(end));
            }
            else
            {
                Add<DeactivateMenu>(finish).Set("menuName", "CustomLevelHUD");
                Add<ActivateMenu>(finish).Set("menuName", "CustomLevelComplete");
                finish.AddTransition(end);
            }

            ShowSettings show = ScriptableObject.CreateInstance<ShowSettings>()
                .Set("id", name)
                .Set("stateMachine", controller)
                .Set("levelType", new ClassTypeReference(typeof(CustomLevelData)));
            show.name = name;
            return show;
        }

        private static StringParameter Linked(string parameter)
        {
            var value = new StringParameter();
            value.Link(parameter);
            return value;
        }

        private static SerializedStateTransition When<T>(SerializedStateTransition transition) where T : SerializedCondition
        {
            T condition = ScriptableObject.CreateInstance<T>();
            if (condition is AllTricksetsPlayed) condition.Set("equals", new BoolParameter(true));
            transition.AddCondition(condition);
            return transition;
        }

        private static T Trick<T>(int id, string name, UIAtlas atlas, LevelEditorAreaFlag areas, bool snapping, bool isTrick) where T : TrickData
        {
            T trick = ScriptableObject.CreateInstance<T>()
                .Set("id", id)
                .Set("editorTrickPrefab", EditorPrefab(name))
                .Set("image", Sprite(atlas, name))
                .Set("editorCollisionBounds", new Vector2(100f, 100f))
                .Set("maximumAmount", 3)
                .Set("allowedPlacementAreas", areas)
                .Set("enableSurfaceSnapping", snapping)
                .Set("isTrick", isTrick)
                .Set("trickPrefab", PlayPrefab(name + "Trick", id));
            trick.name = name;
            return trick;
        }

        /// <summary>The object shown in the editor's arena: a mesh with an outline, and a trigger
        /// that meets the arena's placeable areas and other tricks.</summary>
        private static GameObject EditorPrefab(string name)
        {
            var go = new GameObject(name);
            var mesh = new GameObject("Mesh");
            mesh.transform.SetParent(go.transform, false);
            mesh.AddComponent<MeshRenderer>().materials = new[] { new Material(Shader.Find("Standard")) };
            var box = go.AddComponent<BoxCollider>();
            box.size = new Vector3(2f, 2f, 2f);
            box.isTrigger = true;
            go.AddComponent<Rigidbody>().isKinematic = true;
            go.AddComponent<TrickWorldItem>().Set("meshes", new[] { mesh });
            return go;
        }

        /// <summary>What the trick is in the show: an objective worth 100 points that the dolphin
        /// completes by swimming or jumping through it.</summary>
        private static GameObject PlayPrefab(string name, int id)
        {
            var trick = new GameObject(name);
            BoxCollider box = trick.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(4f, 4f, 8f);
            trick.AddComponent<Objective>().Set("description", name).Set("points", 100);
            trick.AddComponent<Obstacle>().id = id;
            trick.AddComponent<ObjectiveEffects>();
            trick.AddComponent<ObjectiveTrigger>();
            return trick;
        }

        private static GameObject Placeholder(string name)
        {
            return new GameObject(name);
        }

        private static SerializedSprite Sprite(UIAtlas atlas, string name)
        {
            atlas.spriteList.Add(new UISpriteData { name = name, width = 100, height = 100 });
            return new SerializedSprite { atlas = atlas, spriteName = name };
        }
    }
}

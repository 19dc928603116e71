using System.Collections.Generic;
using System.IO;
using CYVATRA.Game.Costumes;
using CYVATRA.Multiplayer;
using CYVATRA.Multiplayer.Actions;
using CYVATRA.Multiplayer.Level;
using CYVATRA.Shared.Conditions;
using CYVATRA.Show;
using CYVATRA.Show.Actions;
using CYVATRA.Show.Conditions;
using CYVATRA.Show.Tricks;
using CYVATRA.Shop.Packages.Unlockables;
using CYVATRA.World;
using elbeRo.StateMachine;
using elbeRo.StateMachine.Actions.UI;
using elbeRo.StateMachine.Conditions;
using elbeRo.StateMachine.Parameters;
using Host.Scenes;
using Newtonsoft.Json;
using TypeReferences;
using UnityEngine;
using UnityEngine.Hosting;
using static Host.Assets.ShowAssets;

namespace Host.Assets
{
    /// <summary>
    /// The multiplayer world (open from the start) and its level "Party": two tricksets with a
    /// hoop on each side (a low one, then a high one, both on the arc of one leap from the
    /// water), the sides' spawn points above the water at x = -15 and 15, and for each side a
    /// default ghost recording, a GhostData JSON TextAsset of the current
    /// Multiplayer.Settings.Version: "Flipper" on the left leaps through both hoops (score 200),
    /// "Splash" on the right only through the low one (score 100). Ghosts saved on this device
    /// (Ghosts/*.json, Utilities.SaveNewGhostData) take the place of their side's default, as the
    /// studio imported its recordings.
    /// </summary>
    public static class MultiplayerAssets
    {
        /// <summary>
        /// The multiplayer settings: both dolphins go to their spawns before every trickset.
        /// </summary>
        public static void Register()
        {
            Engine.RegisterResource("MultiplayerSettings", ScriptableObject.CreateInstance<Settings>().Set("prepareTricksets", true));
        }

        public static MultiplayerWorld World()
        {
            MultiplayerLevelData level = ScriptableObject.CreateInstance<MultiplayerLevelData>()
                .Set("id", "Party").Set("unlockType", UnlockType.InitiallyOwned).Set("isVisible", true)
                .Set("arenaSettings", LevelAssets.Arenas("Party")[0])
                .Set("orderedTricksets", Tricksets())
                .Set("defaultGhostsLeft", Ghosts(Side.Left, "Flipper", 1, 48f, 200))
                .Set("defaultGhostsRight", Ghosts(Side.Right, "Splash", 0, 40f, 100));
            level.name = "Party";

            MultiplayerWorld world = ScriptableObject.CreateInstance<MultiplayerWorld>()
                .Set("id", "Multiplayer").Set("unlockType", UnlockType.InitiallyOwned).Set("isVisible", true)
                .Set("worldId", 50)
                .Set("uiPrefab", WorldAssets.ItemPrefab<CYVATRA.UI.World.WorldItem>("Multiplayer").gameObject)
                .Set("levelDataList", new List<MultiplayerLevelData> { level });
            world.name = "Multiplayer";
            return world;
        }

        /// <summary>
        /// The show of every MultiplayerLevelData, as the editor would draw its state machine:
        /// Load (leave the current menu, load "MultiplayerShow") → Arena (arena, audience, HUD, the
        /// ghost for the other side, a new recording of the player) → Countdown (the party's, 3 s)
        /// → Trickset (both dolphins in the water, at their spawns, the next trickset) → Race (the
        /// player's path recorded, the trickset's 15 s timer, until its hoops are done or time is
        /// up) → Clear (the path into the recording, tricks gone) → back to Trickset while there is
        /// one, else Finish (the ghost's recorded score, the player's recording saved, result, HUD
        /// out, "LevelComplete" in) → End.
        /// </summary>
        public static ShowSettings Show()
        {
            var controller = ScriptableObject.CreateInstance<StateMachineController>();
            controller.name = "MultiplayerShow";
            var machine = ScriptableObject.CreateInstance<SerializedStateMachine>();
            machine.name = "Show";
            controller.SetGraph(machine);
            controller.AddParameter("ghost", ParameterType.Instance);
            controller.AddParameter("recording", ParameterType.Instance);
            controller.AddParameter("tricksetRecording", ParameterType.Instance);
            controller.AddParameter("tricksetIndex", ParameterType.Int);

            SerializedState load = machine.AddState("Load");
            Add<DeactivateMenu>(load).Set("menuName", string.Empty);
            Add<LoadLevelScene>(load);

            SerializedState arena = machine.AddState("Arena");
            Add<SpawnArena>(arena);
            Add<ActivateMenu>(arena).Set("menuName", "UIHUDMenu");
            Link(Add<LoadGhostData>(arena), "result", "ghost");
            Link(Add<CreateNewGhostData>(arena), "ghostRecording", "recording");

            SerializedState countdown = machine.AddState("Countdown");
            Add<Countdown>(countdown);

            SerializedState trickset = machine.AddState("Trickset");
            Add<SpawnNextTrickset>(trickset);

            SerializedState race = machine.AddState("Race");
            Link(Link(Add<RecordGhostTrickset>(race), "recording", "tricksetRecording"), "tricksetIndex", "tricksetIndex");
            ShopAssets.Field<IntParameter>(Add<TricksetCountdown>(race), "time").Value = 15;

            SerializedState clear = machine.AddState("Clear");
            Link(Link(Link(Add<AddRecordingToGhostData>(clear), "ghostData", "recording"), "recording", "tricksetRecording"), "tricksetIndex", "tricksetIndex");
            Add<ClearTrickset>(clear);

            SerializedState finish = machine.AddState("Finish");
            Link(Add<FinishRace>(finish), "ghostData", "recording");
            Add<FinishLevel>(finish);
            Add<DeactivateMenu>(finish).Set("menuName", "UIHUDMenu");
            Add<ActivateMenu>(finish).Set("menuName", "LevelComplete");

            SerializedState end = machine.AddState("End");
            Add<StopShow>(end);

            When<WaitForFinish>(load.AddTransition(arena));
            arena.AddTransition(countdown);
            When<WaitForFinish>(countdown.AddTransition(trickset));
            When<WaitForFinish>(trickset.AddTransition(race));
            When<TricksetFinished>(race.AddTransition(clear));
            When<HasNextTrickset>(When<WaitForFinish>(clear.AddTransition(trickset)));
            When<WaitForFinish>(clear.AddTransition(finish));
            finish.AddTransition(end);

            ShowSettings show = ScriptableObject.CreateInstance<ShowSettings>()
                .Set("id", "MultiplayerShow")
                .Set("stateMachine", controller)
                .Set("levelType", new ClassTypeReference(typeof(MultiplayerLevelData)));
            show.name = "MultiplayerShow";
            return show;
        }

        /// <summary>Links an action's parameter field to a parameter of the show's machine.</summary>
        private static T Link<T>(T action, string field, string parameter) where T : SerializedAction
        {
            ShopAssets.Field<AbstractParameter>(action, field).Link(parameter);
            return action;
        }

        private static List<Trickset> Tricksets()
        {
            using (Engine.Assets())
            {
                return new List<Trickset>
                {
                    Trickset("PartyTrickset1", 1, new Vector3(11f, 35f, 0f)),
                    Trickset("PartyTrickset2", 3, new Vector3(8f, 48f, 0f)),
                };
            }
        }

        /// <summary>A hoop on each side, the left one at x mirrored.</summary>
        private static Trickset Trickset(string name, int id, Vector3 right)
        {
            return SceneSetup.Create<MultiplayerTrickset>(name).Set("trickPrefabs", new List<TricksetElement>
            {
                LevelAssets.Hoop(id, new Vector3(-right.x, right.y, right.z)),
                LevelAssets.Hoop(id + 1, right),
            });
        }

        /// <summary>
        /// The side's ghosts saved on this device, else its default, which makes the same jump in
        /// every trickset, as high as apex.
        /// </summary>
        private static List<TextAsset> Ghosts(Side side, string username, int costumeId, float apex, int score)
        {
            var ghosts = new List<TextAsset>();
            string folder = Path.Combine(Application.persistentDataPath, "Ghosts");
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder, "*.json"))
                {
                    TextAsset saved = Text(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file));
                    GhostData data = Utilities.LoadGhostData(saved);
                    if (data != null && data.Side == side) ghosts.Add(saved);
                }
            }
            if (ghosts.Count > 0) return ghosts;

            GhostTricksetRecording jump = Jump(side == Side.Left ? -1f : 1f, apex);
            var ghost = new GhostData
            {
                CostumeId = costumeId,
                Speed = 2f,
                AirTime = 1.5f,
                Side = side,
                MultiplayerVersion = Settings.Version,
                Username = username,
                Equip = new EquipRecord(),
                Score = score,
                TricksetData = new List<GhostTricksetRecording> { jump, jump },
            };
            ghosts.Add(Text("Ghost_Party_" + side + "_" + username, JsonConvert.SerializeObject(ghost)));
            return ghosts;
        }

        /// <summary>
        /// From the spawn (x = 15, mirrored by side) down into the water, then a leap through the
        /// low hoop's place, as high as apex (48 reaches the high hoop), towards the middle.
        /// </summary>
        private static GhostTricksetRecording Jump(float side, float apex)
        {
            float[,] path =
            {
                { 15f, 40f, 0f }, { 15f, 27f, 1f }, { 14f, 21f, 2f }, { 13f, 30f, 2.5f }, { 11f, 36f, 3f },
                { 9.5f, apex - 4f, 3.5f }, { 8f, apex, 4f }, { 6.5f, apex - 3f, 4.5f }, { 5f, 33f, 5.2f }, { 4.5f, 25f, 6f },
            };
            var recording = new GhostTricksetRecording { TimePoints = new List<TimePoint>() };
            for (int i = 0; i < path.GetLength(0); i++) recording.TimePoints.Add(new TimePoint(new Vector3(path[i, 0] * side, path[i, 1]), path[i, 2]));
            return recording;
        }

        private static TextAsset Text(string name, string text)
        {
            return new TextAsset(text) { name = name };
        }
    }
}

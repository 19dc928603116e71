using System.Collections.Generic;
using CYVATRA.Level;
using CYVATRA.Shared.Conditions;
using CYVATRA.Show;
using CYVATRA.Show.Actions;
using CYVATRA.Show.Conditions;
using elbeRo.StateMachine;
using elbeRo.StateMachine.Actions.UI;
using elbeRo.StateMachine.Conditions;
using elbeRo.StateMachine.Conditions.Parameter;
using elbeRo.StateMachine.Parameters;
using Host.Scenes;
using TypeReferences;
using UnityEngine;

namespace Host.Assets
{
    /// <summary>
    /// The show database: one show for every RegularLevelData (regular and event shows alike, as
    /// ShowDatabase.GetShow picks by the level's type). Its state machine, as the editor would draw
    /// it: Load (leave the current menu, load the level's scene) → Arena (arena, audience, HUD, power-ups, until their dialog is closed) →
    /// Trickset (next trickset, until all its objectives are done; a trickset holding the tutorial
    /// goes on to Tutorial, until its trigger InputSuccessful is set) → Clear (audience bonus, tricks
    /// gone) → back to Trickset while there is one, else Finish (result, save, unlock, event, HUD
    /// out, "LevelComplete" in) → End (the show stops and its level controller is disposed).
    /// </summary>
    public static class ShowAssets
    {
        public static void Register()
        {
            ShowSettings show = ScriptableObject.CreateInstance<ShowSettings>()
                .Set("id", "RegularShow")
                .Set("stateMachine", RegularShow())
                .Set("levelType", new ClassTypeReference(typeof(RegularLevelData)));
            show.name = "RegularShow";
            FrameworkAssets.AddDatabase(ScriptableObject.CreateInstance<ShowDatabase>().Set("assets", new List<ShowSettings> { show, MultiplayerAssets.Show() }));
        }

        private static StateMachineController RegularShow()
        {
            var controller = ScriptableObject.CreateInstance<StateMachineController>();
            controller.name = "RegularShow";
            var machine = ScriptableObject.CreateInstance<SerializedStateMachine>();
            machine.name = "Show";
            controller.SetGraph(machine);
            // Set by the tutorial's GestureAction once the player's swipe did what it asked.
            controller.AddParameter("InputSuccessful", ParameterType.Trigger);

            SerializedState load = machine.AddState("Load");
            Menu<DeactivateMenu>(load, string.Empty);
            Add<LoadLevelScene>(load);

            SerializedState arena = machine.AddState("Arena");
            Add<SpawnArena>(arena);
            Menu<ActivateMenu>(arena, "UIHUDMenu");
            Add<OfferPowerUps>(arena);

            SerializedState trickset = machine.AddState("Trickset");
            Add<SpawnNextTrickset>(trickset);

            // The tutorial's trickset goes on only once its GestureAction has set the trigger.
            SerializedState tutorial = machine.AddState("Tutorial");

            SerializedState clear = machine.AddState("Clear");
            Add<ClearTrickset>(clear);

            SerializedState finish = machine.AddState("Finish");
            Add<FinishLevel>(finish);
            Menu<DeactivateMenu>(finish, "UIHUDMenu");
            Menu<ActivateMenu>(finish, "LevelComplete");

            SerializedState end = machine.AddState("End");
            Add<StopShow>(end);

            When<WaitForFinish>(load.AddTransition(arena));
            When<WaitForFinish>(arena.AddTransition(trickset));
            When<HasTutorial>(When<TricksetFinished>(When<WaitForFinish>(trickset.AddTransition(tutorial))));
            When<TricksetFinished>(When<WaitForFinish>(trickset.AddTransition(clear)));
            ShopAssets.Field<BoolParameter>(When<CompareBool>(tutorial.AddTransition(clear)).GetCondition(0), "parameter").Link("InputSuccessful");
            When<HasNextTrickset>(When<WaitForFinish>(clear.AddTransition(trickset)));
            When<WaitForFinish>(clear.AddTransition(finish));
            finish.AddTransition(end);
            return controller;
        }

        internal static T Add<T>(SerializedState state) where T : SerializedAction
        {
            return state.AddAction(ScriptableObject.CreateInstance<T>());
        }

        /// <summary>A menu action naming its menu (an empty name means the current menu).</summary>
        private static void Menu<T>(SerializedState state, string menuName) where T : AbstractMenuAction
        {
            state.AddAction(ScriptableObject.CreateInstance<T>()).Set("menuName", menuName);
        }

        internal static SerializedStateTransition When<T>(SerializedStateTransition transition) where T : SerializedCondition
        {
            transition.AddCondition(ScriptableObject.CreateInstance<T>());
            return transition;
        }
    }
}

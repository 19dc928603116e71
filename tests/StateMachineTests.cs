/*
 * Builds state machines in code from controller, graph, state, transition, action and condition
 * objects, runs them and checks the current state, parameter values, entry and exit events and the
 * errors the test base collects. NewMachine makes a controller with an empty root graph, the Add
 * overloads attach actions to states and conditions to transitions, When adds a bool parameter
 * check and CountTicks adds a self-accumulating counter. Some tests call runtime Update by hand,
 * while the library test hangs the runtime on a GameObject through MachineRunner so that each
 * Engine.Run frame ticks it once.
 */
using System.Collections.Generic;
using elbeRo.Graphs;
using elbeRo.StateMachine;
using elbeRo.StateMachine.Actions.NavMeshAgent;
using elbeRo.StateMachine.Actions.Parameter;
using elbeRo.StateMachine.Actions.PlayerPrefs;
using elbeRo.StateMachine.Actions.Random;
using elbeRo.StateMachine.Actions.Transform;
using elbeRo.StateMachine.Conditions.GameObject.Messages;
using elbeRo.StateMachine.Conditions.Input;
using elbeRo.StateMachine.Conditions.Parameter;
using elbeRo.StateMachine.Parameters;
using Host.Assets;
using Host.Scenes;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using Vector2Actions = elbeRo.StateMachine.Actions.Vector2;

namespace Tests
{
    /// <summary>
    /// State machines built in code as the editor would draw them, from the runtime's own classes
    /// and the action and condition library.
    /// </summary>
    public class StateMachineTests : GameTest
    {
        /// <summary>Ticks a runtime once per frame, as the game's show runtime does.</summary>
        private class MachineRunner : MonoBehaviour
        {
            public IStateMachineRuntime runtime;
            /// <summary>
            /// Update calls the runtime with no null check, so the field is assigned straight after
            /// AddComponent and before any frame is run.
            /// </summary>
            private void Update() { runtime.Update(); }
        }

        /// <summary>
        /// Both objects are ScriptableObject instances; SetGraph attaches the root graph to the
        /// controller, and the root is handed back through the out parameter so the test can add
        /// states to it.
        /// </summary>
        private static StateMachineController NewMachine(out SerializedStateMachine machine)
        {
            var controller = ScriptableObject.CreateInstance<StateMachineController>();
            controller.name = "Controller";
            machine = ScriptableObject.CreateInstance<SerializedStateMachine>();
            machine.name = "Root";
            controller.SetGraph(machine);
            return controller;
        }

        /// <summary>A new action or condition added to its owner, as the inspector adds one.</summary>
        private static T Add<T>(SerializedState state) where T : SerializedAction
        {
            // The type parameter keeps the concrete action type, so the caller can reach its
            // fields after it has been added to the state.
            return state.AddAction(ScriptableObject.CreateInstance<T>());
        }

        private static T Add<T>(SerializedStateTransition transition) where T : elbeRo.StateMachine.Conditions.SerializedCondition
        {
            // Same as the state overload, but attaches a condition to a transition.
            return transition.AddCondition(ScriptableObject.CreateInstance<T>());
        }

        /// <summary>Adds a CompareBool reading a controller parameter (equals true).</summary>
        private static CompareBool When(SerializedStateTransition transition, string parameter, bool equals = true)
        {
            CompareBool condition = Add<CompareBool>(transition);
            // The "parameter" field is linked to the named controller parameter and "equals" holds
            // a constant, so the transition passes when that parameter has the given value; for
            // example, When(exit, "ready", false) lets the exit fire once ready is set back to
            // false.
            ShopAssets.Field<BoolParameter>(condition, "parameter").Link(parameter);
            ShopAssets.Field<BoolParameter>(condition, "equals").Value = equals;
            return condition;
        }

        /// <summary>A Vector2 Add adding (1, 0) to the "ticks" parameter on entry and every update.</summary>
        private static void CountTicks(SerializedState state)
        {
            var add = Add<Vector2Actions.Add>(state);
            // Because "a" and "result" both link "ticks", each run reads the stored value and
            // writes it back one larger in x; with everyFrame set, entry gives (1, 0) and each
            // later update in the state adds 1 more.
            ShopAssets.Field<Vector2Parameter>(add, "a").Link("ticks");
            ShopAssets.Field<Vector2Parameter>(add, "b").Value = new Vector2(1f, 0f);
            ShopAssets.Field<Vector2Parameter>(add, "result").Link("ticks");
            add.Set("everyFrame", true);
        }

        [Fact]
        public void RuntimeEntersUpdatesFollowsTransitionsAndSubMachines()
        {
            SerializedStateMachine machine;
            StateMachineController controller = NewMachine(out machine);
            // "entered" is written by SetInt on entry, "ticks" is counted by CountTicks, "go" is a
            // trigger and "ready" is a bool.
            controller.AddParameter("entered", ParameterType.Int);
            controller.AddParameter("ticks", ParameterType.Vector2);
            controller.AddParameter("go", ParameterType.Trigger);
            controller.AddParameter("ready", ParameterType.Bool);

            SerializedState idle = machine.AddState("Idle");
            SetInt setInt = Add<SetInt>(idle);
            ShopAssets.Field<IntParameter>(setInt, "parameter").Link("entered");
            ShopAssets.Field<IntParameter>(setInt, "value").Value = 1;
            CountTicks(idle);
            SerializedState jump = machine.AddState("Jump");
            SerializedStateMachine show = machine.AddStateMachine("Show");
            SerializedState intro = show.AddState("Intro");

            // Idle leaves to Jump on go and to the Show sub-machine on ready; Jump returns
            // unconditionally; Intro exits when ready is false, and the root's exit transition
            // sends whatever leaves Show back to Idle.
            When(idle.AddTransition(jump), "go");
            When(idle.AddTransition(show), "ready");
            jump.AddTransition(idle);
            When(intro.AddExitTransition(), "ready", false);
            machine.AddExitTransition(show, idle);

            var runtime = new StateMachineRuntime(controller);
            var events = new List<string>();
            // The handlers log state names in the order the runtime raises the events.
            runtime.OnStateEnter += (r, from, to) => events.Add("enter " + to.UniqueName);
            runtime.OnStateExit += (r, from, to) => events.Add("exit " + from.UniqueName);

            // Start enters Idle, the first state added, and runs its actions once: entered becomes
            // 1 and ticks becomes (1, 0).
            runtime.Start();
            Assert.Same(idle, runtime.State);
            Assert.Equal(1, controller.GetInt("entered"));
            Assert.Equal(new Vector2(1f, 0f), controller.GetVector2("ticks"));

            runtime.Update();
            runtime.Pause();
            // This update comes while the runtime is paused and adds nothing, so ticks is (2, 0)
            // after one counted update.
            runtime.Update();
            Assert.Equal(new Vector2(2f, 0f), controller.GetVector2("ticks"));
            runtime.Continue();

            // Both ways out of Idle are valid: the first is taken and consumes the trigger.
            controller.SetTrigger("go");
            controller.SetBool("ready", true);
            runtime.Update();
            Assert.Same(jump, runtime.State);
            Assert.False(controller.GetBool("go"));
            // Jump has no actions, so the third count in ticks comes from Idle's actions in the
            // same update that left for Jump.
            Assert.Equal(new Vector2(3f, 0f), controller.GetVector2("ticks"));

            // Jump's unconditional transition returns to Idle; on the next update ready is still
            // true, so Show is entered, and the runtime lands on Intro, its only state.
            runtime.Update();
            Assert.Same(idle, runtime.State);
            runtime.Update();
            Assert.Same(intro, runtime.State);

            // Clearing ready fires Intro's exit transition, which follows the root's exit route to
            // Idle; the event log names Intro rather than Show, because only states are entered.
            controller.SetBool("ready", false);
            runtime.Update();
            Assert.Same(idle, runtime.State);
            Assert.Equal(new[] { "enter Idle", "exit Idle", "enter Jump", "exit Jump", "enter Idle",
                "exit Idle", "enter Intro", "exit Intro", "enter Idle" }, events);
            Assert.Empty(Errors);
        }

        [Fact]
        public void LinkedParametersWriteTheirOwnCopysControllerAndConstantsKeepTheirValue()
        {
            SerializedStateMachine machine;
            StateMachineController template = NewMachine(out machine);
            // The template's speed starts at 2; SetFloat overwrites it with the constant 3 on
            // entry and on every update.
            template.AddParameter("speed", ParameterType.Float, 2f);
            template.AddParameter("ticks", ParameterType.Vector2);
            SerializedState run = machine.AddState("Run");
            SetFloat setFloat = Add<SetFloat>(run);
            ShopAssets.Field<FloatParameter>(setFloat, "parameter").Link("speed");
            ShopAssets.Field<FloatParameter>(setFloat, "value").Value = 3f;
            setFloat.Set("everyFrame", true);
            CountTicks(run);

            // Each Instantiate gives a separate controller, and each runtime writes only to its
            // own copy's parameters.
            var first = (StateMachineController)template.Instantiate();
            var second = (StateMachineController)template.Instantiate();
            var firstRuntime = new StateMachineRuntime(first);
            var secondRuntime = new StateMachineRuntime(second);
            firstRuntime.Start();
            secondRuntime.Start();
            Assert.Equal(3f, first.GetFloat("speed"));

            // The 10 written here is replaced with 3 by the next update, so constants win over
            // outside writes while the state runs.
            first.SetFloat("speed", 10f);
            firstRuntime.Update();
            firstRuntime.Update();
            Assert.Equal(3f, first.GetFloat("speed"));
            // First counts entry plus two updates (3), second counts only its entry (1), and the
            // template keeps speed 2 and zero ticks.
            Assert.Equal(new Vector2(3f, 0f), first.GetVector2("ticks"));
            Assert.Equal(new Vector2(1f, 0f), second.GetVector2("ticks"));
            Assert.Equal(2f, template.GetFloat("speed"));
            Assert.Equal(Vector2.zero, template.GetVector2("ticks"));
            Assert.Empty(Errors);
        }

        [Fact]
        public void GraphCopiesRepointNodesAndTransitionsAndGraphsFindTheirWay()
        {
            SerializedStateMachine machine;
            StateMachineController controller = NewMachine(out machine);
            controller.AddParameter("no", ParameterType.Bool, false);
            SerializedState a = machine.AddState("A"), b = machine.AddState("B"), c = machine.AddState("C"), d = machine.AddState("D");
            SerializedStateMachine sub = machine.AddStateMachine("Sub");
            SerializedState e = sub.AddState("E");
            // From A, the muted transition to B and the one needing "no" (false) cannot fire,
            // while both D and Sub are open; the next node is D, which comes first in the list.
            a.AddTransition(b).Set("mute", true);
            When(a.AddTransition(c), "no");
            a.AddTransition(d);
            a.AddTransition(sub);
            b.AddTransition(c);
            c.AddTransition(d);
            b.AddTransition(d);
            d.AddTransition(sub);

            Assert.Same(d, a.GetNextNode());

            var path = new List<INode>();
            // The path from B to E runs through D, not through C, and ends at E inside Sub instead
            // of at the sub-machine.
            machine.GetPath(path, b, e);
            Assert.Equal(new INode[] { b, d, e }, path);

            // The copy must rebuild every node, transition and condition so that each one points
            // into the new graph and to the new controller.
            var copy = (StateMachineController)controller.Instantiate();
            var graph = (SerializedStateMachine)copy.Graph;
            Assert.NotSame(machine, graph);
            // NodesRecursive lists the root's states in the order they were added, then E from the
            // nested graph.
            Assert.Equal(new[] { "A", "B", "C", "D", "E" }, graph.NodesRecursive.ConvertAll(n => n.UniqueName));
            INode copyA = graph.FindNodeByName("A");
            Assert.NotSame(a, copyA);
            Assert.Same(copyA, graph.DefaultState);
            Assert.Same(copy, copyA.Controller);
            var transitions = new List<elbeRo.Graphs.ITransition>();
            copyA.GetTransitions(transitions);
            // The copy keeps A's four transitions in order: index 1 is the one with the condition,
            // index 2 leads to D, and index 3 leads to the copied Sub.
            Assert.Equal(4, transitions.Count);
            Assert.Same(copyA, transitions[2].Source);
            Assert.Same(graph.FindNodeByName("D"), transitions[2].Destination);
            Assert.Same(graph.GetGraph(0), transitions[3].DestinationGraph);
            Assert.Same(graph, graph.GetGraph(0).Parent);
            elbeRo.StateMachine.Conditions.ICondition condition = ((SerializedStateTransition)transitions[1]).GetCondition(0);
            // The condition is a new object bound to the copy's controller, not the template's.
            Assert.NotSame(((SerializedStateTransition)a.GetTransitionAt(1)).GetCondition(0), condition);
            Assert.Same(copy, condition.Controller);
            // The muted flag and the failing condition carry over, so the copy also chooses its
            // own D.
            Assert.Same(graph.FindNodeByName("D"), copyA.GetNextNode());
        }

        [Fact]
        public void LibraryActionsAndConditionsRunInAMachine()
        {
            SerializedStateMachine machine;
            StateMachineController template = NewMachine(out machine);
            template.AddParameter("distance", ParameterType.Float);
            template.AddParameter("roll", ParameterType.Int);
            template.AddParameter("best", ParameterType.Int);
            template.AddParameter("armed", ParameterType.Bool);
            template.AddParameter("inside", ParameterType.Vector3);
            template.AddParameter("on", ParameterType.Vector3);
            template.AddParameter("path", ParameterType.Instance);

            SerializedState wait = machine.AddState("Wait");
            // With "a" left at its default, the expected result 5 is the length of (3, 4).
            var distance = Add<Vector2Actions.Distance>(wait);
            ShopAssets.Field<Vector2Parameter>(distance, "b").Value = new Vector2(3f, 4f);
            ShopAssets.Field<FloatParameter>(distance, "result").Link("distance");
            // Translate is not set to run every frame, so after entry and two updates the position
            // is still the single offset (1, 2, 3).
            ShopAssets.Field<Vector3Parameter>(Add<Translate>(wait), "translation").Value = new Vector3(1f, 2f, 3f);
            var roll = Add<RandomRangeInt>(wait);
            ShopAssets.Field<IntParameter>(roll, "min").Value = 1;
            // The test expects rolls from 1 to 6 with max set to 7.
            ShopAssets.Field<IntParameter>(roll, "max").Value = 7;
            ShopAssets.Field<IntParameter>(roll, "store").Link("roll");
            var save = Add<SetPlayerPrefInt>(wait);
            ShopAssets.Field<StringParameter>(save, "key").Value = "best";
            ShopAssets.Field<IntParameter>(save, "value").Value = 42;
            // The load is added after the save, so reading 42 into "best" shows that the save ran
            // first in the same entry pass.
            var load = Add<GetPlayerPrefInt>(wait);
            ShopAssets.Field<StringParameter>(load, "key").Value = "best";
            ShopAssets.Field<IntParameter>(load, "result").Link("best");
            var inside = Add<InsideSphere>(wait);
            ShopAssets.Field<Vector3Parameter>(inside, "result").Link("inside");
            ShopAssets.Field<FloatParameter>(inside, "radius").Value = 2f;
            var on = Add<OnSphere>(wait);
            ShopAssets.Field<Vector3Parameter>(on, "result").Link("on");
            ShopAssets.Field<FloatParameter>(on, "radius").Value = 2f;

            SerializedState pressed = machine.AddState("Pressed");
            SerializedState hit = machine.AddState("Hit");
            SerializedState done = machine.AddState("Done");
            // Wait leaves on the space key, Pressed leaves on a collision message, and Hit leaves
            // once "armed" is true.
            ShopAssets.Field<StringParameter>(Add<IsKeyDown>(wait.AddTransition(pressed)), "keyName").Value = "space";
            Add<OnCollisionEnter>(pressed.AddTransition(hit));
            When(hit.AddTransition(done), "armed");

            // The path the agent holds is stored, cleared and set again.
            var dolphin = new UnityEngine.GameObject("Dolphin");
            var agent = dolphin.AddComponent<UnityEngine.AI.NavMeshAgent>();
            agent.SetDestination(new Vector3(10f, 0f, 0f));
            // The three path actions run in this order: the agent's path is stored in "path",
            // cleared, then set again from the stored value; the later check on corners[1] expects
            // the agent's destination.
            var getPath = Add<GetPath>(wait);
            ShopAssets.Field<InstanceParameter>(getPath, "result").Link("path");
            ShopAssets.Field<GameObjectParameter>(getPath, "gameObject").Value = dolphin;
            ShopAssets.Field<GameObjectParameter>(Add<ResetPath>(wait), "gameObject").Value = dolphin;
            var setPath = Add<SetPath>(wait);
            ShopAssets.Field<InstanceParameter>(setPath, "path").Link("path");
            ShopAssets.Field<GameObjectParameter>(setPath, "gameObject").Value = dolphin;

            var controller = (StateMachineController)template.Instantiate();
            // The GameObject is passed to the runtime along with the controller, and MachineRunner
            // makes each Engine.Run frame advance the machine by one update.
            var runtime = new StateMachineRuntime(controller, dolphin);
            dolphin.AddComponent<MachineRunner>().runtime = runtime;
            runtime.Start();
            Engine.Run(2);
            Assert.Equal("Wait", runtime.State.UniqueName);
            // InsideSphere must give a point no further than the radius from the origin, with a
            // nonzero z, and OnSphere a point about 2 units away.
            Assert.InRange(controller.GetVector3("inside").magnitude, 0f, 2f);
            Assert.NotEqual(0f, controller.GetVector3("inside").z);
            Assert.InRange(controller.GetVector3("on").magnitude, 1.99f, 2.01f);
            Assert.Equal(new Vector3(10f, 0f, 0f), agent.path.corners[1]);
            Assert.Equal(5f, controller.GetFloat("distance"));
            Assert.Equal(new Vector3(1f, 2f, 3f), dolphin.transform.position);
            Assert.InRange(controller.GetInt("roll"), 1, 6);
            Assert.Equal(42, elbeRo.Platform.PlayerPrefsManager.GetInt("best", 0));
            Assert.Equal(42, controller.GetInt("best"));

            // One frame with the key held is enough to move from Wait to Pressed.
            HostInput.PressKey(KeyCode.Space);
            Engine.Run(1);
            Assert.Equal("Pressed", runtime.State.UniqueName);

            // The message latches until the next update takes the transition.
            Engine.Run(2);
            // A message sent between frames does not change the state on its own.
            dolphin.SendMessage("OnCollisionEnter", new Collision());
            Assert.Equal("Pressed", runtime.State.UniqueName);
            Engine.Run(1);
            Assert.Equal("Hit", runtime.State.UniqueName);

            // Hit stays put while armed is false, and setting it moves to Done on the next frame.
            Engine.Run(1);
            Assert.Equal("Hit", runtime.State.UniqueName);
            controller.SetBool("armed", true);
            Engine.Run(1);
            Assert.Equal("Done", runtime.State.UniqueName);
            Assert.Empty(Errors);
        }
    }
}

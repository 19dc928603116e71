using System.Collections.Generic;
using System.Reflection;
using elbeRo.Graphs;
using UnityEngine;

namespace elbeRo.StateMachine
{
    /// <summary>
    /// A state machine: a graph of states and sub-machines. Besides the states' own transitions it
    /// holds graph-level transitions: entry transitions (where the machine starts), any-state
    /// transitions (taken from whatever state is current) and the ways out of its sub-machines.
    /// </summary>
    public class SerializedStateMachine : SerializedGraph, IStateMachine
    {
        //----------------------------------------------------------------------
        /// <summary>
        /// The default node if it is a state, else the first state of this machine.
        /// </summary>
        public IState DefaultState
        {
            get
            {
                IState state = DefaultNode as IState;
                if (state != null)
                    return state;

                for (int i = 0; i < nodes.Count; ++i)
                {
                    state = nodes[i] as IState;
                    if (state != null)
                        return state;
                }

                return null;
            }
        }

        public ITransition[] EntryTransitions
        {
            get { return GetGraphTransitions(t => t.IsEntryTransition && !t.Mute); }
        }

        public ITransition[] AnyStateTransitions
        {
            get { return GetGraphTransitions(t => t.IsAnyStateTransition); }
        }

        /// <summary>
        /// The graph-level transitions of this machine and of all its sub-machines; the any-state
        /// ones are those for which IsAnyStateTransition is true.
        /// </summary>
        public List<ITransition> AnyStateTransitionsRecursive
        {
            get
            {
                var list = new List<ITransition>(GetGraphTransitions(t => true));
                foreach (IGraph graph in GraphsRecursive)
                {
                    var machine = graph as SerializedStateMachine;
                    if (machine != null)
                        list.AddRange(machine.GetGraphTransitions(t => true));
                }

                return list;
            }
        }

        private ITransition[] GetGraphTransitions(System.Predicate<ITransition> predicate)
        {
            var list = new List<ITransition>();
            for (int i = 0; i < graphTransitions.Count; ++i)
            {
                ITransition transition = graphTransitions[i] as ITransition;
                if (transition != null && predicate(transition))
                    list.Add(transition);
            }

            return list.ToArray();
        }

        //----------------------------------------------------------------------
        public IState FindStateByName(string uniqueName)
        {
            return FindNodeByName(uniqueName) as IState;
        }

        public IState FindState(int uniqueNameHash)
        {
            return NodesRecursive.Find(n => GraphUtilities.StringToHash(n.UniqueName) == uniqueNameHash) as IState;
        }

        public bool IsAnyStateTransition(ITransition transition)
        {
            return transition != null && transition.IsAnyStateTransition;
        }

        public bool IsEntryTransition(ITransition transition)
        {
            return transition != null && transition.IsEntryTransition;
        }

        /// <summary>
        /// Where a transition into this machine arrives: the target of the first valid entry
        /// transition, else the default state.
        /// </summary>
        public override INode GetFirstValidNode()
        {
            INode node = GraphUtilities.ValidateTransitions(EntryTransitions);
            return node ?? DefaultState;
        }

        //======================================================================
        // BUILDING (what the editor does when a machine is drawn)
        //======================================================================
        /// <summary>
        /// Adds a state; the first state added becomes the default one.
        /// </summary>
        public T AddState<T>(string name) where T : SerializedState
        {
            T state = CreateInstance<T>();
            state.name = name;
            SetParent(typeof(SerializedNode), state, this);
            nodes.Add(state);
            if (defaultNode == null)
                defaultNode = state;

            return state;
        }

        public SerializedState AddState(string name)
        {
            return AddState<SerializedState>(name);
        }

        /// <summary>
        /// Adds a sub-machine.
        /// </summary>
        public SerializedStateMachine AddStateMachine(string name)
        {
            var machine = CreateInstance<SerializedStateMachine>();
            machine.name = name;
            SetParent(typeof(SerializedGraph), machine, this);
            childGraphs.Add(machine);
            if (controller)
                machine.SetController(controller);

            return machine;
        }

        /// <summary>
        /// Adds a way out of a sub-machine: taken when a state of it takes an exit transition.
        /// </summary>
        public SerializedStateTransition AddExitTransition(SerializedStateMachine subMachine, SerializedNode destination)
        {
            var transition = SerializedStateTransition.Create(null, destination, subMachine, null);
            graphTransitions.Add(transition);
            return transition;
        }

        private static void SetParent(System.Type type, object child, SerializedGraph parent)
        {
            // The parent links are private to the graph base, where the editor's serialization
            // writes them.
            type.GetField("parent", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(child, parent);
        }
    }
}

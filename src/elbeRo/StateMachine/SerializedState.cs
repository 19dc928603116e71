using System.Collections.Generic;
using elbeRo.Graphs;
using UnityEngine;

namespace elbeRo.StateMachine
{
    /// <summary>
    /// A state of a state machine: a node owning a list of actions. Its enter, update and exit
    /// ticks go to its actions and to the conditions of its outgoing transitions.
    /// </summary>
    public class SerializedState : SerializedNode, IState
    {
        [SerializeField]
        [HideInInspector]
        protected List<SerializedAction> actions;

        public IStateMachine ParentStateMachine
        {
            get { return Parent as IStateMachine; }
        }

        public int NumActions
        {
            get { return actions.Count; }
        }

        public IAction GetAction(int i)
        {
            return actions[i];
        }

        //======================================================================
        protected override void OnEnable()
        {
            base.OnEnable();
            if (actions == null)
                actions = new List<SerializedAction>();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            for (int i = actions.Count - 1; i >= 0; --i)
            {
                if (actions[i] != null)
                    Destroy(actions[i]);
            }
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Adds an action at the end of the list; this state becomes its parent.
        /// </summary>
        public T AddAction<T>(T action) where T : SerializedAction
        {
            action.SetParent(this);
            actions.Add(action);
            return action;
        }

        /// <summary>
        /// Adds a transition from this state to a node.
        /// </summary>
        public SerializedStateTransition AddTransition(SerializedNode destination)
        {
            return AddTransition(SerializedStateTransition.Create(this, destination, null, null));
        }

        /// <summary>
        /// Adds a transition from this state into a graph (entering at that graph's first node).
        /// </summary>
        public SerializedStateTransition AddTransition(SerializedGraph destinationGraph)
        {
            return AddTransition(SerializedStateTransition.Create(this, null, null, destinationGraph));
        }

        /// <summary>
        /// Adds an exit transition: it leaves this state's machine through the transitions that
        /// the enclosing machine has from it.
        /// </summary>
        public SerializedStateTransition AddExitTransition()
        {
            var transition = SerializedStateTransition.Create(this, null, null, null);
            transition.IsExit = true;
            return AddTransition(transition);
        }

        private SerializedStateTransition AddTransition(SerializedStateTransition transition)
        {
            transitions.Add(transition);
            return transition;
        }

        //----------------------------------------------------------------------
        public override UnityEngine.Object Instantiate(IGraph parent, HideFlags hideFlags = HideFlags.HideAndDontSave)
        {
            // The copy first shares this state's actions; each gets its own clone here.
            SerializedState state = base.Instantiate(parent, hideFlags) as SerializedState;
            for (int i = 0; i < actions.Count; ++i)
            {
                if (actions[i] == null)
                    continue;

                SerializedAction action = UnityEngine.Object.Instantiate(actions[i]);
                action.name = actions[i].name;
                action.hideFlags = hideFlags;
                action.SetParent(state);
                state.actions[i] = action;
            }

            return state;
        }

        //======================================================================
        // INTERFACE IState
        //======================================================================
        public void OnEnter()
        {
            foreach (SerializedAction action in Actions())
                action.OnStateEnter();

            foreach (ITransition transition in StateTransitions())
                transition.OnStateEntered();
        }

        public void OnExit()
        {
            foreach (SerializedAction action in Actions())
                action.OnStateExit();

            foreach (ITransition transition in StateTransitions())
                transition.OnStateExit();
        }

        public void OnUpdate()
        {
            foreach (SerializedAction action in Actions())
                action.OnStateUpdated();

            foreach (ITransition transition in StateTransitions())
                transition.OnStateUpdated();
        }

        public void OnFixedUpdate()
        {
            foreach (SerializedAction action in Actions())
                action.OnStateFixedUpdated();
        }

        public void OnLateUpdate()
        {
            foreach (SerializedAction action in Actions())
                action.OnStateLateUpdated();
        }

        public void OnAnimatorIK(int layer)
        {
            foreach (SerializedAction action in Actions())
                action.OnAnimatorIK(layer);
        }

        private IEnumerable<SerializedAction> Actions()
        {
            for (int i = 0; i < actions.Count; ++i)
            {
                if (actions[i] != null)
                    yield return actions[i];
            }
        }

        private IEnumerable<ITransition> StateTransitions()
        {
            for (int i = 0; i < transitions.Count; ++i)
            {
                ITransition transition = transitions[i] as ITransition;
                if (transition != null)
                    yield return transition;
            }
        }
    }
}

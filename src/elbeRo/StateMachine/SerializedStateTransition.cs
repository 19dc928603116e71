/*
 * Holds a serialized state-machine transition together with the condition objects it owns: it
 * parents them, copies them when the transition is cloned and destroys them with itself. Validate
 * asks the base first and then every condition; GetNextNode follows the base unless this is an
 * exit, in which case the enclosing machine's transitions decide. The state callbacks are
 * forwarded to each condition in list order, skipping null slots.
 */
using System;
using System.Collections.Generic;
using elbeRo.Graphs;
using elbeRo.StateMachine.Conditions;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine
{
    /// <summary>
    /// A state-machine transition: valid when all its conditions are. Taking it resets the
    /// trigger parameters its conditions read, so a trigger fires one transition once.
    /// </summary>
    public class SerializedStateTransition : SerializedTransition, ITransition
    {
        /// <summary>
        /// One array shared by all transitions; it lists the single accepted condition base type.
        /// </summary>
        private static readonly Type[] conditionTypes = { typeof(SerializedCondition) };

        [SerializeField]
        [HideInInspector]
        protected List<SerializedCondition> conditions;

        [SerializeField]
        [HideInInspector]
        private bool isExit;

        [SerializeField]
        [HideInInspector]
        private bool isEntryTransition;

        [SerializeField]
        [HideInInspector]
        private bool isAnyStateTransition;

        public bool IsExit
        {
            get { return isExit; }
            internal set { isExit = value; }
        }

        public bool IsEntryTransition
        {
            get { return isEntryTransition; }
            internal set { isEntryTransition = value; }
        }

        public bool IsAnyStateTransition
        {
            get { return isAnyStateTransition; }
            internal set { isAnyStateTransition = value; }
        }

        public Type[] ConditionTypes
        {
            get { return conditionTypes; }
        }

        public int NumConditions
        {
            get { return conditions.Count; }
        }

        public ICondition GetCondition(int index)
        {
            return conditions[index];
        }

        //======================================================================
        protected override void OnEnable()
        {
            base.OnEnable();
            // The list is created here when deserialization left it null; the members below index
            // it directly, so they need OnEnable to have run.
            if (conditions == null)
                conditions = new List<SerializedCondition>();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Destroys the owned condition objects as well; null slots are skipped.
            for (int i = conditions.Count - 1; i >= 0; --i)
            {
                if (conditions[i] != null)
                    Destroy(conditions[i]);
            }
        }

        //----------------------------------------------------------------------
        internal static SerializedStateTransition Create(SerializedNode source, SerializedNode destination,
            SerializedGraph sourceGraph, SerializedGraph destinationGraph)
        {
            var transition = CreateInstance<SerializedStateTransition>();
            transition.source = source;
            transition.destination = destination;
            transition.sourceGraph = sourceGraph;
            transition.destinationGraph = destinationGraph;
            // Names fall back from node to graph to a fixed word: no source and no source graph
            // gives "Any", no destination and no destination graph gives "Exit", so a transition
            // from node Idle to nothing is named "Idle -> Exit".
            transition.name = (source ? source.name : sourceGraph ? sourceGraph.name : "Any") + " -> " +
                (destination ? destination.name : destinationGraph ? destinationGraph.name : "Exit");
            return transition;
        }

        /// <summary>
        /// Adds a condition at the end of the list; this transition becomes its parent.
        /// </summary>
        public T AddCondition<T>(T condition) where T : SerializedCondition
        {
            // The condition is parented before it joins the list and is returned as passed, so the
            // caller keeps its own type.
            condition.SetParent(this);
            conditions.Add(condition);
            return condition;
        }

        //----------------------------------------------------------------------
        public override UnityEngine.Object Instantiate(IGraph sourceGraph, IGraph clonedGraph, HideFlags hideFlags = HideFlags.HideAndDontSave)
        {
            SerializedStateTransition transition = base.Instantiate(sourceGraph, clonedGraph, hideFlags) as SerializedStateTransition;
            // Each slot i of the clone's list is replaced with a fresh copy parented to the clone,
            // keeping positions, so the clone and the source share no condition; this relies on
            // the clone's list having the same length, and null slots stay as copied.
            for (int i = 0; i < conditions.Count; ++i)
            {
                if (conditions[i] == null)
                    continue;

                SerializedCondition condition = UnityEngine.Object.Instantiate(conditions[i]);
                condition.name = conditions[i].name;
                condition.hideFlags = hideFlags;
                condition.SetParent(transition);
                transition.conditions[i] = condition;
            }

            return transition;
        }

        //======================================================================
        public override bool Validate()
        {
            if (!base.Validate())
                return false;

            // A null condition counts as passing, so a transition with no conditions is valid
            // whenever the base is.
            for (int i = 0; i < conditions.Count; ++i)
            {
                if (conditions[i] != null && !conditions[i].Validate())
                    return false;
            }

            return true;
        }

        public override INode GetNextNode()
        {
            if (!isExit)
                return base.GetNextNode();

            // Leaving a sub-machine: its parent's transitions from it decide where to go. The
            // root machine has no way out.
            IGraph graph = source ? source.Parent : sourceGraph;
            // The machine containing the exit is the source node's parent, or the source graph
            // when there is no source node; with no enclosing machine above it, null is returned.
            if (graph == null || graph.Parent == null)
                return null;

            var exits = new List<Graphs.ITransition>();
            // Collects the enclosing machine's transitions that leave this sub-machine and lets
            // GraphUtilities.ValidateTransitions pick the one to follow.
            graph.Parent.GetGraphTransitions(exits, graph);
            return GraphUtilities.ValidateTransitions(exits);
        }

        public override void OnTransitioned()
        {
            base.OnTransitioned();
            for (int i = 0; i < conditions.Count; ++i)
            {
                if (conditions[i] == null)
                    continue;

                conditions[i].OnTransitioned();
                foreach (AbstractParameter parameter in AbstractParameter.GetParameters(conditions[i]))
                {
                    ParameterRecord record = parameter.Parameter;
                    // Only Trigger records are reset; a Bool parameter read by the same condition
                    // keeps its value, while StateMachineController.SetTrigger is what sets
                    // triggers to true.
                    if (record && record.Type == ParameterType.Trigger)
                        record.Value = false;
                }
            }
        }

        public void OnStateEntered()
        {
            // Forwarded to every condition in list order, skipping null slots; OnStateExit and
            // OnStateUpdated below do the same.
            for (int i = 0; i < conditions.Count; ++i)
            {
                if (conditions[i] != null)
                    conditions[i].OnStateEntered();
            }
        }

        public void OnStateExit()
        {
            for (int i = 0; i < conditions.Count; ++i)
            {
                if (conditions[i] != null)
                    conditions[i].OnStateExit();
            }
        }

        public void OnStateUpdated()
        {
            for (int i = 0; i < conditions.Count; ++i)
            {
                if (conditions[i] != null)
                    conditions[i].OnStateUpdated();
            }
        }
    }
}

using System;
using elbeRo.Localization;
using UnityEngine;
using UnityObject = UnityEngine.Object;
using elbeRo.Graphs;
using Debug = elbeRo.Debugging.AltaroLog;
using elbeRo.StateMachine.Conditions;

namespace elbeRo.StateMachine
{
    /// <summary>
    /// Defines the interface for a transition between a state and another state
    /// that is valid a given time. A state may have multiple transition pointing 
    /// to different states. The first valid transition found is then used by the
    /// state machine. Verifying conditions is usually done inside the ValidateInternal
    /// method.
    /// </summary>
    public interface ITransition : IGraphObject, elbeRo.Graphs.ITransition, IConditionalObject
    {
        /// <summary>
        /// Gets a value that indicates wether or not this transition
        /// is an exit point. Transitions with this flag set indicate
        /// the exit condition from a state.
        /// </summary>
        bool IsExit { get; }

        /// <summary>
        /// Gets a value that indicates wether or not this transition
        /// is a entry point. Transitions with this flag set indicate
        /// the entry point into a state-machine.
        /// </summary>
        bool IsEntryTransition { get; }

        /// <summary>
        /// Gets a value that indicates wether or not this transition
        /// is a any state transition. Transitions with this flag set indicate
        /// a transition from any state into another state.
        /// </summary>
        bool IsAnyStateTransition { get; }

        /// <summary>
        /// Called when the state entered.
        /// </summary>
        void OnStateEntered();

        /// <summary>
        /// Called when the state exit.
        /// </summary>
        void OnStateExit();

        /// <summary>
        /// Called when the state updates.
        /// </summary>
        void OnStateUpdated();
    }
}

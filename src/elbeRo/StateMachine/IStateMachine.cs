using System;
using System.Collections.Generic;
using UnityEngine;
using elbeRo.Localization;
using UnityObject = UnityEngine.Object;
using elbeRo.Graphs;
using Object = UnityEngine.Object;
using Debug = elbeRo.Debugging.AltaroLog;
using elbeRo.Database;

namespace elbeRo.StateMachine
{
    /// <summary>
    /// Defines the interface for a state-machine. A state machine is simple 
    /// a collection of states.
    /// </summary>
    public interface IStateMachine : IGraph
    {
        /// <summary>
        /// Gets the default state. Returns the first valid state. If no
        /// valid state exists, this method will return a <c>null</c>
        /// reference.
        /// </summary>
        IState DefaultState { get; }

        /// <summary>
        /// Gets a list of all valid entry transitions.
        /// </summary>
        ITransition[] EntryTransitions { get; }

        /// <summary>
        /// Gets a list of all any state transitions, searched recursively. You need
        /// to call IsAnyStateTransition for each found transition.
        /// </summary>
        List<ITransition> AnyStateTransitionsRecursive { get; }

        /// <summary>
        /// Gets an array of all any state transitions.
        /// </summary>
        ITransition[] AnyStateTransitions { get; }

        /// <summary>
        /// Finds a state by name.
        /// </summary>
        IState FindStateByName(string uniqueName);

        /// <summary>
        /// Finds a state by id.
        /// </summary>
        IState FindState(int uniqueNameHash);

        /// <summary>
        /// Returns a bool that indicates wether or not the provided transition
        /// is a any state transition.
        /// </summary>
        bool IsAnyStateTransition(ITransition transition);

        /// <summary>
        /// Returns a bool that indicates wether or not the provided transition
        /// is a entry state transition.
        /// </summary>
        bool IsEntryTransition(ITransition transition);
    }
}

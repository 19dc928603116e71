using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using elbeRo.Graphs;
using Debug = elbeRo.Debugging.AltaroLog;
using elbeRo.StateMachine.Conditions;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine
{
    /// <summary>
    /// Defines the interface for a state-machine runtime object.
    /// </summary>
    public interface IStateMachineRuntime : IDisposable
    {
        /// <summary>
        /// Called everytime the state enters a new state. The new state is always valid.
        /// </summary>
        event Action<IStateMachineRuntime, IState, IState> OnStateEnter;

        /// <summary>
        /// Called if state exit another state.
        /// </summary>
        event Action<IStateMachineRuntime, IState, IState> OnStateExit;

        /// <summary>
        /// Gets the current state.
        /// </summary>
        IState State { get; }

        /// <summary>
        /// Gets the state machine controller. The controller
        /// instantiates this runtime object.
        /// </summary>
        IStateMachineController Controller { get; }

        /// <summary>
        /// Gets a value that indicates wether or not the runtime is running.
        /// </summary>
        bool IsRunning { get; }

        /// <summary>
        /// Gets a value that indicates wether or not the runtime is paused.
        /// </summary>
        bool IsPaused { get; }

        /// <summary>
        /// Gets information about the current state.
        /// </summary>
        StateRuntimeInfo GetCurrentStateRuntimeInfo();

        /// <summary>
        /// Gets information about the curent transition.
        /// </summary>
        TransitionRuntimeInfo GetCurrentTransitionRuntimeInfo();

        /// <summary>
        /// Starts the fsm. 
        /// </summary>
        void Start(IState initialState = null);

        /// <summary>
        /// Plays another animation and overrides the current clip.
        /// </summary>
        /// <param name="stateName">The state that should be played.</param>
        void Play(string stateName);

        /// <summary>
        /// Updates the fsm if it is active, otherwise this method will
        /// do nothing.
        /// </summary>
        void Update();

        /// <summary>
        /// Fixed-Updates the fsm if it is active, otherwise this method will
        /// do nothing.
        /// </summary>
        void FixedUpdate();

        /// <summary>
        /// Late-updates the fsm. The state hooks in IAction describe the late update as running
        /// every tick after Update, so call this after Update within the same frame.
        /// </summary>
        void LateUpdate();

        /// <summary>
        /// Called automatically so the current state can run IK code.
        /// </summary>
        void OnAnimatorIK(int layer);

        /// <summary>
        /// Pauses the expiration of the fsm. If the fsm is already paused,
        /// this method will do nothing.
        /// </summary>
        void Pause();

        /// <summary>
        /// Stops and resets the fsm if it was running.
        /// </summary>
        void Stop();

        /// <summary>
        /// Continues the expiration if the fsm was paused before. If the fsm
        /// was not paused, then this method will do nothing.
        /// </summary>
        void Continue();

        /// <summary>
        /// Applies some parameter overrides.
        /// </summary>
        void ApplyParameterOverrides(IList<ParameterOverride> parameterOverrides);

        /// <summary>
        /// Manually sets the current state.
        /// </summary>
        void SetState(IState state);
    }

    /// <summary>
    /// Defines information about the current state of the state-machine. This information is used
    /// mostly by effects and sounds. The data is synchronized between the state-machine and the
    /// effects running.
    /// Synchronizing sound and effects allows to loop them at the exact time frame. The length and the current running
    /// time of the state-machine is constantly updated so binding a state/effect/sound to a secific time frame is 
    /// possible.
    /// <seealso cref="StateMachineInfo"/>
    /// <seealso cref="TransitionInfo"/>
    /// </summary>
    public struct StateRuntimeInfo
    {
        /// <summary>
        /// The starte node.
        /// </summary>
        public INode node;

        /// <summary>
        /// The normalized time. Value is always between 0..1
        /// </summary>
        public float normalizedTime;

        /// <summary>
        /// Gets the length of the current state.
        /// </summary>
        public float length;

        /// <summary>
        /// Gets the loop bool.
        /// </summary>
        public bool loop;
    }
}

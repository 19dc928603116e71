/*
 * Drives one state machine controller from its host's calls. Start, Play or SetState choose a
 * state. The host's per-frame calls go on to the current state, and Update alone also chooses the
 * next state through Select. State, stateTime and transitionInfo hold the shared run state. Enter
 * and Exit are the only places that run state callbacks, the any-state transition hooks and the
 * two events. Nothing ticks before a successful Start, and Start binds parameter fields before it
 * enters its first state.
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
    /// Runs a state machine: keeps the current state, ticks it, and follows the first valid
    /// transition each Update (any-state transitions first, then the state's own). Its host
    /// calls Update, FixedUpdate and LateUpdate once per frame.
    /// </summary>
    public class StateMachineRuntime : IStateMachineRuntime
    {
        public event Action<IStateMachineRuntime, IState, IState> OnStateEnter;

        public event Action<IStateMachineRuntime, IState, IState> OnStateExit;

        /// <summary>
        /// Reused by every Update so that no new list is made per frame. It first holds the
        /// any-state candidates and, if none of them is taken, the current state's own transitions.
        /// </summary>
        private readonly List<Graphs.ITransition> candidates = new List<Graphs.ITransition>();
        /// <summary>
        /// Seconds spent in the current state. Enter resets it to 0 and Update adds Time.deltaTime,
        /// so at a steady 0.02 s per frame it reads 0.5 after 25 unpaused updates.
        /// </summary>
        private float stateTime;
        /// <summary>
        /// The last transition taken by Select. Enter, Stop and SetState don't touch it, so after a
        /// direct state change it still describes the earlier transition.
        /// </summary>
        private TransitionRuntimeInfo transitionInfo;

        /// <summary>
        /// Creates the runtime of a controller (usually an instantiated copy) and attaches it.
        /// gameObject, if given, is the object the machine runs for.
        /// </summary>
        public StateMachineRuntime(IStateMachineController controller, UnityEngine.GameObject gameObject = null)
        {
            Controller = controller;
            // The controller points back at this runtime. Dispose clears that link only while it
            // still points here.
            controller.Runtime = this;

            // Only a concrete StateMachineController receives the GameObject; for any other
            // controller the argument is ignored.
            var stateMachineController = controller as StateMachineController;
            if (stateMachineController != null && gameObject != null)
                stateMachineController.GameObject = gameObject;
        }

        public IState State { get; private set; }

        public IStateMachineController Controller { get; private set; }

        public bool IsRunning { get; private set; }

        public bool IsPaused { get; private set; }

        private IStateMachine StateMachine
        {
            get { return Controller.StateMachine; }
        }

        //----------------------------------------------------------------------
        public StateRuntimeInfo GetCurrentStateRuntimeInfo()
        {
            // States have no length of their own: length is the time spent in the state so far.
            return new StateRuntimeInfo { node = State, length = stateTime, normalizedTime = 0f, loop = false };
        }

        /// <summary>
        /// Select reports normalizedTime 1 because the switch happens at once, inside the same
        /// Update.
        /// </summary>
        public TransitionRuntimeInfo GetCurrentTransitionRuntimeInfo()
        {
            return transitionInfo;
        }

        //----------------------------------------------------------------------
        public void Start(IState initialState = null)
        {
            // A restart exits the old state first, so its OnExit and OnStateExit run before
            // anything is bound or entered again.
            if (IsRunning)
                Stop();

            BindParameters();
            // The cast binds before ??, so an explicit state wins. Otherwise the first valid node
            // is used, which gives null when that node is not an IState.
            IState state = initialState ?? StateMachine.GetFirstValidNode() as IState;
            // With no state the machine stays stopped. If it was running, Stop above has already
            // exited it.
            if (state == null)
            {
                Debug.LogWarning("State machine '" + Controller.Name + "' has no state to start in.");
                return;
            }

            IsRunning = true;
            IsPaused = false;
            // The first state is entered with no previous state, so OnStateEnter receives null as
            // its second argument.
            Enter(null, state);
        }

        public void Play(string stateName)
        {
            // An unknown name only logs a warning; the machine is left as it was and is not
            // started.
            IState state = StateMachine.FindStateByName(stateName);
            if (state == null)
            {
                Debug.LogWarning("State '" + stateName + "' not found in '" + Controller.Name + "'.");
                return;
            }

            SetState(state);
        }

        public void SetState(IState state)
        {
            if (state == null)
                return;

            // A stopped machine is started in the given state. A running one changes state even
            // when the given state is the current one, so that state is exited and entered again.
            // Pausing does not block this.
            if (!IsRunning)
            {
                Start(state);
                return;
            }

            ChangeState(state);
        }

        //----------------------------------------------------------------------
        public void Update()
        {
            if (!IsRunning || IsPaused || State == null)
                return;

            // Time is added before OnUpdate, so the first update after entering already sees one
            // frame's delta.
            stateTime += Time.deltaTime;
            // Kept so the code can tell whether OnUpdate or an any-state hook changed or stopped
            // the machine.
            IState state = State;
            state.OnUpdate();
            foreach (ITransition transition in AnyStateTransitions())
                transition.OnStateUpdated();

            // If so, the new state has already been entered and no transition is chosen this
            // frame.
            if (State != state || !IsRunning)
                return;

            // Any-state transitions into the current state are left out, so they don't re-enter
            // it every frame.
            candidates.Clear();
            foreach (ITransition transition in AnyStateTransitions())
            {
                if (transition.Destination != state)
                    candidates.Add(transition);
            }

            // Any-state transitions take priority. The state's own transitions are tried only when
            // none of these is taken.
            IState next = Select(candidates);
            if (next == null)
            {
                candidates.Clear();
                state.GetTransitions(candidates);
                next = Select(candidates);
            }

            // At most one transition happens per Update. The new state's transitions wait for the
            // next frame.
            if (next != null)
                ChangeState(next);
        }

        public void FixedUpdate()
        {
            // Same gate as Update, but here no time is counted and no transition is chosen.
            if (IsRunning && !IsPaused && State != null)
                State.OnFixedUpdate();
        }

        public void LateUpdate()
        {
            if (IsRunning && !IsPaused && State != null)
                State.OnLateUpdate();
        }

        public void OnAnimatorIK(int layer)
        {
            if (IsRunning && !IsPaused && State != null)
                State.OnAnimatorIK(layer);
        }

        //----------------------------------------------------------------------
        public void Pause()
        {
            // Only a running machine can be paused. Stop clears the flag, so a stopped machine is
            // never left paused.
            if (IsRunning)
                IsPaused = true;
        }

        public void Continue()
        {
            IsPaused = false;
        }

        public void Stop()
        {
            if (!IsRunning)
                return;

            IState state = State;
            // Exit gets no next state, so OnStateExit reports null as the destination. State is
            // cleared only afterwards, so handlers still see the old state.
            Exit(state, null);
            State = null;
            IsRunning = false;
            IsPaused = false;
        }

        public void Dispose()
        {
            Stop();
            // If another runtime has since been attached to the controller, that link is kept.
            if (Controller.Runtime == this)
                Controller.Runtime = null;
        }

        public void ApplyParameterOverrides(IList<ParameterOverride> parameterOverrides)
        {
            // Records come only from a StateMachineController, so for any other controller every
            // override just logs a warning. A missing key does not stop the other keys from being
            // applied.
            var controller = Controller as StateMachineController;
            foreach (ParameterOverride parameterOverride in parameterOverrides)
            {
                ParameterRecord record = controller != null ? controller.GetRuntimeParameter(parameterOverride.Key) : null;
                if (record)
                    record.Value = parameterOverride.Value;
                else
                    Debug.LogWarning("Parameter '" + parameterOverride.Key + "' does not exist.");
            }
        }

        //======================================================================
        /// <summary>
        /// The first unmuted transition that validates and leads somewhere; it is told it was
        /// taken and becomes the current transition info.
        /// </summary>
        private IState Select(IList<Graphs.ITransition> transitions)
        {
            for (int i = 0; i < transitions.Count; ++i)
            {
                Graphs.ITransition transition = transitions[i];
                // Muted or failing transitions are skipped. When several are valid, list order
                // decides.
                if (transition.Mute || !transition.Validate())
                    continue;

                // A transition that validates but does not lead to a state is passed over without
                // OnTransitioned, and later transitions are still tried.
                IState next = transition.GetNextNode() as IState;
                if (next == null)
                    continue;

                // Runs before ChangeState, so the transition is told it was taken while the old
                // state is still current.
                transition.OnTransitioned();
                // userName is the hash of the Tag only for a SerializedTransition; for any other
                // transition it is 0.
                transitionInfo = new TransitionRuntimeInfo
                {
                    nameHash = GraphUtilities.StringToHash(transition.UniqueName),
                    userName = transition is SerializedTransition ? GraphUtilities.StringToHash(((SerializedTransition)transition).Tag) : 0,
                    normalizedTime = 1f
                };
                return next;
            }

            return null;
        }

        private void ChangeState(IState next)
        {
            IState previous = State;
            // Exit runs before Enter: the old state's OnExit, the any-state exit hooks and
            // OnStateExit all run before the new state's OnEnter.
            Exit(previous, next);
            Enter(previous, next);
        }

        private void Enter(IState previous, IState next)
        {
            // State is set before OnEnter, so code in OnEnter sees the new state as current. The
            // event is raised last, after the hooks.
            State = next;
            stateTime = 0f;
            next.OnEnter();
            foreach (ITransition transition in AnyStateTransitions())
                transition.OnStateEntered();

            if (OnStateEnter != null)
                OnStateEnter(this, previous, next);
        }

        private void Exit(IState previous, IState next)
        {
            // The very first Enter has nothing to exit, so no exit event is raised then.
            if (previous == null)
                return;

            previous.OnExit();
            foreach (ITransition transition in AnyStateTransitions())
                transition.OnStateExit();

            if (OnStateExit != null)
                OnStateExit(this, previous, next);
        }

        private IEnumerable<ITransition> AnyStateTransitions()
        {
            IStateMachine machine = StateMachine;
            // Enumerated lazily, so every loop reads the machine again. Only transitions that the
            // machine confirms as any-state ones are yielded.
            foreach (ITransition transition in machine.AnyStateTransitionsRecursive)
            {
                if (machine.IsAnyStateTransition(transition))
                    yield return transition;
            }
        }

        /// <summary>
        /// Makes every action and condition of the machine the owner of its parameter fields.
        /// </summary>
        private void BindParameters()
        {
            // Gathers every node's transitions plus the any-state ones. Actions of every state are
            // bound, but conditions are bound only on SerializedStateTransition.
            var transitions = new List<Graphs.ITransition>();
            foreach (INode node in StateMachine.NodesRecursive)
            {
                var state = node as IState;
                for (int i = 0; state != null && i < state.NumActions; ++i)
                    AbstractParameter.Bind(state.GetAction(i));

                // The same list is passed for every node and is not cleared in between.
                node.GetTransitions(transitions);
            }

            transitions.AddRange(StateMachine.AnyStateTransitionsRecursive);
            foreach (Graphs.ITransition transition in transitions)
            {
                var stateTransition = transition as SerializedStateTransition;
                for (int i = 0; stateTransition != null && i < stateTransition.NumConditions; ++i)
                    AbstractParameter.Bind(stateTransition.GetCondition(i));
            }
        }
    }
}

using elbeRo.Graphs;
using Debug = elbeRo.Debugging.AltaroLog;

namespace elbeRo.StateMachine
{
    /// <summary>
    /// Defines the interface of a simple state. State are nodes within a state-machine
    /// that define the current behaviour of the state machine at a given time.
    /// </summary>
    public interface IState : IGraphObject, INode
    {
        /// <summary>
        /// Gets the parent graph, always a valid state-machine instance.
        /// </summary>
        IStateMachine ParentStateMachine { get; }

        /// <summary>
        /// Gets the number of actions attached to this state.
        /// </summary>
        int NumActions { get; }

        /// <summary>
        /// Called when this state has been entered.
        /// </summary>
        void OnEnter();

        /// <summary>
        /// Called when the state will be exited.
        /// </summary>
        void OnExit();

        /// <summary>
        /// Updates the state. This method will run every tick if the 
        /// state is being active. Call frequency depends on the step
        /// speed being used for the state-machine.
        /// </summary>
        void OnUpdate();

        /// <summary>
        /// Fixed updates the state. This method will run every tick if the 
        /// state is being active. Call frequency depends on the step
        /// speed being used for the state-machine.
        /// </summary>
        void OnFixedUpdate();

        /// <summary>
        /// Late-updates the state. This method will run every tick if the 
        /// state is being active. Call frequency depends on the step
        /// speed being used for the state-machine.
        /// </summary>
        void OnLateUpdate();

        /// <summary>
        /// Called when the IK could potentially be activated.
        /// </summary>
        void OnAnimatorIK(int layer);

        /// <summary>
        /// Returns the action at the specified index.
        /// </summary>
        IAction GetAction(int i);
    }
}

using elbeRo.Graphs;
using Debug = elbeRo.Debugging.AltaroLog;

namespace elbeRo.StateMachine
{
    /// <summary>
    /// Defines the interface of an action. Actions define the behavior
    /// of a state. On each update and render tick, the state will update
    /// all actions attached to it.
    /// </summary>
    public interface IAction : IGraphObject
    {
        /// <summary>
        /// Gets the parent state.
        /// </summary>
        IState Parent { get; }

        /// <summary>
        /// Called when the state is being entered. This method will always be 
        /// called once when the state is entered.
        /// </summary>
        void OnStateEnter();

        /// <summary>
        /// Called when the state is being exited. This method will always be
        /// called once when an exit transition to another state is valid.
        /// </summary>
        void OnStateExit();

        /// <summary>
        /// Called when the action is being updated. This method will  be called
        /// every Update() tick.
        /// </summary>
        void OnStateUpdated();

        /// <summary>
        /// Called when the action is being late-updated. This method will  be called
        /// every Update() tick after update has already been called
        /// </summary>
        void OnStateLateUpdated();

        /// <summary>
        /// Called when the action is being updated. This method will  be called
        /// every FixedUpdate() tick. This method will no be called when the state
        /// is paused.
        /// </summary>
        void OnStateFixedUpdated();

        /// <summary>
        /// Called when the player character has finished running IK for its animation.
        /// </summary>
        void OnAnimatorIK(int layer);

        /// <summary>
        /// Called before the animator processes root motion.
        /// </summary>
        void OnAnimatorMove();
    }
}

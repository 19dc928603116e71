using elbeRo.Graphs;

namespace elbeRo.StateMachine.Conditions
{
    /// <summary>
    /// Defines the interface of a condition. Conditions are used to determine
    /// if a transition is valid. A condition can access the data of the state-machine.
    /// </summary>
    public interface ICondition : IGraphObject
    {
        /// <summary>
        /// Called when the state this condition is attached to has been entered.
        /// </summary>
        void OnStateEntered();

        /// <summary>
        /// Called whenever the state update tick was sent.
        /// </summary>
        void OnStateUpdated();

        /// <summary>
        /// Called when the state this condition is attached to has been exited.
        /// </summary>
        void OnStateExit();      

        /// <summary>
        /// Returns a value that indicates if the condition is valid.
        /// </summary>
        bool Validate();

        /// <summary>
        /// Called when the transition this condition is attached to has been 
        /// validated and was picked.
        /// </summary>
        void OnTransitioned();
    }
}

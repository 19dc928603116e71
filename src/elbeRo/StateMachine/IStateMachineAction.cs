namespace elbeRo.StateMachine
{
    /// <summary>
    /// Marks an action of the general state-machine library, usable in any machine.
    /// </summary>
    public interface IStateMachineAction : IAction
    {
    }

    /// <summary>
    /// Marks an action that machines of different kinds share (the game's show and menu flows).
    /// </summary>
    public interface ISharedAction : IAction
    {
    }
}

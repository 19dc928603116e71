namespace elbeRo.StateMachine.Conditions
{
    /// <summary>
    /// Marks a condition that machines of different kinds share (the game's show and menu flows).
    /// </summary>
    public interface ISharedCondition : ICondition
    {
    }
}

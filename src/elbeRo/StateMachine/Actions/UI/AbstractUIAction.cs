/*
 * Empty base for UI actions, adding nothing to SerializedAction.
 */
namespace elbeRo.StateMachine.Actions.UI
{
    public abstract class AbstractUIAction : SerializedAction, IStateMachineAction
    {
    }
}

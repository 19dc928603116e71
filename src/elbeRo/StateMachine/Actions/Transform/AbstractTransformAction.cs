using elbeRo.StateMachine.Actions.GameObject;

namespace elbeRo.StateMachine.Actions.Transform
{
    /// <summary>
    /// Base for actions that work on the transform of the action's GameObject.
    /// </summary>
    public abstract class AbstractTransformAction : AbstractGameObjectAction, IStateMachineAction
    {
        /// <summary>
        /// The transform of the GameObject, or null without one. Written with its full name: the
        /// sibling namespace Actions.Transform hides the short one.
        /// </summary>
        protected UnityEngine.Transform Transform
        {
            get { return this.GameObject ? this.GameObject.transform : null; }
        }
    }
}

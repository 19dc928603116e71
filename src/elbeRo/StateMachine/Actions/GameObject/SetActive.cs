/*
 * On state entry, turns the action's GameObject on or off from a bool parameter that defaults to
 * true. It does this through the SetActiveAndNotifyChildren extension, and is skipped when there
 * is no GameObject.
 */
namespace elbeRo.StateMachine.Actions.GameObject
{
    using elbeRo.Extensions;
    using elbeRo.StateMachine.Parameters;
    using UnityEngine;

    [AddComponentMenu("GameObject/Set Active")]
    public sealed class SetActive : AbstractGameObjectAction
    {
        [SerializeField]
        private BoolParameter active = true;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (GameObject)
            {
                this.GameObject.SetActiveAndNotifyChildren(this.active);
            }
        }
    }
}

/*
 * Places the action's GameObject at a world-space position taken from a parameter on state entry.
 * When everyFrame is set it does so again on every state update, so the object follows a parameter
 * that changes while the state runs.
 */
namespace elbeRo.StateMachine.Actions.GameObject
{
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    [AddComponentMenu("GameObject/Set Position")]
    public sealed class SetPosition : AbstractGameObjectAction
    {
        [SerializeField]
        private Vector3Parameter position;

        [SerializeField]
        private bool everyFrame;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (GameObject)
            {
                this.GameObject.transform.position = position;
            }
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            // Without everyFrame the position is written only once, at entry.
            if (everyFrame && GameObject)
            {
                this.GameObject.transform.position = this.position;
            }
        }
    }
}

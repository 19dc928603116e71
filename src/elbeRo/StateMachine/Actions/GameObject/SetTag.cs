/*
 * On state entry, gives the action's GameObject the chosen tag, and gives it to every descendant
 * too when includeChildren is set.
 */
namespace elbeRo.StateMachine.Actions.GameObject
{
    using elbeRo.Attributes;

    using UnityEngine;

    [AddComponentMenu("GameObject/Set Tag")]
    public sealed class SetTag : AbstractGameObjectAction
    {
        [Tag]
        [SerializeField]
        private string tag;

        [SerializeField]
        private bool includeChildren;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (GameObject)
            {
                this.GameObject.tag = tag;
                if (includeChildren)
                {
                    // Passing true includes inactive children. The result also contains the root's
                    // own Transform, so the root is tagged a second time.
                    foreach (Transform child in this.GameObject.GetComponentsInChildren<Transform>(true))
                    {
                        child.gameObject.tag = tag;
                    }
                }
            }
        }
    }
}

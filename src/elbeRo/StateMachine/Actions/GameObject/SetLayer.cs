/*
 * On state entry, moves the action's GameObject, and its children too when includeChildren is set,
 * to the chosen layer via the SetLayer extension.
 */
namespace elbeRo.StateMachine.Actions.GameObject
{
    using elbeRo.Attributes;
    using elbeRo.Extensions;

    using UnityEngine;

    [AddComponentMenu("GameObject/Set Layer")]
    public sealed class SetLayer : AbstractGameObjectAction
    {
        /// <summary>
        /// Layer index, picked in the inspector through LayerField.
        /// </summary>
        [LayerField]
        [SerializeField]
        private int layer;

        [SerializeField]
        private bool includeChildren;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (GameObject)
            {
                this.GameObject.SetLayer(this.layer, this.includeChildren);
            }
        }
    }
}

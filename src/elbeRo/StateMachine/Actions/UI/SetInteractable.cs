/*
 * Sets the Interactable flag on a button's UGUIEventListener from a bool parameter on state entry,
 * skipping the step when no button is assigned.
 */
using UnityEngine;
using elbeRo.UI.UGUI;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.UI
{
    [AddComponentMenu("UI/Set Interactable")]
    public sealed class SetInteractable : AbstractUIAction
    {
        [SerializeField]
        private GameObjectParameter button;

        /// <summary>
        /// The bool initializer relies on an implicit conversion to BoolParameter.
        /// </summary>
        [SerializeField]
        private BoolParameter interactable = false;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (button.Value)
            {
                UGUIEventListener.Get(button).Interactable = interactable;
            }
        }
    }
}

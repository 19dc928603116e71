/*
 * Deactivates a menu through MenuManager on state entry, either with its transition or at once.
 * When that finishes, it sets an optional trigger parameter.
 */
using UnityEngine;
using elbeRo.UI.Window;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.UI
{
    [AddComponentMenu("UI/Deactivate Menu")]
    public sealed class DeactivateMenu : AbstractMenuAction
    {
        [SerializeField]
        private bool immediately;

        /// <summary>
        /// When this is set, DeactivateMenu will signal this trigger parameter
        /// when the menu transition is finished.
        /// </summary>
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference, Optional = ParameterAttribute.OptionalType.Optional)][SerializeField]
        private TriggerParameter finishedTrigger;


        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // Unity's object truth test skips all of the work when no manager instance exists.
            if (MenuManager.Instance)
            {
                // A null or empty menuName falls back to the menu that MenuManager reports as
                // current.
                Menu _menu = !string.IsNullOrEmpty(menuName) ? MenuManager.Instance.GetMenu(menuName) : MenuManager.Instance.CurrentMenu;
                if (!immediately)
                {
                    // In this branch the trigger is set later, by the callback handed to
                    // MenuManager here.
                    MenuManager.Instance.DeactivateMenu(_menu, OnTriggerFinish);
                }
                else
                {
                    MenuManager.Instance.DeactivateMenuImmediately(_menu);
                    // With no transition to wait for, the trigger is set straight away.
                    OnTriggerFinish();
                }
            }
        }

        /// <summary>
        /// Callback when the Menu transition is finished
        /// </summary>
        private void OnTriggerFinish()
        {
            // finishedTrigger is optional, so Value is only written when its Parameter is present.
            if (finishedTrigger.Parameter)
            {
                finishedTrigger.Value = true;
            }
        }
    }
}

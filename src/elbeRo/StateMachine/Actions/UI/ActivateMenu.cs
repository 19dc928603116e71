using UnityEngine;
using elbeRo.UI.Window;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.UI
{
    [AddComponentMenu("UI/Activate Menu")]
    public sealed class ActivateMenu : AbstractMenuAction
    {

        [SerializeField]
        private bool immediately;

        /// <summary>
        /// When this is set, ActivateMenu will signal this trigger parameter
        /// when the menu transition is finished. 
        /// </summary>
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference, Optional = ParameterAttribute.OptionalType.Optional)]
        [SerializeField]
        private TriggerParameter finishedTrigger;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // Without a MenuManager instance nothing happens, and finishedTrigger is never set.
            if (MenuManager.Instance)
            {
                if (!immediately)
                {
                    MenuManager.Instance.ActivateMenu(menuName, OnTriggerFinish);
                }
                else
                {
                    MenuManager.Instance.ActivateMenuImmediately(menuName);
                    // The immediate path sets the trigger synchronously, within this same
                    // OnStateEnter call.
                    OnTriggerFinish();
                }
            }
        }

        /// <summary>
        /// Callback when the Menu transition is finished
        /// </summary>
        private void OnTriggerFinish()
        {
            // The trigger is optional, so skip it when no parameter is bound.
            if (finishedTrigger.Parameter)
            {
                finishedTrigger.Value = true;
            }
        }

    }
}

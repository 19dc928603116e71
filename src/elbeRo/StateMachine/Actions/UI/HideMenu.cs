/*
 * Looks up a menu by name on state entry and, if found, calls Hide when immediately is false or
 * TweenOut when it is true.
 */
using UnityEngine;
using elbeRo.UI.Window;

namespace elbeRo.StateMachine.Actions.UI
{
    [AddComponentMenu("UI/Hide Menu")]
    public sealed class HideMenu : AbstractMenuAction
    {
        [SerializeField]
        private bool immediately;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            var _menu = MenuManager.Instance.GetMenu(menuName);
            // If the lookup finds no menu, this action does nothing.
            if (_menu)
            {
                if (!immediately)
                {
                    _menu.Hide();
                }
                else
                {
                    _menu.TweenOut();
                }
            }
        }
    }
}

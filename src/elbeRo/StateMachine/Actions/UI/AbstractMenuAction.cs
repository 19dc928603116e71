/*
 * Base for menu actions, holding the menu name chosen through a Menu window field.
 */
using elbeRo.Attributes;
using UnityEngine;
using elbeRo.UI.Window;

namespace elbeRo.StateMachine.Actions.UI
{
    public abstract class AbstractMenuAction : AbstractUIAction
    {
        [WindowField(typeof(Menu))]
        [SerializeField]
        protected string menuName;
    }
}

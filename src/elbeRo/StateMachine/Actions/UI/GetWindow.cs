/*
 * Finds a window under MenuManager by its object name and writes its GameObject to result on state
 * entry.
 */
using UnityEngine;
using elbeRo.UI.Window;
using elbeRo.Attributes;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.UI
{
    [AddComponentMenu("UI/UI: Window")]
    public class GetWindow : AbstractMenuAction
    {
        [SerializeField]
        [WindowField]
        protected string windowName;

        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private GameObjectParameter result;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // GetComponentsInChildren without arguments skips inactive objects and also searches
            // the manager's own object.
            var _window =  MenuManager.Instance.GetComponentsInChildren<IWindow>();
            for (int i = 0; i < _window.Length; i++) {
                // Names must match exactly. The first match wins, and if nothing matches, result
                // is left unchanged.
                if (_window[i].Object.name == windowName)
                {
                    result.Value = _window[i].Object as UnityEngine.GameObject;
                    break;
                }
            }
        }
    }
}

/*
 * On state entry, renames the action's GameObject to the string parameter's value, converted on
 * assignment; nothing happens if the GameObject is missing.
 */
namespace elbeRo.StateMachine.Actions.GameObject
{
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    [AddComponentMenu("GameObject/Set Name")]
    public sealed class SetName : AbstractGameObjectAction
    {
        [SerializeField]
        private StringParameter gameObjectName;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (GameObject)
            {
                GameObject.name = gameObjectName;
            }
        }
    }
}

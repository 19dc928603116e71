/*
 * Copies the global physics gravity vector into the gravity parameter once, on state entry; later
 * changes to gravity are not seen until the state is entered again.
 */
using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Actions.Physics
{
    [AddComponentMenu("Physics/Physics: Get Gravity")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics-gravity.html")]
    public sealed class GetGravity : SerializedAction, IStateMachineAction
    {
        [SerializeField, Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private Vector3Parameter gravity;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            gravity.Value = UnityEngine.Physics.gravity;
        }
    }
}

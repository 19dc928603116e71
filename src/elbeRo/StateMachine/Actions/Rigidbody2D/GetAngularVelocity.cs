/*
 * Copies the Rigidbody2D's current angular velocity into a referenced float parameter once per
 * state entry; it is a snapshot, not refreshed while the state runs, and left unchanged when no
 * body exists.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// The rotation speed of the object in degrees per second.
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Angular Velocity")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-angularVelocity.html")]
    public sealed class GetAngularVelocity : AbstractRigidbody2DAction
    {
        [SerializeField]
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        private Parameters.FloatParameter angularVelocity;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            if (Rigidbody2D)
            {
                angularVelocity.Value = Rigidbody2D.angularVelocity;
            }
        }
    }
}

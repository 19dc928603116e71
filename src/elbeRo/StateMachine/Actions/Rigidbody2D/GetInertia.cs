/*
 * Reads the Rigidbody2D's rotational inertia once on state entry and stores it in a referenced
 * FloatParameter. Nothing is written when no body is available.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Inertia")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-inertia.html")]
    /// <summary>
    /// Gets the rotational inertia of the rigidbody2D.
    /// </summary>
    public sealed class GetInertia : AbstractRigidbody2DAction
    {
        /// <summary>
        /// Despite the field name, this receives the single scalar inertia value of the 2D body.
        /// </summary>
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private FloatParameter inertiaTensor;
      
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                inertiaTensor.Value = Rigidbody2D.inertia;
            }
        }
    }
}

/*
 * Reads the Rigidbody2D's constraint flags once on state entry and places them, as a
 * RigidbodyConstraints2D value, in a referenced instance parameter rather than a numeric one; with
 * no body, nothing is written.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// Controls which degrees of freedom are allowed for the simulation of this Rigidbody2D.
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Constraints")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-constraints.html")]
    public sealed class GetConstraints : AbstractRigidbody2DAction
    {
        [SerializeField]
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        private Parameters.InstanceParameter constraints;
        
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                constraints.Value = Rigidbody2D.constraints;
            }
        }
    }
}

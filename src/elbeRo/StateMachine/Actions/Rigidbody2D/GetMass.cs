/*
 * Stores the Rigidbody2D's mass in a referenced FloatParameter once, at state entry. The snapshot
 * is not refreshed while the state runs.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-mass.html")]
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Mass")]
    /// <summary>
    /// Returns The mass of the rigidbody.
    /// </summary>
    public sealed class GetMass : AbstractRigidbody2DAction
    {
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private FloatParameter mass;
      
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                // Assigns through Value rather than replacing the field, so the referenced
                // parameter object itself is updated.
                mass.Value = Rigidbody2D.mass;
            }
        }
    }
}

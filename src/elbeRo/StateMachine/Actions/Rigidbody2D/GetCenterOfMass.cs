/*
 * On state entry, stores the Rigidbody2D's center of mass, a 2D point in the body's local space,
 * in a referenced vector parameter; the value is read once and kept unchanged if no body is found.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// The center of mass relative to the transform's origin.
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Center Of Mass")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-centerOfMass.html")]
    public sealed class GetCenterOfMass : AbstractRigidbody2DAction
    {
        [SerializeField]
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        private Parameters.Vector2Parameter centerOfMass;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                centerOfMass.Value = Rigidbody2D.centerOfMass;
            }
        }
    }
}

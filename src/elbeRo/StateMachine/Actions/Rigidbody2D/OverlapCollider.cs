/*
 * On state entry, asks the physics system which colliders overlap the Rigidbody2D's attached
 * colliders under a ContactFilter2D. It then publishes the count and a trimmed array of the hits
 * to two optional parameters.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: OverlapCollider")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D.OverlapCollider.html")]
    /// <summary>
    /// Checks whether the rigidbody collider overlaps any other collider or not.
    /// </summary>
    public sealed class OverlapCollider : AbstractRigidbody2DAction
    {
        [SerializeField]
        private ContactFilter2D contactFilter;

        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference, Optional = ParameterAttribute.OptionalType.Optional)]
        [TooltipAttribute("The result is an array of Collider2D")]
        private InstanceParameter overlappedColliders;

        /// <summary>
        /// Initialized to positive infinity, a value no real count can take, until a query
        /// overwrites it.
        /// </summary>
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference, Optional = ParameterAttribute.OptionalType.Optional)]
        private FloatParameter numOverlaps = float.PositiveInfinity;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                // The buffer caps captured results at 32, so any overlaps beyond that are not
                // reported.
                Collider2D[] colliders = new Collider2D[32];
                int count = Rigidbody2D.OverlapCollider(contactFilter, colliders);
                // Trims the unused slots. For example, 3 hits leave an array of length 3, and zero
                // hits give an empty array rather than null.
                System.Array.Resize(ref colliders, count);
                // The integer count is stored in a float parameter through the implicit
                // int-to-float conversion.
                numOverlaps.Value = count;
                overlappedColliders.Value = colliders;
            }
        }
    }
}

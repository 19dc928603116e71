/*
 * On state entry, measures the separation between the Rigidbody2D's colliders and a configured
 * Collider2D and stores the resulting ColliderDistance2D, which carries the distance and whether
 * the shapes overlap, in a referenced parameter.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// Calculates the minimum distance between this Collider and another Collider.
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Distance")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D.Distance.html")]
    public sealed class Distance : AbstractRigidbody2DAction
    {
        [SerializeField]
        [Parameters.Parameter(ClassType = typeof(UnityEngine.Collider2D))]
        private Parameters.ObjectParameter collider;

        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        [Tooltip("The result is of type ColliderDistance2D")]
        [SerializeField]
        private Parameters.InstanceParameter colliderDistance2D;
        
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                // The object parameter is cast with as, so a value that is not a Collider2D
                // arrives as null.
                colliderDistance2D.Value = Rigidbody2D.Distance(collider.Value as Collider2D);
            }
        }
    }
}

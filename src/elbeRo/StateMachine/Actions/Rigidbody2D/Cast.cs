/*
 * Sweeps the Rigidbody2D's attached collider shapes along a direction on state entry, collects up
 * to MaxHits results into a fixed buffer, trims it to the real count and publishes both the hit
 * array and the count to parameters.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// Casts the rigidbody shape into the scene starting at the body position and sweeping in the direction specified.
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Cast")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D.Cast.html")]
    public sealed class Cast : AbstractRigidbody2DAction
    {
        /// <summary>
        /// Buffer size: hits beyond 32 are not reported.
        /// </summary>
        private const int MaxHits = 32;

        [SerializeField]
        private Parameters.Vector2Parameter direction;
        
        [SerializeField]
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference, Optional = Parameters.ParameterAttribute.OptionalType.Optional)]
        [Tooltip("The result is an array of RaycastHit2D")]
        private Parameters.InstanceParameter results;
        
        [SerializeField]
        private Parameters.FloatParameter maxDistance = Mathf.Infinity;

        [SerializeField]        
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference, Optional = Parameters.ParameterAttribute.OptionalType.Optional)]
        private Parameters.FloatParameter numHits = Mathf.Infinity;
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                // A new buffer on each entry, so an array stored by an earlier entry is not
                // overwritten.
                RaycastHit2D[] hits = new RaycastHit2D[MaxHits];
                int count = Rigidbody2D.Cast(direction, hits, maxDistance);
                // Example: 5 hits leave a 5-element array; no hits leave an empty array, not null.
                System.Array.Resize(ref hits, count);
                numHits.Value = count;
                results.Value = hits;
            }
        }
    }
}

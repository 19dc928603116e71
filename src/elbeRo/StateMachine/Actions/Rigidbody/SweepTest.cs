/*
 * Sweeps the rigidbody's colliders along a direction once on state entry and stores the outcome in
 * two state machine parameters: whether anything was hit, and the RaycastHit with the hit details.
 * Trigger colliders are ignored unless the interaction setting says otherwise.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// Tests if a Rigidbody would collide with anything, if it was moved through the Scene. 
    /// </summary>
    [AddComponentMenu("Rigidbody/Rigidbody: SweepTest")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbod.SweepTest.html")]
    public sealed class SweepTest : AbstractRigidbodyAction
    {
        [SerializeField]
        private Parameters.Vector3Parameter direction;
        
        /// <summary>
        /// Defaults to infinity, so the sweep has no length limit unless one is set.
        /// </summary>
        [SerializeField]
        private Parameters.FloatParameter maxDistance = Mathf.Infinity;

        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference, Optional = Parameters.ParameterAttribute.OptionalType.Optional)]
        [SerializeField]
        private Parameters.BoolParameter hit;
        
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        [Tooltip("The result is a RaycastHit")]
        [SerializeField]
        private Parameters.InstanceParameter result;

        [SerializeField]
        private QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.Ignore;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody)
            {
                hit.Value = Rigidbody.SweepTest(direction,
                    out RaycastHit raycastHit,
                    maxDistance,
                    queryTriggerInteraction);

                // Written on a miss as well, so read the hit flag before relying on these details.
                result.Value = raycastHit;
            }
        }
    }
}

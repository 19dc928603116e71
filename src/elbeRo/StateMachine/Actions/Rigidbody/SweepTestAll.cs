/*
 * On state entry, sweeps the rigidbody along a direction and stores every hit, as a RaycastHit
 * array, in a referenced parameter; unlike the single-hit sweep there is no separate hit flag.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// Tests if a Rigidbody would collide with anything, if it was moved through the Scene. 
    /// </summary>
    [AddComponentMenu("Rigidbody/Rigidbody: SweepTestAll")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbod.SweepTestAll.html")]
    public sealed class SweepTestAll : AbstractRigidbodyAction
    {
        [SerializeField]
        private Parameters.Vector3Parameter direction;

        /// <summary>
        /// Infinite by default, sweeping without a distance limit.
        /// </summary>
        [SerializeField]
        private Parameters.FloatParameter maxDistance = Mathf.Infinity;

        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        [Tooltip("The result is an array of RaycastHit")]
        private Parameters.InstanceParameter hits;
        
        /// <summary>
        /// Trigger colliders are skipped unless this is changed from Ignore.
        /// </summary>
        [SerializeField]
        private QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.Ignore;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            if (Rigidbody)
            {
                // An empty array means nothing was hit.
                hits.Value = Rigidbody.SweepTestAll(direction, maxDistance, queryTriggerInteraction);
            }
        }
    }
}

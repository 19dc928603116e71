/*
 * Casts a 2D ray from origin along direction for up to maxDistance and stores every RaycastHit2D
 * along it as an array in the hits reference. The cast runs on state entry and repeats on each
 * update while everyFrame is set, replacing the previous array.
 */
using System.Linq;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Physics2D
{
    /// <summary>
    /// Casts a ray, from point origin, in direction direction, of length distance, against all colliders in the scene.
    /// XYZ or XY (2D).
    /// </summary>
    [AddComponentMenu("Physics2D/Physics2D: RaycastAll")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics2D.RaycastAll.html")]
    public sealed class RaycastAll : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector2Parameter origin;
        [SerializeField]
        private Vector2Parameter direction;
        /// <summary>
        /// Positive infinity by default, so the ray is not limited in length.
        /// </summary>
        [SerializeField]
        private FloatParameter maxDistance = float.PositiveInfinity;
        [SerializeField]
        private LayerMask layerMask = ~0;
        /// <summary>
        /// Infinite lower and upper bounds mean no Z-depth filtering by default.
        /// </summary>
        [SerializeField]
        private FloatParameter minDepth = float.NegativeInfinity;
        [SerializeField]
        private FloatParameter maxDepth = float.PositiveInfinity;
        [SerializeField]
        private bool everyFrame;
        [Tooltip("The result is an array of RaycastHit2D")]
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private InstanceParameter hits;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            PerformRayCast();
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            if (this.everyFrame)
            {
                this.PerformRayCast();
            }
        }

        private void PerformRayCast()
        {
            // A new array is allocated on each call, and it is empty rather than null when the ray
            // hits nothing.
            this.hits.Value = UnityEngine.Physics2D.RaycastAll(this.origin, this.direction, this.maxDistance, this.layerMask.value, minDepth, maxDepth);
        }
    }
}

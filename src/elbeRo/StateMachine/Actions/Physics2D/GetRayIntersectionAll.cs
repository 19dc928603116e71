using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Physics2D
{
    /// <summary>
    /// Checks if a ray would intersect with a Collider.
    /// This allows you to check if there are any Colliders along a ray that is infinitely thin.
    /// XYZ or XY (2D).
    /// </summary>
    [AddComponentMenu("Physics2D/Physics2D: GetRayIntersectionAll")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics2D.GetRayIntersectionAll.html")]
    public sealed class GetRayIntersectionAll : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector3Parameter rayOrigin;
        [SerializeField]
        private Vector3Parameter rayDirection;
        /// <summary>
        /// Infinite by default, so the ray has no length limit.
        /// </summary>
        [SerializeField]
        private FloatParameter maxDistance = float.PositiveInfinity;
        /// <summary>
        /// All bits set, so every layer is tested until narrowed.
        /// </summary>
        [SerializeField]
        private LayerMask layerMask = ~0;
        [SerializeField]
        private bool everyFrame;
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        [Tooltip("An array of RaycastHit2D")]
        private InstanceParameter result;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            // Cast once on entry so the result is filled before the first update.
            PerformCast();
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            if (this.everyFrame)
            {
                this.PerformCast();
            }
        }

         private void PerformCast()
        {
            // Both vectors are 3D. Ray normalizes the direction, so only its heading matters. The
            // stored value is a RaycastHit2D array.
            this.result.Value = UnityEngine.Physics2D.GetRayIntersectionAll(new Ray(this.rayOrigin, this.rayDirection), this.maxDistance, this.layerMask);
        }
    }
}

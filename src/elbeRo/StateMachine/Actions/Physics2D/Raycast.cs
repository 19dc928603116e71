/*
 * Casts a 2D ray from origin along direction for up to maxDistance and stores the first hit as a
 * RaycastHit2D in the hitInfo reference. The cast runs on state entry and again on each update
 * when everyFrame is set.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Physics2D
{
    /// <summary>
    /// Casts a ray against Colliders in the scene.
    /// XYZ or XY (2D).
    /// </summary>
    [AddComponentMenu("Physics2D/Physics2D: Raycast")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics2D.Raycast.html")]
    public sealed class Raycast : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector2Parameter origin;
        [SerializeField]
        private Vector2Parameter direction;
        /// <summary>
        /// Positive infinity gives an unbounded ray by default.
        /// </summary>
        [SerializeField]
        private FloatParameter maxDistance = float.PositiveInfinity;
        [SerializeField]
        private LayerMask layerMask = ~0;
        [SerializeField]
        private FloatParameter minDepth = float.NegativeInfinity;
        /// <summary>
        /// With minDepth at negative infinity, this default applies no Z-depth filter.
        /// </summary>
        [SerializeField]
        private FloatParameter maxDepth = float.PositiveInfinity;
        [SerializeField]
        private bool everyFrame;
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private InstanceParameter hitInfo;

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
            // A RaycastHit2D is stored even on a miss, and its collider is then null.
            this.hitInfo.Value = UnityEngine.Physics2D.Raycast(this.origin, this.direction, this.maxDistance, this.layerMask.value, minDepth, maxDepth);
        }
    }
}

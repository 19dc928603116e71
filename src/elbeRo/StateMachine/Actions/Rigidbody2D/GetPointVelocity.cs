/*
 * Samples the Rigidbody2D's velocity at a world-space point once on state entry and stores it in
 * the veloctiy parameter. The result combines the body's linear velocity with the effect of its
 * angular velocity at that point.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// Gets the velocity of the rigidbody at the point worldPoint in global space.
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Point Velocity")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D.GetPointVelocity.html")]
    public sealed class GetPointVelocity : AbstractRigidbody2DAction
    {
        /// <summary>
        /// Given in world coordinates and converted implicitly to Vector2 when passed to
        /// GetPointVelocity.
        /// </summary>
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private Vector2Parameter worldPoint;
        
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private Vector2Parameter veloctiy;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                // A point at the body's center of mass yields just the linear velocity. Points
                // farther away add more rotational speed when the body spins.
                veloctiy.Value = Rigidbody2D.GetPointVelocity(worldPoint);
            }
        }
    }
}

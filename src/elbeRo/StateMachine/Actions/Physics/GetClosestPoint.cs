/*
 * Finds the point on a collider nearest to point and writes it into closestPoint. It does this
 * once on state entry and again on each state update when everyFrame is set.
 */
using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Actions.Physics
{
    [AddComponentMenu("Physics/Physics: GetClosestPoint")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics.GetClosestPoint.html")]
    public sealed class GetClosestPoint : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector3Parameter point;

        /// <summary>
        /// Holds a generic object; only a Collider is usable by the query.
        /// </summary>
        [SerializeField]
        private ObjectParameter collider;

        [SerializeField]
        private Vector3Parameter colliderPosition;

        [SerializeField]
        private QuaternionParameter colliderRotation;

        [SerializeField]
        private bool everyFrame;

        [SerializeField, Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private Vector3Parameter closestPoint;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            closestPoint.Value = CalculateClosestPoint();
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            if (everyFrame)
            {
                closestPoint.Value = CalculateClosestPoint();
            }
        }

        private Vector3 CalculateClosestPoint()
        {
            // The as cast turns any value that is not a Collider into null. The collider is
            // treated as lying at colliderPosition and colliderRotation rather than at its
            // transform, and a point already inside it comes back unchanged.
            return UnityEngine.Physics.ClosestPoint(point, collider.Value as UnityEngine.Collider, colliderPosition, colliderRotation);
        }
    }
}

/*
 * Casts a segment from start to end and stores every RaycastHit2D along it as an array in the
 * hitInfo reference. This happens on state entry and again on each update when everyFrame is set.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Physics2D
{
    /// <summary>
    /// Returns all collider that intersect the line  between start and end.
    /// XYZ or XY (2D).
    /// </summary>
    [AddComponentMenu("Physics2D/Physics2D: LinecastAll")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics2D.LinecastAll.html")]
    public sealed class LinecastAll : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector2Parameter start;
        [SerializeField]
        private Vector2Parameter end;
        [SerializeField]
        private LayerMask layerMask = ~0;
        /// <summary>
        /// Negative infinity leaves no lower bound on collider Z depth.
        /// </summary>
        [SerializeField]
        private FloatParameter minDepth = float.NegativeInfinity;
        [SerializeField]
        private bool everyFrame;
        [Tooltip("The result is an array of RaycastHit2D")]
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private InstanceParameter hitInfo;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            PerformLineCast();
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            if (this.everyFrame)
            {
                PerformLineCast();
            }
        }

        private void PerformLineCast()
        {
            // A new array is stored on each call, and it is empty when nothing lies on the line.
            // The upper depth bound stays at Unity's default because maxDepth is not passed.
            this.hitInfo.Value = UnityEngine.Physics2D.LinecastAll(this.start, this.end, this.layerMask.value, minDepth);
        }
    }
}

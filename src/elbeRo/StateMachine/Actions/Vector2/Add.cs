/*
 * Small Vector2 math actions for the state machine. Each one reads its parameters, computes with
 * Vector2 and writes result on state entry. Every action except Down recomputes on each update
 * while everyFrame is set. Parameters are passed straight into Vector2 methods through implicit
 * conversions.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Vector2
{
    /// <summary>
    /// Component-wise sum. For example, (1,2) plus (3,-1) gives (4,1).
    /// </summary>
    [AddComponentMenu("Vector2/Vector2: Add")]
    public sealed class Add : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector2Parameter a;

        [SerializeField]
        private Vector2Parameter b;

        [SerializeField]
        private bool everyFrame;

        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private Vector2Parameter result;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            result.Value = a.Value + b.Value;
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                // Recomputing on each update keeps result in step with changes to a and b.
                result.Value = a.Value + b.Value;
            }
        }
    }


    /// <summary>
    /// Unsigned angle in degrees between from and to, ranging from 0 to 180. (1,0) and (0,1) give
    /// 90, and the direction of the turn is lost.
    /// </summary>
    [AddComponentMenu("Vector2/Vector2: Angle")]
    public sealed class Angle : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector2Parameter from;

        [SerializeField]
        private Vector2Parameter to ;

        [SerializeField]
        private bool everyFrame;

        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private FloatParameter result;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            result.Value = UnityEngine.Vector2.Angle(from, to);
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                // Recomputing on each update follows later changes to from and to.
                result.Value = UnityEngine.Vector2.Angle(from, to);
            }
        }
    }


    /// <summary>
    /// Shortens from to at most maxLength while keeping its direction. (3,4) with maxLength 2 gives
    /// (1.2,1.6), and shorter vectors pass through unchanged.
    /// </summary>
    [AddComponentMenu("Vector2/Vector2: ClampMagnitude")]
    public sealed class ClampMagnitude : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector2Parameter from;

        [SerializeField]
        private FloatParameter maxLength;

        [SerializeField]
        private bool everyFrame;

        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private Vector2Parameter result;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            result.Value = UnityEngine.Vector2.ClampMagnitude(from, maxLength);
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                // maxLength is read on each update, so a changing limit takes effect on the next
                // update.
                result.Value = UnityEngine.Vector2.ClampMagnitude(from, maxLength);
            }
        }
    }


    /// <summary>
    /// Straight-line distance between points a and b. From (0,0) to (3,4) gives 5.
    /// </summary>
    [AddComponentMenu("Vector2/Vector2: Distance")]
    public sealed class Distance : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector2Parameter a;

        [SerializeField]
        private Vector2Parameter b;

        [SerializeField]
        private bool everyFrame;

        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private FloatParameter result;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            // The distance is symmetric, so swapping a and b gives the same result.
            result.Value = UnityEngine.Vector2.Distance(a, b);
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                result.Value = UnityEngine.Vector2.Distance(a, b);
            }
        }
    }


    /// <summary>
    /// Divides each component of a by the scalar b. (4,6) divided by 2 gives (2,3).
    /// </summary>
    [AddComponentMenu("Vector2/Vector2: Divide")]
    public sealed class Divide : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector2Parameter a;

        [SerializeField]
        private FloatParameter b;

        [SerializeField]
        private bool everyFrame;

        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private Vector2Parameter result;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            // b converts to float implicitly. A b of 0 follows float rules and gives infinite or
            // NaN components.
            result.Value = a.Value / b;
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                result.Value = a.Value / b;
            }
        }
    }


    /// <summary>
    /// Dot product of a and b. (1,2) and (3,4) give 11, and 0 means the vectors are perpendicular.
    /// </summary>
    [AddComponentMenu("Vector2/Vector2: Dot")]
    public sealed class Dot : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector2Parameter a;

        [SerializeField]
        private Vector2Parameter b;

        [SerializeField]
        private bool everyFrame;

        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private FloatParameter result;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            // Order does not matter: swapping a and b gives the same value.
            result.Value = UnityEngine.Vector2.Dot(a, b);
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                result.Value = UnityEngine.Vector2.Dot(a, b);
            }
        }
    }


    /// <summary>
    /// Writes (0,-1) to result once on entry. It has no update override, so it does not rewrite the
    /// value later.
    /// </summary>
    [AddComponentMenu("Vector2/Vector2: Down")]
    public sealed class Down : SerializedAction, IStateMachineAction
    {

        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private Vector2Parameter result;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            result.Value = UnityEngine.Vector2.down;
        }
    }


    /// <summary>
    /// Copies a Vector3 into a Vector2 through implicit conversion, dropping z. (1,2,3) becomes
    /// (1,2).
    /// </summary>
    [AddComponentMenu("Vector2/Vector2: FromVector3")]
    public sealed class FromVector3 : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector3Parameter vector;

        [SerializeField]
        private bool everyFrame;

        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private Vector2Parameter result;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            result.Value = vector.Value;
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                // Each update copies the current x and y again.
                result.Value = vector.Value;
            }
        }
    }


    /// <summary>
    /// Length of vector. (3,4) gives 5, and a zero vector gives 0.
    /// </summary>
    [AddComponentMenu("Vector2/Vector2: Get Magnitude")]
    public sealed class GetMagnitude : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector2Parameter vector;

        [SerializeField]
        private bool everyFrame;

        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private FloatParameter result;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            result.Value = vector.Value.magnitude;
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                // Recomputing on each update tracks changes in the vector's length.
                result.Value = vector.Value.magnitude;
            }
        }
    }
}

using System;

using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// The shortest distance from position to any position inside the Collider's bounds.
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbody.ClosestPointOnBounds.html"/>
	
	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody.GetClosestPointOnBounds.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: Get Closest Point On Bounds")]
	public sealed class GetClosestPointOnBounds : AbstractRigidbodyAction
	{
		/// <summary>
		/// The position to find the closest point to.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private Vector3Parameter position;

		/// <summary>
		/// Returns the shortest distance from position to any position inside the Collider's bounds.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private Vector3Parameter closestPoint;

        /// <summary>
        /// Called by the <see cref="StateMachine"/> when a state is entered.
        /// </summary>
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // The query point is read from the referenced parameter at entry, and the result is
            // stored once. A point already inside the bounds comes back unchanged. With no body
            // neither parameter is touched.
            if(this.Rigidbody)
                this.closestPoint.Value = this.Rigidbody.ClosestPointOnBounds(position);
        }
    }
}

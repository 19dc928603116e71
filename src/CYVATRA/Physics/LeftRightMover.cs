/*
 * Moves the object every frame by speedVector times deltaTime, in the object's local space because
 * Translate defaults to Space.Self. The x component is reversed once each time local x goes past
 * maxX or below minX. The state field stops the sign from flipping again on the following frames
 * while the object is still beyond the limit. The selection gizmo draws the range and its
 * midpoint.
 */
using elbeRo.General;
using UnityEngine;

namespace CYVATRA.Physics
{
	[AddComponentMenu("EvdaTia/Physics/LeftRightMover")]
	public sealed class LeftRightMover : CachedMonoBehaviour
	{
		#region Fields

		[SerializeField]
		Vector3 speedVector;

		[SerializeField]
		float maxX;

		[SerializeField]
		float minX;

		/// <summary>
		/// Starts as Right, so an object that begins below minX does not flip until it passes maxX.
		/// </summary>
		LeftRightState leftRightState = LeftRightState.Right;

		#endregion Fields

		#region Methods

		#region Unity Callbacks

		void Update()
		{
			var localPosition = cachedTransform.localPosition;
			if (localPosition.x > maxX)
			{
				if (leftRightState != LeftRightState.Left)
				{
					// A speed x of 2 becomes -2 on crossing maxX; the next frames, still past
					// maxX, leave it unchanged.
					speedVector.x *= -1f;
					leftRightState = LeftRightState.Left;
				}
			}
			else if (cachedTransform.localPosition.x < minX)
			{
				if (leftRightState != LeftRightState.Right)
				{
					speedVector.x *= -1f;
					leftRightState = LeftRightState.Right;
				}
			}

			cachedTransform.Translate(speedVector * Time.deltaTime);
		}

		void OnDrawGizmosSelected()
		{
			var oldColor = Gizmos.color;
			Gizmos.color = Color.white;
			// The world-space point where local x would be zero along the object's right axis.
			var center = transform.position - transform.right * transform.localPosition.x;
			var minPos = center + transform.right * minX;
			var maxPos = center + transform.right * maxX;
			Gizmos.DrawLine(minPos, maxPos);
			Gizmos.color = Color.red;
			Gizmos.DrawSphere(minPos, 0.2f);
			Gizmos.DrawSphere(maxPos, 0.2f);

			Gizmos.color = Color.yellow;
			Gizmos.DrawSphere((minPos + maxPos) / 2f, 0.2f);
			Gizmos.color = oldColor;
		}

		#endregion

		#endregion Methods

		#region Nested Types

		enum LeftRightState
		{
			Left,
			Right
		}
		#endregion Nested Types
	}
}

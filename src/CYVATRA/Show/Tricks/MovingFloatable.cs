/*
 * Moves an obstacle back and forth between StartPosition + min and StartPosition + max, starting
 * only after the ObstacleEffectTweenScale in its children reports completion; without such a child
 * it never moves.
 */
using UnityEngine;


namespace CYVATRA.Show.Tricks
{
	[AddComponentMenu("CYVATRA/Show/MovingFloatable")]
	public sealed class MovingFloatable : AbstractPhysicsObstacle
	{
		[SerializeField]
		private Vector3 min;

		[SerializeField]
		private Vector3 max;

		[SerializeField]
		private float speed = 4f;

		private float val;

		private int sign = 1;

		private bool tweenCompleted;

		public override void Initialize(Vector3 position, Quaternion rotation, Vector3 scale)
		{
			base.Initialize(position, rotation, scale);

			// Starts from StartPosition, the origin that both endpoints are offset from.
			transform.position = StartPosition;

			ObstacleEffectTweenScale obsTween = GetComponentInChildren<ObstacleEffectTweenScale>();
			if (obsTween)
			{
				obsTween.OnTweenComplete += delegate()
				{
					tweenCompleted = true;
				};
			}
		}

		private void LateUpdate()
		{
			if(tweenCompleted) {
				// val is clamped to 0..1, so the position holds at the end and the sign
				// turns toward the other end. Speed 4 gives 0.25 s per leg.
				val += speed * Time.deltaTime * sign;
				val = Mathf.Clamp01(val);

				// With min (-2, 0, 0) and max (2, 0, 0), val 0.5 puts the object at StartPosition.
				cachedTransform.position = Vector3.Lerp(StartPosition + min, StartPosition + max, Mathf.Clamp01(val));

				if (val >= 1)
				{
					sign = -1;
				}
				else if (val <= 0)
				{
					sign = 1;
				}
			}
		}

		private void OnDrawGizmosSelected()
		{
			Color oldColor = Gizmos.color;
			Gizmos.color = Color.white;

			// Drawn from the current transform position rather than StartPosition; red spheres
			// mark the ends and yellow the midpoint.
			Vector3 startPos = this.transform.position;
			Vector3 startPoint = startPos + this.min;
			Vector3 endPoint = startPos + this.max;
			Gizmos.DrawLine(startPoint, endPoint);

			Gizmos.color = Color.red;
			Gizmos.DrawSphere(startPoint, 0.2f);
			Gizmos.DrawSphere(endPoint, 0.2f);

			Gizmos.color = Color.yellow;
			Gizmos.DrawSphere((startPoint + endPoint) / 2, 0.2f);

			Gizmos.color = oldColor;
		}
	}
}

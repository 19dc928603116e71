/*
 * Draws a vertical line from this object's position straight up by a set length. Each frame the
 * base follows the object, and the top either stays where Awake placed it or follows the object
 * too.
 */
namespace CYVATRA.Show.Tricks
{
	using elbeRo.General;
	using UnityEngine;

	[RequireComponent(typeof(LineRenderer))]
	[AddComponentMenu("CYVATRA/Show/BallConnection")]
	public class MultipleBallConnection : CachedMonoBehaviour
	{
		private LineRenderer lineRenderer;

		[SerializeField]
		private bool staticAnchor = true;
		[SerializeField]
		private float length = 100.0f;

		protected override void Awake()
		{
			base.Awake();

			this.lineRenderer = GetComponent<LineRenderer>();

			// Both points are written by index, so the LineRenderer needs at least two positions;
			// e.g. at (2,0,0) with length 100 the line runs to (2,100,0).
			lineRenderer.SetPosition(0, this.cachedTransform.position);
			this.lineRenderer.SetPosition(1, this.cachedTransform.position + (Vector3.up * this.length));
		}

		private void LateUpdate()
		{
			this.lineRenderer.SetPosition(0, this.cachedTransform.position);
			// With a static anchor the top keeps its Awake position while the base moves.
			if (!this.staticAnchor)
			{
				this.lineRenderer.SetPosition(1, this.cachedTransform.position + (Vector3.up * this.length));
			}
		}
	}
}

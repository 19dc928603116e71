/*
 * Draws a vertical line from this object by offset, once the parent's scale tween has finished, or
 * at Start if the parent is not tweening.
 */
using UnityEngine;
using elbeRo.General;


namespace CYVATRA.Show.Tricks
{
    public sealed class LineAnchorPoint : CachedMonoBehaviour
	{
		[SerializeField]
		private float offset;

		private LineRenderer lineRenderer;

		private ObstacleEffectTweenScale tweenEffect;

		

		private void Start()
		{
			this.lineRenderer = GetComponent<LineRenderer>();
			this.tweenEffect = this.transform.parent.GetComponent<ObstacleEffectTweenScale>();

			if (this.tweenEffect && this.tweenEffect.IsTweening)
			{
				this.tweenEffect.OnTweenComplete += SetPoints;
			}
			else
			{
				SetPoints();
			}
		}

		private void SetPoints()
		{
			if (this.tweenEffect)
			{
				this.tweenEffect.OnTweenComplete -= SetPoints;
			}
				
			this.lineRenderer.SetPosition(0, this.gameObject.transform.position);
			// The second point shifts only y: at (2, 3, 0) with offset 5 it is (2, 8, 0), and a
			// negative offset draws the line downward.
			this.lineRenderer.SetPosition(1, new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y + this.offset, this.gameObject.transform.position.z));
		}
	}
}

/*
 * Completes the parent's Objective once a collider with the configured tag enters this trigger,
 * then tells that collider's IceHockeyPuck and fades out the parent Obstacle.
 */
using UnityEngine;

using elbeRo;
using elbeRo.Attributes;
using CYVATRA.Game.Dolphin;

namespace CYVATRA.Show.Tricks
{
	public sealed class IceHockeyGoalTarget : MonoBehaviour
	{
		[Tag]
		[SerializeField]
		private string targetTag = "Untagged";

		private Objective objective;


		private void Start()
		{
			this.objective = this.transform.parent.GetComponent<Objective>();
		}

		private void OnTriggerEnter(Collider col)
		{
			// The IsCompleted check makes every later entry do nothing.
			if (col != null && col.CompareTag(this.targetTag) && !this.objective.IsCompleted)
			{
				this.objective.SetCompleted(Dolphin.Instance);
				col.GetComponent<IceHockeyPuck>().SetObjectiveComplete();
				this.transform.parent.GetComponent<Obstacle>().FadeAndDestroy(true);
			}
		}
	}
}

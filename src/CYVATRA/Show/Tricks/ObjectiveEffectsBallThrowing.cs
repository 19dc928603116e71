/*
 * Variant of the effects component that always observes the Objective on its direct parent,
 * replacing whatever the base Awake found.
 */
namespace CYVATRA.Show.Tricks
{
	using UnityEngine;

	[AddComponentMenu("CYVATRA/Show/Objective/ObjectiveEffectsBallThrowing")]
	public sealed class ObjectiveEffectsBallThrowing : ObjectiveEffects
	{
		// Unity message(s):
		protected override void Awake()
		{
			base.Awake();

			// Drops the base subscriptions first so that no handler is left on a different
			// objective.
			if (this.objective)
			{
				this.objective.onObjectiveFailed -= OnFailed;
				this.objective.onObjectiveCompleted -= OnCompleted;
			}

			// Requires a parent transform that carries an Objective.
			this.objective = this.cachedTransform.parent.GetComponent<Objective>();
			this.objective.onObjectiveFailed -= OnFailed;
			this.objective.onObjectiveFailed += OnFailed;

			this.objective.onObjectiveCompleted -= OnCompleted;
			this.objective.onObjectiveCompleted += OnCompleted;
		}
	}
}

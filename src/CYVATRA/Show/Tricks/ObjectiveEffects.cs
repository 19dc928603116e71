/*
 * Plays visual and audio feedback for an objective's outcome and removes the related obstacle. The
 * objective comes from the inspector, this object or a parent, and its completed and failed events
 * are subscribed while enabled. On completion, the success effect spawns at a chosen spot and the
 * obstacle fades as a success. On failure, the fail effect spawns, a sound plays and the obstacle
 * fades as a failure.
 */
namespace CYVATRA.Show.Tricks
{
	using elbeRo.General;
	using elbeRo.Audio;
	using UnityEngine;
	using elbeRo.Pooling;

	[AddComponentMenu("CYVATRA/Show/Objective/ObjectiveEffects")]
	public class ObjectiveEffects : CachedMonoBehaviour
	{
		[Tooltip("The objective to observe. Can be left empty if objective is on same GameObject.")]
		[SerializeField]
		protected Objective objective;

		[SerializeField]
		public GameObject successEffect;

		[SerializeField]
		public GameObject failEffect;

		[SerializeField]
		public Collider failShape;

		[SerializeField]
		public Collider successShape;

		// Unity message(s):
		protected override void Awake()
		{
			base.Awake();

			// A missing inspector reference is filled first from this object, then from its
			// parents.
			if ( this.objective == null)
			{
				this.objective = GetComponent<Objective>();
			}

			if (!this.objective)
			{
				this.objective = GetComponentInParent<Objective>();
			}

			if (this.objective)
			{
				// Removing before adding keeps a single handler, since OnEnable repeats the same
				// subscription.
				this.objective.onObjectiveFailed -= OnFailed;
				this.objective.onObjectiveFailed += OnFailed;

				this.objective.onObjectiveCompleted -= OnCompleted;
				this.objective.onObjectiveCompleted += OnCompleted;
			}

		}

		protected override void OnEnable()
		{
			if (this.objective)
			{
				this.objective.onObjectiveFailed -= OnFailed;
				this.objective.onObjectiveFailed += OnFailed;

				this.objective.onObjectiveCompleted -= OnCompleted;
				this.objective.onObjectiveCompleted += OnCompleted;
			}
		}

		private void OnDisable()
		{
			if (this.objective)
			{
				this.objective.onObjectiveFailed -= OnFailed;
				this.objective.onObjectiveCompleted -= OnCompleted;
			}
		}

		// Protected method(s):
		protected void OnFailed(Objective o)
		{
			if (this.failEffect)
			{
				// Position priority is failShape, then this object's collider, then the transform;
				// with a collider, z moves to the bounds' minimum z.
				Vector3 position = this.cachedTransform.position;

				if (this.failShape)
				{
					position = this.failShape.bounds.center;
					position.z = this.failShape.bounds.min.z;
				}
				else if (GetComponent<Collider>() != null)
				{
					position = GetComponent<Collider>().bounds.center;
					position.z = GetComponent<Collider>().bounds.min.z;
				}

				GameObjectPool.Instantiate(this.failEffect, null, position, null);
			}

			AudioManager.Play("fail");

			// The fail path looks for the Obstacle only on this object.
			Obstacle obstacle = GetComponent<Obstacle>();

			if ( obstacle != null)
			{
				obstacle.FadeAndDestroy(false);
			}
		}

		protected void OnCompleted(Objective o)
		{
			if (this.successEffect)
			{
				// Starts from the objective's own effect position; a successShape overrides it
				// using the same centre and minimum-z rule.
				Vector3 position = this.objective.GetEffectPosition();

				if (this.successShape)
				{
					position = this.successShape.bounds.center;
					position.z = this.successShape.bounds.min.z;
				}

				GameObjectPool.Instantiate(this.successEffect, null, position, null);
			}

			// Remove the objective from the scene.
			Obstacle obstacle = o.GetComponent<Obstacle>();

			if (obstacle == null)
			{
				obstacle = GetComponent<Obstacle>();
			}

			if (obstacle != null)
			{
				obstacle.FadeAndDestroy(true);
			}
		}
	}
}

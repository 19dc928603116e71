/*
 * Tracks one show objective through Pending, Active and Completed states and reports changes to
 * listeners through events. Activate starts a delayed coroutine that sets Active, and while the
 * component is enabled that delay pauses and resumes with game pause events. SetCompleted acts
 * only while Active: it raises onObjectiveCompleted and awards a pooled score bonus when points
 * are positive. After completionDelay it raises onObjectiveFinished, which is also raised on
 * destroy. The iteration count is kept apart from the state, and each change to it raises
 * onObjectiveIteration.
 */
namespace CYVATRA.Show.Tricks
{
	using System.Collections;
	using CYVATRA.Game;
	using CYVATRA.Score;
	using elbeRo.Attributes;
	using elbeRo.EventSystems;
	using elbeRo.EventSystems.Events;
	using elbeRo.General;
	using elbeRo.Localization;
    using UnityEngine;
	using elbeRo.Pooling;
	using Coroutine = elbeRo.General.Coroutine;

	[AddComponentMenu("CYVATRA/Show/Objective/Objective")]
	public class Objective : CachedMonoBehaviour
	{
		public enum State
		{
			Pending,
			Active,
			Completed,
		}

		public delegate void ObjectiveDelegate(Objective o);
		public event ObjectiveDelegate onObjectiveCompleted;
		public event ObjectiveDelegate onObjectiveFinished;
		public event ObjectiveDelegate onObjectiveFailed;
		public event ObjectiveDelegate onObjectiveIteration;

		/// <summary>
		/// Unbounded counter: CompleteIteration subtracts one and AddIterations adds count, so it
		/// can go below zero. Neither method changes the state.
		/// </summary>
		public int Iterations { get; private set; }

		public bool IsActive  { get { return this.state == State.Active; } }
		public bool IsCompleted { get { return this.state == State.Completed; } }

		public string Description
		{
			get { return description; }
			set { description = value; }
		}

		public int Points
		{
			get { return points; }
			set { this.points = value; }
		}

		public int Multiplier
		{
			get { return multiplier; }
			private set { multiplier = value; }
		}

		[SerializeField]
		private int multiplier = 1;

		[SerializeField]
		[LocalizedString]
		private string description = string.Empty;

		[SerializeField]
		private int points = 0;
		/// <summary>
		/// Seconds between SetCompleted and the onObjectiveFinished event.
		/// </summary>
		[SerializeField]
		protected float completionDelay;
		/// <summary>
		/// Seconds between Activate and the switch to Active; until then IsActive is false and
		/// SetCompleted is ignored.
		/// </summary>
		[SerializeField]
		private float activationDelay = 0.0f;

		protected Coroutine objectiveFinishedCoroutine;
		protected Coroutine activateCoroutine;
		/// <summary>
		/// Starts at Pending, the first enum value, until the activation coroutine runs.
		/// </summary>
		protected State state;

		// Unity message(s):
		private void OnDestroy()
		{
			// Cancels any pending activation, then FinishObjective raises onObjectiveFinished. A
			// collection holding this objective therefore drops it even when it was never
			// completed.
			if ( this.activateCoroutine != null)
			{
				this.activateCoroutine.KillCoroutine();
				this.activateCoroutine = null;
			}

			this.FinishObjective();
		}


		protected override void OnEnable()
		{
			base.OnEnable();

			EventSystem.Instance.AddListener<GamePauseEvent>(this.HandlePauseGameEvent);
		}

		protected virtual void OnDisable()
		{
			EventSystem.Instance.RemoveListener<GamePauseEvent>(this.HandlePauseGameEvent);
		}

		// Public method(s):
		public virtual void Activate()
		{
			// Calling Activate again cancels the earlier timer, so only one coroutine sets the
			// state.
			if (this.activateCoroutine  != null)
			{
				this.activateCoroutine.KillCoroutine();
				this.activateCoroutine = null;
			}

			this.activateCoroutine = Coroutine.Create(
				WaitAndActivateObjective(this.activationDelay),
				true,
				null);
		}

		public void CompleteIteration()
		{
			this.Iterations--;

			if (this.onObjectiveIteration != null)
			{
				this.onObjectiveIteration(this);
			}
		}

		public void AddIterations(int count)
		{
			this.Iterations += count;

			if (this.onObjectiveIteration != null)
			{
				this.onObjectiveIteration(this);
			}
		}

		public virtual void SetCompleted(IPlayerAgent agent)
		{
			// Calls while Pending or already Completed do nothing, so repeated completion calls
			// award points once.
			if (this.IsActive)
			{
				// The state changes before the event fires, so handlers that read IsCompleted see
				// true.
				this.state = State.Completed;
				OnObjectiveCompleted();

				// Replaces any running finish timer, so onObjectiveFinished is raised once per
				// completion.
				if (this.objectiveFinishedCoroutine != null)
				{
					this.objectiveFinishedCoroutine.KillCoroutine();
					this.objectiveFinishedCoroutine = null;
				}

				this.objectiveFinishedCoroutine = Coroutine.Create(
					WaitAndFinishObjective(this.completionDelay),
					true,
					null);

				// The check reads Points, but the awarded amount comes from GetPoints, which
				// subclasses can override. The agent is used only in this branch.
				if (this.Points > 0)
				{
					ScoreBonus bonusScore = ObjectPoolManager.CreateObject<ScoreBonus>(null);
					bonusScore.Description = this.GetLocalizedDescription();
					bonusScore.Points = this.GetPoints();
					bonusScore.ShowMessage = true;
					bonusScore.UseMultiplier = true;

					ScoreManager.AddScore(bonusScore, agent.Player);
				}
			}
		}

		/// <summary>
		/// With a collider, returns the bounds centre with z moved to the bounds' minimum z; e.g.
		/// centre (0,1,5) with min z 4 gives (0,1,4). Without one, it returns the transform
		/// position.
		/// </summary>
		public virtual Vector3 GetEffectPosition()
		{
			Vector3 position = this.cachedTransform.position;

			if (GetComponent<Collider>())
			{
				position = GetComponent<Collider>().bounds.center;
				position.z = GetComponent<Collider>().bounds.min.z;
			}

			return position;
		}

		internal virtual string GetLocalizedDescription()
		{
			return Localizer.Get(this.Description);
		}

		internal virtual int GetPoints()
		{
			return this.Points;
		}

		// Private method(s):
		private IEnumerator WaitAndActivateObjective(float delay)
		{
			yield return new WaitForSeconds(delay);
			this.state = State.Active;
		}

		protected virtual void HandlePauseGameEvent(GamePauseEvent ev)
		{
			// Only the activation delay follows pause events; the finish timer is not paused here.
			if (this.activateCoroutine  != null)
			{
				if (ev.Paused)
				{
					this.activateCoroutine.Pause();
				}
				else
				{
					this.activateCoroutine.Continue();
				}
			}
		}

		protected IEnumerator WaitAndFinishObjective(float delay)
		{
			yield return new WaitForSeconds(delay);

			// Clears the field first so that FinishObjective does not kill the coroutine that is
			// currently running.
			this.objectiveFinishedCoroutine = null;

			this.FinishObjective();
		}

		protected virtual void FinishObjective()
		{
			// When called directly, for example from OnDestroy, a pending finish timer is
			// cancelled so the event is not raised twice.
			if(this.objectiveFinishedCoroutine != null)
			{
				this.objectiveFinishedCoroutine.KillCoroutine();
				this.objectiveFinishedCoroutine = null;
			}

			if ( this.onObjectiveFinished != null)
			{
				this.onObjectiveFinished(this);
			}
		}

		protected virtual void OnObjectiveCompleted()
		{
			if (this.onObjectiveCompleted != null)
			{
				this.onObjectiveCompleted(this);
			}
		}

	}
}

/*
 * Groups objectives into one trickset. The collection subscribes to each added objective's finish
 * event: when an objective finishes it leaves the active set, and if it had completed it joins the
 * completed set. When the active set becomes empty after a completion, the collection marks itself
 * completed, records the finish time and tells the current level controller. Activate must be
 * called first to start the clock and the objectives. Pause events between Activate and Finish add
 * up the paused time, which GetAudienceTime subtracts.
 */
namespace CYVATRA.Show.Tricks
{
	using System;
	using System.Collections.Generic;
	using CYVATRA.Level;
	using elbeRo.EventSystems;
	using elbeRo.EventSystems.Events;
	using elbeRo.Singleton;
	using UnityEngine;

	public struct AudienceBonusData
	{
		public string name;
		public int bonus;

		public AudienceBonusData(string str, int i)
		{
			this.name = str;
			this.bonus = i;
		}
	}

	public sealed class ObjectiveCollection
	{
		/// <summary>
		/// HashSets, so the same objective counts once in each set.
		/// </summary>
		private HashSet<Objective> activeObjectives = new HashSet<Objective>();
		private HashSet<Objective> completedObjectives = new HashSet<Objective>();

		private bool completed;

		private float timePaused;
		private float timePauseStarted;
		private float audienceTime;

		public int NumCompletedObjectives { get { return this.completedObjectives.Count; } }
		public int NumActiveObjectives { get { return this.ActiveObjectives.Count; } }

		public float TimeStarted { get; private set; }
		public float TimeFinished { get; private set; }

		public float TimeBonus { get; set; }

		public HashSet<Objective> ActiveObjectives
		{
			get { return this.activeObjectives; }
		}

		public void AddObjective(Objective objective)
		{
			if (objective != null)
			{
				objective.onObjectiveFinished += this.OnCompleted;

				this.ActiveObjectives.Add(objective);
			}
		}

		public void AddObjectives(List<Objective> objectives)
		{
			if (objectives != null)
			{
				for (int i = 0; i < objectives.Count; i++)
				{
					this.AddObjective(objectives[i]);
				}
			}
		}

		/// <summary>
		/// Returns the first active objective of type T or a subclass. HashSet order is not
		/// defined, so with several matches the one returned is not fixed.
		/// </summary>
		public T GetObjective<T>() where T:Objective
		{
			foreach (Objective objective in this.ActiveObjectives)
			{
				if (typeof(T).IsAssignableFrom(objective.GetType()))
				{
					return objective as T;
				}
			}

			return null;
		}

		/// <summary>
		/// A null predicate matches nothing and the method returns null.
		/// </summary>
		public Objective GetObjective(Predicate<Objective> predicate)
		{
			foreach (Objective objective in this.ActiveObjectives)
			{
				if (predicate != null)
				{
					if (predicate(objective))
					{
						return objective;
					}
				}
			}

			return null;
		}

		public void Activate(PlayableLevelData level)
		{
			EventSystem.Instance.AddListener<GamePauseEvent>(this.HandlePauseGameEvent);

			this.timePauseStarted = 0.0f;
			this.timePaused = 0.0f;
			this.TimeStarted = Time.time;
			// level must not be null; its AudienceTimeBonus becomes the allowance subtracted in
			// GetAudienceTime.
			this.audienceTime = level.AudienceTimeBonus;

			foreach (Objective objective in this.ActiveObjectives)
			{
				objective.Activate();
			}
		}

		public bool IsCompleted
		{
			get { return this.completed; }
			set
			{
				// Finish runs only on a false-to-true change; setting true again, or setting
				// false, does not run it.
				if (!this.completed && value == true)
				{
					this.completed = true;
					this.Finish();
				}
				else
				{
					this.completed = value;
				}
			}
		}

		/// <summary>
		/// Elapsed time minus pauses, allowance and bonus, floored at zero. E.g. start 10, finish
		/// 70, paused 5, allowance 20, bonus 10 gives 70-15-20-10 = 25. With live set, the current
		/// time replaces the finish time.
		/// </summary>
		public float GetAudienceTime(bool live = false)
		{
			float audienceTime = 0;

			if (live)
			{
				audienceTime = Mathf.Max(0, Time.time - (this.TimeStarted + this.timePaused) - this.audienceTime - this.TimeBonus);
			}
			else
			{
				audienceTime = Mathf.Max(0,  this.TimeFinished - (this.TimeStarted + this.timePaused) - this.audienceTime- this.TimeBonus);
			}

			return audienceTime;
		}

		private void Finish()
		{
			EventSystem.Instance.RemoveListener<GamePauseEvent>(this.HandlePauseGameEvent);

			this.TimeFinished = Time.time;

			if (ShowRuntimeManager.CurrentShowRuntime)
			{
				ShowRuntimeManager.CurrentShowRuntime.LevelController.FinishedTrickset();
			}
		}

		private void HandlePauseGameEvent(GamePauseEvent ev)
		{
			if (ev.Paused)
			{
				this.timePauseStarted =  Time.time;
			}
			else
			{
				// Adds the length of the pause just ended; e.g. paused at 30 and resumed at 34
				// adds 4.
				this.timePaused += Time.time - this.timePauseStarted;
				this.timePauseStarted = 0.0f;
			}
		}

		private void OnCompleted(Objective objective)
		{
			// The Contains check ignores repeated or late finish events from objectives already
			// removed.
			if (this.ActiveObjectives.Contains(objective))
			{
				objective.onObjectiveFinished -= this.OnCompleted;

				this.ActiveObjectives.Remove(objective);

				// Objectives that finish without completing are dropped and do not trigger the
				// completion check.
				if (objective.IsCompleted)
				{
					this.completedObjectives.Add(objective);
					CheckStatusTransition();
				}
			}
		}

		private void CheckStatusTransition()
		{
			if (this.ActiveObjectives.Count == 0)
			{
				this.IsCompleted = true;
			}
		}
	}
}

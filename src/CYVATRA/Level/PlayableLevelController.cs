using UnityEngine;
using System;
using System.Collections;


using elbeRo.General;
using CYVATRA.Game.Dolphin;
using CYVATRA.Score;
using CYVATRA.Shop;
using CYVATRA.Show;
using CYVATRA.Show.Tricks;
using Singleton = elbeRo.Singleton.MonoBehaviourSingleton<CYVATRA.Game.Dolphin.Dolphin>;

namespace CYVATRA.Level
{
	/// <summary>
	/// Drives one run of a playable level. A new instance is created per StartLevel and disposed
	/// when the show stops.
	/// </summary>
	public abstract class PlayableLevelController : IDisposable, ILevelController<PlayableLevelData>
	{
		#region Events

		public event Action OnFinishedTrickset;
		public event Action OnTricksetStarted;

		#endregion

        /// <summary>
		/// Gets or sets the current show runtime.
		/// </summary>
		/// <value>The current show runtime.</value>
		public virtual ShowRuntime CurrentShowRuntime { get; set; }

        private GameObject arenaInstance;

		public abstract PlayableLevelResult GetLevelResult();

		/// <summary>
		/// Gets or sets the level.
		/// </summary>
		/// <value>The level.</value>
		public virtual PlayableLevelData Level { get; set; }

		/// <summary>
		/// Retrying is blocked while a try-out costume is active, even if the level allows retries.
		/// </summary>
		public virtual bool CanRetryLevel { get { return Level.CanRetry && !ShopManager.CurrentTryOutCostume; } }
		
		/// <summary>
		/// Return the current trickset index.
		/// </summary>
		public int CurrentTricksetIndex { get; private set; }

        /// <summary>
        /// Returns true, if the current trickset has been finished.
        /// </summary>
        /// <value><c>true</c> if current trickset finished; otherwise, <c>false</c>.</value>
        public virtual bool CurrentTricksetFinished { get { return CurrentObjectives.IsCompleted; } }

		/// <summary>
		/// Gets a value indicating whether the level has a new trickset.
		/// </summary>
		public virtual bool HasNextTrickset { get { return CurrentTricksetIndex + 1 < Level.OrderedTricksets.Count; } }

        /// <summary>
        /// Returns the currently active objectives.
        /// </summary>
        /// <value>The current objectives.</value>
        public ObjectiveCollection CurrentObjectives { get; private set; }
		
		/// <summary>
		/// Return the current trickset.
		/// </summary>
		public Trickset CurrentTrickset { get; private set; }

		/// <summary>
		/// Gets the max combo amount.
		/// </summary>
		/// <value>The max combo amount.</value>
		public virtual int MaxComboAmount {
			get {
				// A negative MaxComboCount means no limit. With no runtime or settings, the limit
				// is also int.MaxValue. Example: -1 gives int.MaxValue, 0 gives 0.
				var comboAmount = int.MaxValue;
				if (CurrentShowRuntime && CurrentShowRuntime.ShowSettingsInstance) {
					var settings = CurrentShowRuntime.ShowSettingsInstance;
					comboAmount = (settings.MaxComboCount >= 0) ? settings.MaxComboCount : int.MaxValue;
				}
				return comboAmount;
			}
		}

		/// <summary>
		/// Gets the max score from combos in a single run.
		/// </summary>
		public virtual int MaxComboScore {
			get {
				// Same rule as MaxComboAmount: a negative or missing setting gives int.MaxValue.
				int comboScore = int.MaxValue;
				if (CurrentShowRuntime && CurrentShowRuntime.ShowSettingsInstance) {
					var settings = CurrentShowRuntime.ShowSettingsInstance;
					comboScore = (settings.MaxComboScore >= 0) ? settings.MaxComboScore : int.MaxValue;
				}
				return comboScore;
			}
		}

		/// <summary>
		/// Cancels a level.
		/// </summary>
		public virtual void CancelLevel()
		{
		}

		public virtual bool AllowTrickCameraControls { get { return true; } }

		/// <summary>
		/// Initializes a new instance of the <see cref="PlayableLevelController"/> class.
		/// </summary>
		/// <param name="level">Level.</param>
		public PlayableLevelController(PlayableLevelData level)
		{
			this.Level = level;
			// Starts at -1 so that the first SpawnNextTrickset pre-increments to index 0.
			CurrentTricksetIndex = -1;
		}

		/// <summary>
		/// Starts the show runtime.
		/// </summary>
		public virtual void StartShowRuntime()
		{
			// Start the show runtime
			CurrentShowRuntime = ShowRuntimeManager.StartShow(ShowDatabase.GetShow(Level), this);
		}

		/// <summary>
		/// Instantiates the arena.
		/// </summary>
		public void SpawnArena()
		{
            // Instantiate the arena
            arenaInstance = GameObject.Instantiate(Level.ArenaPrefab) as GameObject;
        }

        /// <summary>
		/// Spawns a trickset from the level by index and sets up all tricks.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="tween">If set to <c>true</c> tween.</param>
        /// <param name="onComplete">On complete.</param>
        public void SpawnTrickset(int index, bool tween, Action<Trickset> onComplete = null)
        {
            // The index is set before preparation, because PrepareNextTrickset and
            // InstantiateTrickset both read it.
            CurrentTricksetIndex = index;

			// Preparation runs as a coroutine, so onComplete may fire frames later.
			elbeRo.General.Coroutine.Create (PrepareNextTrickset (success => {
				if (success) {
					// Instantiate the trickset
					var tricksetInstance = InstantiateTrickset ();
					CurrentTrickset = tricksetInstance.GetComponent<Trickset> ();

					// If the instantiated object has no Trickset component, onComplete is not
					// called.
					if (CurrentTrickset) {

                        // Instantiate the tricks
                        CurrentTrickset.Instantiate (tween, () => {

                            // Activate the trickset
                            CurrentTrickset.Activate ();

                            // Callback
                            if (OnTricksetStarted != null)
                                OnTricksetStarted ();

                            // Init objectives
                            CurrentObjectives = new ObjectiveCollection ();
                            // Objectives are rebuilt for each trickset after it activates.
                            // CurrentTricksetFinished reads them, so it only has meaning once a
                            // trickset has started.
                            CurrentObjectives.AddObjectives (CurrentTrickset.Objectives);
                            CurrentObjectives.TimeBonus = CurrentTrickset.TimeBonus;
                            CurrentObjectives.Activate (Level);

                            Debug.Log ("Starting " + CurrentTrickset.name);

                            if (onComplete != null)
                                onComplete (CurrentTrickset);
                        });
					}
				} else {
					// An index past the last trickset reports null to the caller.
					if (onComplete != null)
						onComplete (null);
				}
			}));


        }

        /// <summary>
        /// Instantiates the current trickset.
        /// </summary>
		protected virtual GameObject InstantiateTrickset()
        {
            return GameObject.Instantiate(Level.OrderedTricksets[CurrentTricksetIndex].gameObject) as GameObject;
        }

        /// <summary>
		/// Prepares the trickset before instantiating it.
        /// </summary>
		protected virtual IEnumerator PrepareNextTrickset(Action<bool> onComplete)
        {
			var success = false;
			// Only the upper bound is checked, so the index must not be negative.
			if (Level.OrderedTricksets.Count > CurrentTricksetIndex) {
                
				// Get the next trickset
				var nextTrickset = Level.OrderedTricksets[CurrentTricksetIndex];
				if (nextTrickset.ShouldPlaceDolphin)
                    {

					Vector3 difference;
					// Get the dolphin
					var dolphin = Singleton.Instance;
						var dolphinRigid = dolphin.GetComponent<Rigidbody> ();
						difference = nextTrickset.PlaceDolphinPosition - dolphin.cachedTransform.position;
						// 16 is a squared distance, so the target counts as reached within 4
						// units.
						var targetReached = difference.sqrMagnitude < 16;
						while (!targetReached) {

						difference = nextTrickset.PlaceDolphinPosition - dolphin.cachedTransform.position;
						// The acceleration points at the target and grows with distance. Example:
						// 10 units away gives a force ten times larger than 1 unit away.
						dolphinRigid.AddForce(difference, ForceMode.Acceleration);
						yield return null;
						
						// This reuses the offset measured before the yield, so the check lags one
						// frame behind the movement.
						targetReached = difference.sqrMagnitude < 16;
						}
						
				}

				// Successfully loaded the level
				success = true;
			}

			if (onComplete!= null)
				onComplete (success);
		}
		
		/// <summary>
		/// Spawns the next trickset from the level and sets up all tricks.
		/// </summary>
		/// <param name="tween">If set to <c>true</c> tween.</param>
		public void SpawnNextTrickset(bool tween, Action<Trickset> onComplete = null)
		{
            // Pre-increment: starting from -1, the first call spawns index 0.
            SpawnTrickset(++CurrentTricksetIndex, tween, onComplete);
		}

		/// <summary>
		/// Clears the trickset and the tricks.
		/// </summary>
		/// <param name="tween">If set to <c>true</c> tween.</param>
		/// <param name="time">Time.</param>
		public virtual void ClearTrickset(bool tween, float time)
		{
			// Destroy tricks
			if (CurrentTrickset)
			{
				CurrentTrickset.DestroyTricks(tween, time);
			}
		}

		/// <summary>
		/// Finisheds the trickset.
		/// </summary>
		public virtual void FinishedTrickset()
		{
			if (OnFinishedTrickset != null)
				OnFinishedTrickset();
		}

		/// <summary>
		/// These operators make "if (controller)" and the &amp;&amp; and || operators act as null
		/// checks, the same way Unity objects behave.
		/// </summary>
		public static implicit operator bool(PlayableLevelController obj)
		{
			return !ReferenceEquals (obj, null);
		}

		public static bool operator true(PlayableLevelController obj) {
			return !ReferenceEquals (obj, null);
		}

		public static bool operator false(PlayableLevelController obj) {
			return ReferenceEquals (obj, null);
		}

		/// <summary>
		/// Dispose this instance.
		/// </summary>
		public virtual void Dispose()
		{
			// Tricks are removed at once without a tween, then the trickset object itself is
			// destroyed.
			ClearTrickset(false, 0);
			if (CurrentTrickset)
			{
				GameObject.Destroy(CurrentTrickset.cachedGameObject);
			}
				
			CurrentTrickset = null;
			CurrentObjectives = null;
			// Level is null after Dispose. RestartLevel reads it before this point.
			Level = null;
			CurrentTricksetIndex = -1;
        }
    }
}

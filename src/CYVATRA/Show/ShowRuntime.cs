using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;
using elbeRo.General;
using elbeRo.StateMachine;
using CYVATRA.Level;
using UnityEngine;

namespace CYVATRA.Show
{
	/// <summary>
	/// One running show: its own copy of the show settings and of their state machine, which it
	/// ticks every frame for the level controller it was started for. It is made by
	/// ShowRuntimeManager.StartShow and enters the first state on its first frame, once the
	/// controller has been told about it. The machine holds while the game is paused.
	/// </summary>
	[AddComponentMenu("CYVATRA/Show/ShowRuntime")]
	public sealed class ShowRuntime : CachedMonoBehaviour
	{
		private StateMachineRuntime runtime;

		/// <summary>
		/// The run's copy of the show settings.
		/// </summary>
		public ShowSettings ShowSettingsInstance { get; private set; }

		public PlayableLevelController LevelController { get; private set; }

		/// <summary>
		/// The run's copy of the state machine; its parameters and triggers drive the show.
		/// </summary>
		public StateMachineController Controller { get; private set; }

		/// <summary>
		/// Set once the show has been stopped or cancelled.
		/// </summary>
		public bool IsStopped { get; private set; }

		internal void Initialize(ShowSettings settings, PlayableLevelController levelController)
		{
			LevelController = levelController;
			ShowSettingsInstance = Instantiate(settings);
			ShowSettingsInstance.name = settings.name;

			if (settings.StateMachine)
			{
				Controller = settings.StateMachine.Instantiate(HideFlags.HideAndDontSave) as StateMachineController;
				runtime = new StateMachineRuntime(Controller, cachedGameObject);
			}
			else
			{
				Debug.LogError("Show " + settings.name + " has no state machine.", settings);
			}
		}

		private void Start()
		{
			EventSystem.Instance.AddListener<GamePauseEvent>(HandleGamePauseEvent);

			if (runtime != null)
			{
				runtime.Start();
				if (CYVATRAGame.Paused)
				{
					runtime.Pause();
				}
			}
		}

		private void Update()
		{
			if (runtime != null)
			{
				runtime.Update();
			}
		}

		private void FixedUpdate()
		{
			if (runtime != null)
			{
				runtime.FixedUpdate();
			}
		}

		private void LateUpdate()
		{
			if (runtime != null)
			{
				runtime.LateUpdate();
			}
		}

		/// <summary>
		/// Ends the show the regular way: the machine goes to the show's finish state, where the
		/// result is made from the current audience. A show without that state stops at once.
		/// </summary>
		public void FinishShow()
		{
			string finishState = ShowSettingsInstance ? ShowSettingsInstance.FinishState : null;
			if (runtime != null && !string.IsNullOrEmpty(finishState) && Controller.StateMachine.FindStateByName(finishState) != null)
			{
				runtime.Continue();
				runtime.Play(finishState);
			}
			else
			{
				ShowRuntimeManager.StopShow(this, true);
			}
		}

		/// <summary>
		/// Stops the show without a result; the level controller is not disposed.
		/// </summary>
		public void CancelShow()
		{
			ShowRuntimeManager.StopShow(this, false);
		}

		/// <summary>
		/// Stops the machine (the current state's actions get their exit) and frees the copies.
		/// Called by ShowRuntimeManager before the object is destroyed.
		/// </summary>
		internal void Shutdown()
		{
			IsStopped = true;
			EventSystem.Instance.RemoveListener<GamePauseEvent>(HandleGamePauseEvent);

			if (runtime != null)
			{
				runtime.Dispose();
				runtime = null;
			}

			if (Controller != null)
			{
				Destroy(Controller);
			}

			if (ShowSettingsInstance)
			{
				Destroy(ShowSettingsInstance);
			}
		}

		private void OnDestroy()
		{
			// Destroyed by something else than the manager, e.g. with its scene.
			if (!IsStopped)
			{
				ShowRuntimeManager.StopShow(this, false);
			}
		}

		private void HandleGamePauseEvent(GamePauseEvent e)
		{
			if (runtime == null)
			{
				return;
			}

			if (e.Paused)
			{
				runtime.Pause();
			}
			else
			{
				runtime.Continue();
			}
		}
	}
}

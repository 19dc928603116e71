using System;
using CYVATRA.Level;
using UnityEngine;

namespace CYVATRA.Show
{
	/// <summary>
	/// Starts and ends the shows. At most one show runs; it lives on its own game object, kept
	/// across scene loads, until it is stopped or cancelled.
	/// </summary>
	public static class ShowRuntimeManager
	{
		/// <summary>
		/// Raised when a show is stopped (StopCurrentShow, FinishShow without a finish state),
		/// not when it is cancelled.
		/// </summary>
		public static event Action<ShowRuntime> OnShowStopped;

		public static ShowRuntime CurrentShowRuntime { get; private set; }

		/// <summary>
		/// Stops a running show, then starts the given one for the level controller. Returns null
		/// when there is no show to start.
		/// </summary>
		public static ShowRuntime StartShow(ShowSettings show, PlayableLevelController levelController)
		{
			if (CurrentShowRuntime)
			{
				StopCurrentShow();
			}

			if (!show)
			{
				Debug.LogError("ShowRuntimeManager.StartShow: no show for " + (levelController ? levelController.Level.name : "no level"));
				return null;
			}

			var go = new GameObject("ShowRuntime " + show.name);
			UnityEngine.Object.DontDestroyOnLoad(go);
			var runtime = go.AddComponent<ShowRuntime>();
			runtime.Initialize(show, levelController);
			CurrentShowRuntime = runtime;
			return runtime;
		}

		public static void StopCurrentShow()
		{
			StopShow(CurrentShowRuntime, true);
		}

		/// <summary>
		/// Ends the current show without a result and without disposing its level controller.
		/// </summary>
		public static void CancelCurrentShow()
		{
			StopShow(CurrentShowRuntime, false);
		}

		internal static void StopShow(ShowRuntime runtime, bool notify)
		{
			if (ReferenceEquals(runtime, null) || runtime.IsStopped)
			{
				return;
			}

			runtime.Shutdown();

			if (CurrentShowRuntime == runtime)
			{
				CurrentShowRuntime = null;
			}

			if (runtime)
			{
				UnityEngine.Object.Destroy(runtime.gameObject);
			}

			if (notify && OnShowStopped != null)
			{
				OnShowStopped(runtime);
			}
		}
	}
}

/*
 * Base for swappable input schemes driven by DolphinControls, which passes on Unity lifecycle
 * calls and reads movement out of FixedUpdate.
 */
namespace CYVATRA.Game.Dolphin
{
	using System;
	using UnityEngine;

	[Serializable]
	public abstract class ControlsScheme
	{
		public DolphinControls controls { get; set; }

		public abstract bool HasInput
		{
			get;
		}

		#region MonoDelegates
		public abstract void Awake();
		public abstract void Start();
		public abstract void OnEnable();
		public abstract void OnDisable();
		public abstract void OnDestroy();

		public abstract void Update();
		public abstract void LateUpdate();
		/// <summary>
		/// Each scheme returns the velocity, angular velocity and look rotation to apply in this
		/// physics step.
		/// </summary>
		public abstract void FixedUpdate (out Vector3 velocity, out Vector3 angularVelocity, out Quaternion look);

		public abstract void OnPause(bool pause);
		#endregion
	}
}

/*
 * Freezes this object's rigidbody while the game is paused and restores its motion afterwards. The
 * pause state arrives through GamePauseEvent, which is subscribed only while the component is
 * enabled. FixedUpdate also compares against CYVATRAGame.Paused, so a state change that arrives
 * without an event is still applied. PauseRigidbody ignores calls that match the current state.
 */
using elbeRo.EventSystems;
using elbeRo.General;
using elbeRo.Singleton;
using UnityEngine;

namespace CYVATRA.Physics
{
	[AddComponentMenu("CYVATRA/Physics/PhysicsSleep")]
	public class PhysicsSleep : CachedMonoBehaviour
	{
		private Vector3 lastAngularVelocity;

		private Vector3 lastVelocity;

		/// <summary>
		/// Kinematic flag from before pausing; a body that was already kinematic stays kinematic on
		/// resume.
		/// </summary>
		private bool wasKinematic;

		private bool isPaused;

		private Rigidbody cachedRigidbody;

		protected override void OnEnable()
		{
			base.OnEnable();
			cachedRigidbody = GetComponent<Rigidbody>();
			AbstractSingleton<EventSystem>.Instance.AddListener<elbeRo.EventSystems.Events.GamePauseEvent>(HandleGamePauseEvent);
		}

		protected void OnDisable()
		{
			AbstractSingleton<EventSystem>.Instance.RemoveListener<elbeRo.EventSystems.Events.GamePauseEvent>(HandleGamePauseEvent);
		}

		protected void FixedUpdate()
		{
			if ((bool)cachedRigidbody && isPaused != CYVATRAGame.Paused)
			{
				PauseRigidbody(CYVATRAGame.Paused);
			}
		}

		private void HandleGamePauseEvent(elbeRo.EventSystems.Events.GamePauseEvent ev)
		{
			PauseRigidbody(ev.Paused);
		}

		private void PauseRigidbody(bool pause)
		{
			if (isPaused != pause)
			{
				isPaused = pause;
				if ((bool)cachedRigidbody)
				{
					if (pause)
					{
						wasKinematic = cachedRigidbody.isKinematic;
						// Velocities are saved and zeroed only for dynamic bodies, since the
						// restore also runs only for them.
						if (!cachedRigidbody.isKinematic)
						{
							lastAngularVelocity = cachedRigidbody.angularVelocity;
							lastVelocity = cachedRigidbody.velocity;
							cachedRigidbody.velocity = Vector3.zero;
							cachedRigidbody.angularVelocity = Vector3.zero;
						}
						cachedRigidbody.isKinematic = true;
						cachedRigidbody.Sleep();
					}
					else if (!wasKinematic)
					{
						cachedRigidbody.isKinematic = false;
						cachedRigidbody.velocity = lastVelocity;
						cachedRigidbody.angularVelocity = lastAngularVelocity;
					}
				}
			}
		}
	}
}

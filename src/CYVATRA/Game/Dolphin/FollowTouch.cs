/*
 * Pulls the dolphin toward the point where one tracked finger meets the z = 0 plane. FixedUpdate
 * latches the first listed finger, raycasts its touch onto movePlane to refresh target, and pushes
 * the body toward that target at a point ahead of its centre. LateUpdate caps the speed at
 * controls.MaxSpeed.
 */
using System;
using elbeRo.Extensions;
using elbeRo.Input;
using UnityEngine;

namespace CYVATRA.Game.Dolphin
{
	[Serializable]
	public sealed class FollowTouch : ControlsScheme
	{
		private Vector3 target;
		/// <summary>
		/// Plane through the origin with a -z normal, which is the z = 0 play plane.
		/// </summary>
		private Plane movePlane = new Plane(Vector3.back, Vector3.zero);

		/// <summary>
		/// -1 while no finger is tracked.
		/// </summary>
		private int currentFinger = -1;

		public override bool HasInput
		{
			get
			{
				return InputHelper.IsInputAvailable();
			}
		}

		public override void Start()
		{
		}


		public override void FixedUpdate(out Vector3 velocity, out Vector3 angularVelocity, out Quaternion look)
		{
			if (InputHelper.TouchCount > 0 && currentFinger == -1)
			{
				foreach (var fingerId in InputHelper.FingerIds)
				{
					currentFinger = fingerId;
					break;
				}
			}

			var rigid = controls.GetComponent<Rigidbody>();
			bool found = false;

			// When the tracked finger has gone, found stays false and the reset below lets the
			// next step pick a new finger.
			foreach (var fingerId in InputHelper.FingerIds)
			{
				if (currentFinger == fingerId)
				{
					found = true;
					Vector2 touchPosition = InputHelper.GetTouchLocation(fingerId);
					Ray ray = Camera.main.ScreenPointToRay(touchPosition);

					float enter;
					// A ray that misses the plane leaves target at its last value.
					if (movePlane.Raycast(ray, out enter))
					{
						target = ray.origin + ray.direction * enter;
					}

					// The pull ranges from 40 in air to 260 fully submerged; half under gives 150.
					float force = 40 + ((220 * controls.Agent.Buoyancy.submerged));
					var position = rigid.position + (controls.GetComponent<Rigidbody>().rotation * new Vector3(0, 0, 1.3f));
					rigid.AddForceAtPosition((target - controls.GetComponent<Rigidbody>().position).normalized * force, position);
					break;
				}
			}

			if (!found)
			{
				currentFinger = -1;
			}

			// Fully out of water, torque along forward × velocity direction turns the nose toward
			// the flight path.
			if (controls.Agent.Buoyancy.submerged <= 0)
			{
				Vector3 direction = rigid.velocity.normalized;
				Vector3 forward = controls.cachedTransform.forward;
				rigid.AddTorque(Vector3.Cross(forward, direction) * 20F);
			}

			angularVelocity = rigid.angularVelocity;
			velocity = rigid.velocity;
			look = controls.LookRotation;
			Vector3 newPosition = rigid.position;
			newPosition.z = 0;
			rigid.MovePosition(newPosition);
		}

		public override void OnPause( bool pause )
		{
		}

		public override void Update()
		{
		}

		public override void LateUpdate()
		{
			Rigidbody rigid = controls.GetComponent<Rigidbody>();
			rigid.velocity = Vector3.ClampMagnitude(rigid.velocity, controls.MaxSpeed);
		}

		public override void Awake()
		{
		}

		public override void OnEnable()
		{
		}

		public override void OnDisable()
		{
		}

		public override void OnDestroy()
		{
		}
	}
}

/*
 * Steers the dolphin with the first virtual thumbstick. FixedUpdate pushes the body at a point
 * ahead of its centre along the stick direction, turns it toward its motion when it is fully out
 * of water, and pins z to 0. LateUpdate caps the speed at controls.MaxSpeed, and the other
 * lifecycle hooks do nothing.
 */
using System;
using elbeRo.Extensions;
using UnityEngine;

namespace CYVATRA.Game.Dolphin
{
	[Serializable]
	public sealed class DolphinStickControls : ControlsScheme
	{
		[SerializeField]
		private float multiplier = 100;

		/// <summary>
		/// True only after joysticks have been enumerated and at least one exists; FixedUpdate
		/// checks the same condition.
		/// </summary>
		public override bool HasInput
		{
			get
			{
				return VirtualThumbstick.enumeratedJoysticks && VirtualThumbstick.joysticks.Length > 0;
			}
		}

		public override void Start()
		{
		}

		public override void FixedUpdate(out Vector3 velocity, out Vector3 angularVelocity, out Quaternion look)
		{
			var rigid = controls.Agent.CachedRigidbody;

			if (VirtualThumbstick.enumeratedJoysticks && VirtualThumbstick.joysticks.Length > 0)
			{
				// The push grows with submersion: multiplier 100 gives 40 in air, 90 half under
				// and 140 fully under. Applying it 1.3 units ahead along the body's local z lets
				// the force turn the dolphin as well as move it.
				float force = 40 + ((multiplier * controls.Agent.Buoyancy.submerged));
				var position = rigid.position + (rigid.rotation * new Vector3(0, 0, 1.3f));
				rigid.AddForceAtPosition(VirtualThumbstick.joysticks[0].position * force, position);
			}

			// Fully out of water, torque along forward × velocity direction swings the nose toward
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
			controls.Agent.CachedRigidbody.velocity = Vector3.ClampMagnitude(controls.Agent.CachedRigidbody.velocity, controls.MaxSpeed);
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

/*
 * Turns this object's collider into a body of liquid that floats and slows rigidbodies carrying a
 * Buoyancy component. Awake reads the collider's world bounds once and takes their top as the
 * surface height. It then attaches a TriggerDelegate that routes enter, stay and exit callbacks to
 * the handlers here. Each handler finds the body's Buoyancy through a per-rigidbody cache that is
 * filled on first contact and cleared on exit. Events report the other collider's x and z at the
 * surface height.
 */
using elbeRo.Physics;
using System.Collections.Generic;
using UnityEngine;

namespace CYVATRA.Physics
{
	[AddComponentMenu("CYVATRA/Water/Liquid")]
	public class Liquid : elbeRo.General.CachedMonoBehaviour
	{
		/// <summary>
		/// Arguments are the liquid, the body's Buoyancy, and a point on the surface above the
		/// body.
		/// </summary>
		public delegate void LiquidDelegate(Liquid l, Buoyancy c, Vector3 p);

		[SerializeField]
		private float density;

		[SerializeField]
		private LayerMask targetLayer = -1;

		[SerializeField]
		private float viscosity;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private LiquidDelegate liquidEntered;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private LiquidDelegate liquidLeft;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private LiquidDelegate liquidFloat;

		/// <summary>
		/// Caches the GetComponent result per rigidbody, including null for bodies without
		/// Buoyancy, so the lookup runs once per visit.
		/// </summary>
		private Dictionary<Rigidbody, Buoyancy> buoyancyMap = new Dictionary<Rigidbody, Buoyancy>();

		private Bounds bounds;

		private float waterHeight;

		/// <summary>
		/// All three events use the same compare-and-swap loop: if another thread replaced the
		/// field between the read and the swap, the swap returns the newer value and the combine is
		/// retried on it.
		/// </summary>
		public event LiquidDelegate LiquidEntered
		{
			add
			{
				LiquidDelegate current = liquidEntered;
				LiquidDelegate expected;
				do
				{
					expected = current;
					current = System.Threading.Interlocked.CompareExchange(ref liquidEntered, (LiquidDelegate)System.Delegate.Combine(expected, value), current);
				}
				while ((object)current != expected);
			}
			remove
			{
				LiquidDelegate current = liquidEntered;
				LiquidDelegate expected;
				do
				{
					expected = current;
					current = System.Threading.Interlocked.CompareExchange(ref liquidEntered, (LiquidDelegate)System.Delegate.Remove(expected, value), current);
				}
				while ((object)current != expected);
			}
		}

		public event LiquidDelegate LiquidLeft
		{
			add
			{
				LiquidDelegate current = liquidLeft;
				LiquidDelegate expected;
				do
				{
					expected = current;
					current = System.Threading.Interlocked.CompareExchange(ref liquidLeft, (LiquidDelegate)System.Delegate.Combine(expected, value), current);
				}
				while ((object)current != expected);
			}
			remove
			{
				LiquidDelegate current = liquidLeft;
				LiquidDelegate expected;
				do
				{
					expected = current;
					current = System.Threading.Interlocked.CompareExchange(ref liquidLeft, (LiquidDelegate)System.Delegate.Remove(expected, value), current);
				}
				while ((object)current != expected);
			}
		}

		public event LiquidDelegate LiquidFloat
		{
			add
			{
				LiquidDelegate current = liquidFloat;
				LiquidDelegate expected;
				do
				{
					expected = current;
					current = System.Threading.Interlocked.CompareExchange(ref liquidFloat, (LiquidDelegate)System.Delegate.Combine(expected, value), current);
				}
				while ((object)current != expected);
			}
			remove
			{
				LiquidDelegate current = liquidFloat;
				LiquidDelegate expected;
				do
				{
					expected = current;
					current = System.Threading.Interlocked.CompareExchange(ref liquidFloat, (LiquidDelegate)System.Delegate.Remove(expected, value), current);
				}
				while ((object)current != expected);
			}
		}

		protected override void Awake()
		{
			base.Awake();
			// Needs a Collider on this GameObject; the bounds are world-space and are not
			// refreshed later.
			bounds = GetComponent<Collider>().bounds;
			waterHeight = bounds.max.y;
			// Added at runtime and flagged so it is neither editable nor saved with the scene.
			TriggerDelegate triggerDelegate = base.gameObject.AddComponent<TriggerDelegate>();
			triggerDelegate.hideFlags = HideFlags.NotEditable | HideFlags.DontSave;
			triggerDelegate.targetLayerMask = targetLayer;
			triggerDelegate.ignoreTrigger = true;
			triggerDelegate.TriggerEnter += HandleTriggerEnter;
			triggerDelegate.TriggerStay += HandleTriggerStay;
			triggerDelegate.TriggerExit += HandleTriggerExit;
		}

		private void HandleTriggerStay(Collider thisCollider, Collider other)
		{
			Rigidbody attachedRigidbody = other.attachedRigidbody;
			Buoyancy buoyancy = attachedRigidbody ? GetBuoyancyFromRigidBody(attachedRigidbody) : null;
			if ((bool)buoyancy)
			{
				Bounds otherBounds = other.bounds;
				Vector3 center = otherBounds.center;
				float otherHeight = otherBounds.max.y - otherBounds.min.y;
				// The previous fraction is kept to detect the step where the body drops below full
				// submersion.
				float submerged = buoyancy.submerged;
				// Fraction of the other collider's height below the surface: surface 10, centre
				// 9.5, height 2 gives (10 - 9.5 + 1) / 2 = 0.75.
				buoyancy.submerged = Mathf.Clamp((waterHeight - center.y + otherHeight * 0.5f) / otherHeight, 0f, 1f);
				if (buoyancy.EnableBuoyancy && !attachedRigidbody.isKinematic)
				{
					float displacedMass = density * buoyancy.volume;
					// With gravity along y, Reflect leaves x and z unchanged, so the force point
					// is offset by the horizontal part of the body's rotated stableAxis, giving
					// torque when that axis tilts.
					Vector3 vector = Vector3.Reflect(buoyancy.cachedTransform.rotation * buoyancy.stableAxis, UnityEngine.Physics.gravity);
					// Upward force is gravity's magnitude times submerged times density times
					// volume: density 1, volume 2, submerged 0.5 gives 9.81 when gravity is -9.81.
					attachedRigidbody.AddForceAtPosition(-UnityEngine.Physics.gravity * buoyancy.submerged * displacedMass, center + new Vector3(vector.x, 0f, vector.z));
					// Drag 0.1 with viscosity 3 at half submersion becomes 1.55.
					attachedRigidbody.drag = Mathf.Lerp(buoyancy.originalDrag, viscosity, buoyancy.submerged);
					attachedRigidbody.angularDrag = Mathf.Lerp(buoyancy.originalAngularDrag, viscosity * 2f, buoyancy.submerged);
				}
				// Events are raised only for solid colliders; buoyancy forces above apply to
				// trigger colliders too.
				if (!other.isTrigger)
				{
					// Raised on every stay callback while any part of the body is below the
					// surface.
					if (liquidFloat != null && buoyancy.submerged > 0f)
					{
						Vector3 position = other.transform.position;
						liquidFloat(this, buoyancy, new Vector3(position.x, bounds.max.y, position.z));
					}
					// Leaving also fires while still inside the trigger, once the body rises out
					// of full submersion.
					if (submerged >= 1f && buoyancy.submerged < 1f)
					{
						buoyancy.LeftWater();
						if (liquidLeft != null)
						{
							Vector3 position = other.transform.position;
							liquidLeft(this, buoyancy, new Vector3(position.x, bounds.max.y, position.z));
						}
					}
				}
			}
		}

		private void HandleTriggerEnter(Collider thisCollider, Collider other)
		{
			Rigidbody attachedRigidbody = other.attachedRigidbody;
			if ((bool)attachedRigidbody)
			{
				Buoyancy buoyancyFromRigidBody = GetBuoyancyFromRigidBody(attachedRigidbody);
				if ((bool)buoyancyFromRigidBody)
				{
					// The body's own event fires whether or not this liquid has entered listeners.
					buoyancyFromRigidBody.EnteredWater();
					if (liquidEntered != null)
					{
						Vector3 position = other.transform.position;
						liquidEntered(this, buoyancyFromRigidBody, new Vector3(position.x, bounds.max.y, position.z));
					}
				}
			}
		}

		private void HandleTriggerExit(Collider thisCollider, Collider other)
		{
			Rigidbody attachedRigidbody = other.attachedRigidbody;
			if ((bool)attachedRigidbody)
			{
				Buoyancy buoyancyFromRigidBody = GetBuoyancyFromRigidBody(attachedRigidbody);
				if ((bool)buoyancyFromRigidBody)
				{
					// Drag is restored only for non-kinematic bodies, the same bodies whose drag
					// the stay handler changed.
					buoyancyFromRigidBody.submerged = 0f;
					if (!attachedRigidbody.isKinematic)
					{
						attachedRigidbody.drag = buoyancyFromRigidBody.originalDrag;
						attachedRigidbody.angularDrag = buoyancyFromRigidBody.originalAngularDrag;
					}
					buoyancyFromRigidBody.LeftWater();
					if (liquidLeft != null)
					{
						Transform otherTransform = other.transform;
						liquidLeft(this, buoyancyFromRigidBody, new Vector3(otherTransform.position.x, bounds.max.y, otherTransform.position.z));
					}
				}
				// Runs even when the body has no Buoyancy, so its cached null entry is also
				// dropped.
				RemoveRigidbody(attachedRigidbody);
			}
		}

		/// <summary>
		/// Registers lazily, so a body first seen in a stay callback is still handled.
		/// </summary>
		private Buoyancy GetBuoyancyFromRigidBody(Rigidbody body)
		{
			Buoyancy buoyancy = null;
			if (!buoyancyMap.TryGetValue(body, out buoyancy))
			{
				buoyancy = RegisterRigidbody(body);
			}
			return buoyancy;
		}

		private Buoyancy RegisterRigidbody(Rigidbody body)
		{
			Buoyancy result = body.GetComponent<Buoyancy>();
			// Stores null as well, so bodies without Buoyancy are not queried again until they
			// exit.
			buoyancyMap[body] = result;
			return result;
		}

		private void RemoveRigidbody(Rigidbody body)
		{
			if (buoyancyMap.ContainsKey(body))
			{
				buoyancyMap.Remove(body);
			}
		}
	}
}

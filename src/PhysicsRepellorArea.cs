/*
 * A trigger volume that accelerates rigidbodies on the layers in mask. Entering objects are
 * recorded once in repelledObjects and reported through OnEnter. While inside, they are pushed
 * every physics step, either along direction or, when direction is zero, toward this area's
 * position. Leaving objects that were recorded are removed and reported through OnExit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("EvdaTia/Physics/PhysicsRepellorArea")]
public sealed class PhysicsRepellorArea : elbeRo.General.CachedMonoBehaviour
{
	public delegate void RepellerDelegate(GameObject go);

	/// <summary>
	/// The default value 1 selects only layer 0.
	/// </summary>
	public LayerMask mask = 1;

	public Vector3 direction = Vector3.zero;

	/// <summary>
	/// Applied with ForceMode.Acceleration, so the body's mass does not change the effect.
	/// </summary>
	public float force = 1000f;

	private List<GameObject> repelledObjects = new List<GameObject>();

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private RepellerDelegate enterHandler;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private RepellerDelegate exitHandler;

	public event RepellerDelegate OnEnter
	{
		add
		{
			RepellerDelegate a = enterHandler;
			RepellerDelegate b;
			do
			{
				b = a;
				a = System.Threading.Interlocked.CompareExchange(ref enterHandler, (RepellerDelegate)System.Delegate.Combine(b, value), a);
			}
			while ((object)a != b);
		}
		remove
		{
			RepellerDelegate a = enterHandler;
			RepellerDelegate b;
			do
			{
				b = a;
				a = System.Threading.Interlocked.CompareExchange(ref enterHandler, (RepellerDelegate)System.Delegate.Remove(b, value), a);
			}
			while ((object)a != b);
		}
	}

	public event RepellerDelegate OnExit
	{
		add
		{
			RepellerDelegate a = exitHandler;
			RepellerDelegate b;
			do
			{
				b = a;
				a = System.Threading.Interlocked.CompareExchange(ref exitHandler, (RepellerDelegate)System.Delegate.Combine(b, value), a);
			}
			while ((object)a != b);
		}
		remove
		{
			RepellerDelegate a = exitHandler;
			RepellerDelegate b;
			do
			{
				b = a;
				a = System.Threading.Interlocked.CompareExchange(ref exitHandler, (RepellerDelegate)System.Delegate.Remove(b, value), a);
			}
			while ((object)a != b);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		// Layer test: an object on layer 3 gives bit value 8, which passes only if bit 3 of the
		// mask is set.
		int layerBit = 1 << other.gameObject.layer;
		// The Contains check keeps one entry per GameObject when several of its colliders enter.
		if ((layerBit & mask.value) != 0 && (bool)other.GetComponent<Rigidbody>() && !repelledObjects.Contains(other.gameObject))
		{
			repelledObjects.Add(other.gameObject);
			if (enterHandler != null)
			{
				enterHandler(other.gameObject);
			}
		}
	}

	private void OnTriggerStay(Collider other)
	{
		int layerBit = 1 << other.gameObject.layer;
		// Stay does not require the object to be in repelledObjects; the same layer and rigidbody
		// test decides.
		if ((layerBit & mask.value) != 0 && (bool)other.GetComponent<Rigidbody>())
		{
			Vector3 vector = direction;
			if (direction.sqrMagnitude == 0f)
			{
				// A zero direction falls back to the offset from the object to this area, so the
				// push points at the area's position and grows with distance.
				vector = cachedTransform.position - other.transform.position;
			}
			other.GetComponent<Rigidbody>().AddForce(vector * force, ForceMode.Acceleration);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		// No layer test here; only recorded objects raise OnExit.
		if (repelledObjects.Contains(other.gameObject))
		{
			repelledObjects.Remove(other.gameObject);
			if (exitHandler != null)
			{
				exitHandler(other.gameObject);
			}
		}
	}
}

/*
 * Pulls the Target's rigidbody toward this object every physics step and raises OnAttractorReached
 * when the target comes within minDistance. Setting Target caches its Rigidbody. With no target or
 * no rigidbody, nothing happens.
 */
using elbeRo.General;
using UnityEngine;

[AddComponentMenu("EvdaTia/Physics/PhysicsAttractor")]
public class PhysicsAttractor : CachedMonoBehaviour
{
	public delegate void AttractorDelegate(PhysicsAttractor attractor, GameObject go);

	private GameObject target;

	public float force = 1f;

	public bool scaleByDisance = true;

	public float minDistance = 1f;

	private Rigidbody cachedRigidbody;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private AttractorDelegate attractorReached;

	private bool reached;

	public GameObject Target
	{
		get
		{
			return target;
		}
		set
		{
			target = value;
			cachedRigidbody = (value ? value.GetComponent<Rigidbody>() : null);
		}
	}

	public event AttractorDelegate OnAttractorReached
	{
		add
		{
			AttractorDelegate a = attractorReached;
			AttractorDelegate b;
			do
			{
				b = a;
				a = System.Threading.Interlocked.CompareExchange(ref attractorReached, (AttractorDelegate)System.Delegate.Combine(b, value), a);
			}
			while ((object)a != b);
		}
		remove
		{
			AttractorDelegate a = attractorReached;
			AttractorDelegate b;
			do
			{
				b = a;
				a = System.Threading.Interlocked.CompareExchange(ref attractorReached, (AttractorDelegate)System.Delegate.Remove(b, value), a);
			}
			while ((object)a != b);
		}
	}

	private void FixedUpdate()
	{
		if ((bool)target && (bool)cachedRigidbody)
		{
			// Points from the target to this object, so the force draws the target in. With
			// scaleByDisance the acceleration grows with distance: 5 units away with force 1 gives
			// 5. Otherwise the vector is normalized and the acceleration equals force.
			Vector3 vector = cachedTransform.position - target.transform.position;
			// The event fires once and skips the force for that step. On the next step reached is
			// reset, so a target that stays close can fire again every other step. Without
			// subscribers the distance check is skipped.
			if (!reached && attractorReached != null && vector.sqrMagnitude < minDistance * minDistance)
			{
				reached = true;
				attractorReached(this, target);
			}
			else
			{
				if (reached)
				{
					reached = false;
				}
				if (!scaleByDisance)
				{
					vector.Normalize();
				}
				cachedRigidbody.AddForce(vector * force, ForceMode.Acceleration);
			}
		}
	}
}

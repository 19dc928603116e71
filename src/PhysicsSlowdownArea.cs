/*
 * On entry, a rigidbody moving against Direction faster than the threshold gets a force equal to
 * its velocity minus the part along Direction, scaled by Force.
 */
using UnityEngine;

[AddComponentMenu("EvdaTia/Physics/PhysicsSlowdownArea")]
public sealed class PhysicsSlowdownArea : MonoBehaviour
{
	public float Force;

	public Vector3 Direction = Vector3.zero;

	private void OnTriggerEnter(Collider other)
	{
		if ((bool)other.attachedRigidbody)
		{
			// With a unit-length axis as Direction, the limit of 25 means a speed above 5 along
			// it.
			Vector3 exp = Vector3.Scale(other.attachedRigidbody.velocity, Direction);
			if (Mathf.Abs(Vector3.Angle(other.attachedRigidbody.velocity, Direction)) > 90f && exp.sqrMagnitude > 25f)
			{
				Vector3 force = other.attachedRigidbody.velocity - Vector3.Dot(Direction, other.attachedRigidbody.velocity) * Direction;
				other.attachedRigidbody.AddForce(force * Force);
			}
		}
	}
}

/*
 * Drives a hinge motor back and forth between min and max degrees. Awake copies the limits into
 * the joint and keeps the motor's configured target velocity. SetState applies that velocity
 * unchanged for Forward and negated for Backward. LateUpdate flips the state at each limit unless
 * HasExternalController is set.
 */
using UnityEngine;

[AddComponentMenu("EvdaTia/Physics/SwingingPhysics")]
[RequireComponent(typeof(HingeJoint))]
public sealed class SwingingPhysics : MonoBehaviour
{
	public enum State
	{
		Forward,
		Backward
	}

	private HingeJoint cachedHingeJoint;

	private float targetVelocity;

	public State state;

	public float min = -15f;

	public float max = 15f;

	public bool HasExternalController
	{
		get;
		set;
	}

	private void Awake()
	{
		cachedHingeJoint = GetComponent<HingeJoint>();
		JointLimits limits = cachedHingeJoint.limits;
		limits.max = max;
		limits.min = min;
		cachedHingeJoint.limits = limits;
		targetVelocity = cachedHingeJoint.motor.targetVelocity;
		SetState(state);
	}

	private void LateUpdate()
	{
		if (!HasExternalController)
		{
			// Rounding toward the limit flips slightly early: an angle of 14.2 rounds up to 15 and
			// reverses at a max of 15.
			if (state == State.Forward && Mathf.Ceil(cachedHingeJoint.angle) >= max)
			{
				SetState(State.Backward);
			}
			else if (state == State.Backward && Mathf.Floor(cachedHingeJoint.angle) <= min)
			{
				SetState(State.Forward);
			}
		}
	}

	public void SetState(State s)
	{
		state = s;
		JointMotor motor = cachedHingeJoint.motor;
		motor.targetVelocity = ((s == State.Forward) ? targetVelocity : (0f - targetVelocity));
		cachedHingeJoint.motor = motor;
	}
}

using elbeRo.General;
using UnityEngine;

namespace CYVATRA.Show.Tricks
{
	/// <summary>
	/// One cube of an IceCubeStack. Once the stack has grown in, the hanging cubes swing like a
	/// pendulum around the stack's pivot. When the player hits a cube, it and every cube below it
	/// come off the stack and fall.
	/// </summary>
	[AddComponentMenu("CYVATRA/Show/IceCube")]
	[RequireComponent(typeof(Rigidbody))]
	public sealed class IceCube : CachedMonoBehaviour
	{
		[SerializeField]
		[elbeRo.Attributes.Tag]
		private string targetTag = "Player";

		private IceCubeStack stack;
		private Rigidbody cachedRigidbody;
		private bool swinging;
		private bool detached;
		private float swingTime;

		/// <summary>
		/// Offset from the pivot when the stack hangs straight down.
		/// </summary>
		private Vector3 restOffset;
		private Quaternion restRotation;

		protected override void Awake()
		{
			base.Awake();

			cachedRigidbody = GetComponent<Rigidbody>();
			cachedRigidbody.isKinematic = true;
			cachedRigidbody.useGravity = false;
		}

		private void Start()
		{
			stack = GetComponentInParent<IceCubeStack>();
		}

		/// <summary>
		/// Called by the stack when its scale-in has ended and the cubes are in place.
		/// </summary>
		public void OnStackTweenComplete()
		{
			if (!stack)
			{
				stack = GetComponentInParent<IceCubeStack>();
			}

			if (stack && !detached)
			{
				restOffset = cachedTransform.position - Pivot;
				restRotation = cachedTransform.rotation;
				swingTime = 0f;
				swinging = true;
			}
		}

		/// <summary>
		/// Lets the cube fall. It stays a child of the stack, which does not move by itself.
		/// </summary>
		public void DetachFromStack()
		{
			if (detached)
			{
				return;
			}

			detached = true;
			swinging = false;
			cachedRigidbody.isKinematic = false;
			cachedRigidbody.useGravity = true;
		}

		private Vector3 Pivot
		{
			get { return new Vector3(stack.PivotX, stack.PivotY, cachedTransform.position.z); }
		}

		private void Update()
		{
			if (!swinging || CYVATRAGame.Paused)
			{
				return;
			}

			// The angle runs between -MaxAngle and +MaxAngle; SwingSpeed is in swings per second.
			swingTime += Time.deltaTime;
			float angle = stack.MaxAngle * Mathf.Sin(swingTime * stack.SwingSpeed * 2f * Mathf.PI);
			Quaternion swing = Quaternion.AngleAxis(angle, Vector3.forward);
			cachedRigidbody.MovePosition(Pivot + swing * restOffset);
			cachedRigidbody.MoveRotation(swing * restRotation);
		}

		private void OnCollisionEnter(Collision collision)
		{
			if (detached || !stack || !collision.collider.CompareTag(targetTag))
			{
				return;
			}

			// Cubes strictly below this one fall with it; the rope is hidden when this was the top.
			stack.CheckStack(cachedTransform.position.y);
			DetachFromStack();
		}
	}
}

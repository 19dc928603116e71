/*
 * Runs the puck trick: when a collider with the target tag touches the puck, the game enters slow
 * motion and the puck either glides to the object tagged PuckTarget or becomes a physics body.
 * Update drives both outcomes: a glide ends with a rigidbody and normal time, and a wait ends with
 * Reset after inactiveTimeout. Reset puts the puck back unless SetObjectiveComplete has been
 * called, and in every case restores time and camera.
 */
using UnityEngine;

using elbeRo;
using elbeRo.Attributes;
using elbeRo.Audio;
using CYVATRA.Game.Dolphin;
using CYVATRA.UI;

namespace CYVATRA.Show.Tricks
{
	public sealed class IceHockeyPuck : AbstractPhysicsObstacle
	{
		[Tag]
		[SerializeField]
		private string targetTag = "Player";

		[SerializeField]
		private float targetTime = 1f;

		[SerializeField]
		private float inactiveTimeout = 1f;

		[SerializeField]
		private float speedMultiplier = 1f;

		private Vector3 targetPosition;

		private bool isMoving;

		private bool isWaiting;

		private bool shootable = true;

		private bool objectiveComplete;

		private float timePassed;


		private void Update()
		{
			if (!CYVATRAGame.Paused)
			{
				if (this.isMoving)
				{
					// The last frame snaps to targetPosition instead of overshooting; with
					// targetTime 1 and timePassed 0.98, a 0.03 s frame goes straight to the else
					// branch.
					if (this.timePassed + Time.deltaTime < this.targetTime)
					{
						this.timePassed += Time.deltaTime;
						// Interpolates from StartPosition rather than from the current position,
						// so the glide is a straight line from start to target.
						this.transform.position = Vector3.Lerp(this.StartPosition, targetPosition, this.timePassed / this.targetTime);
					}
					else
					{
						this.transform.position = targetPosition;
						this.isMoving = false;
						this.timePassed = 0f;
						CreateRigidBody();
						this.shootable = false;
						DisableSlowMotion();
					}
				}
				else if (this.isWaiting)
				{
					if (this.timePassed + Time.deltaTime < this.inactiveTimeout)
					{
						this.timePassed += Time.deltaTime;
					}
					else
					{
						this.isWaiting = false;
						this.timePassed = 0f;
						Reset();
					}
				}
			}
		}

		private void OnTriggerEnter(Collider col)
		{
			if (col.CompareTag(this.targetTag) && this.shootable)
			{
				this.targetPosition = GameObject.FindWithTag("PuckTarget").transform.position;
				// Glides only when the dolphin is on the far side of the puck from the target;
				// with target x 10 and puck x 5, a dolphin at x 3 starts a glide, while a dolphin
				// at x 7 hands the puck to physics.
				if ((this.targetPosition.x < this.transform.position.x && Dolphin.Instance.GetComponent<Rigidbody>().position.x > this.transform.position.x) ||
				    (this.targetPosition.x > this.transform.position.x && Dolphin.Instance.GetComponent<Rigidbody>().position.x < this.transform.position.x))
				{
					this.isMoving = true;
					EnableSlowMotion();
				}
				else
				{
					this.isWaiting = true;
					CreateRigidBody();
					EnableSlowMotion();
				}

				// Cleared for both outcomes, so a second touch does nothing until Reset.
				this.shootable = false;
				AudioManager.Play("touchball");
			}
		}

		private void CreateRigidBody()
		{
			Rigidbody rb = GetComponent<Rigidbody>();
			// Adds a body only if there is none yet; the new body takes the dolphin's velocity and
			// cannot leave its z plane.
			if (rb == null)
			{
				rb = this.gameObject.AddComponent<Rigidbody>();
				rb.constraints = RigidbodyConstraints.FreezePositionZ;
				rb.velocity = Dolphin.Instance.GetComponent<Rigidbody>().velocity;
			}
		}

		private void EnableSlowMotion()
		{
			MovieBars.FadeIn();
			TimeManager.SetTimeScale(0.5f, null, null, true, 0f, GoEaseType.ExpoIn);
			FollowPanCYVATRA.main.SetTarget(this.transform);
			FollowPanCYVATRA.main.forcedZoom = 2f;
		}

		private void DisableSlowMotion()
		{
			MovieBars.FadeOut();
			TimeManager.SetTimeScale(1f, null, null, true, 1f, GoEaseType.ExpoIn);
			FollowPanCYVATRA.main.forcedZoom = 1f;
			FollowPanCYVATRA.main.useLookAt = false;
			FollowPanCYVATRA.main.SetTargetSmooth(Dolphin.Instance.cachedTransform, 1);
			FollowPanCYVATRA.main.FlowTween(null, FollowPanCYVATRA.main.RotateTo(Quaternion.identity, true, null, 2));
		}

		public void Reset()
		{
			if (!this.objectiveComplete)
			{
				if (this.gameObject.GetComponent<Rigidbody>() != null)
				{
					Destroy(this.gameObject.GetComponent<Rigidbody>());
				}
				this.transform.position = this.StartPosition;
				this.transform.rotation = this.StartRotation;
				this.shootable = true;
				this.isWaiting = false;
				this.timePassed = 0f;
			}
			DisableSlowMotion();
		}

		public void SetObjectiveComplete()
		{
			this.objectiveComplete = true;
			GetComponent<Obstacle>().FadeAndDestroy(true);
		}
	}
}

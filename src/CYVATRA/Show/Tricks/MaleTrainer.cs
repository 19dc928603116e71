/*
 * Runs the trainer push trick as a two-state machine. While WAITING, a contact from above makes
 * the trainer pass-through until the target leaves, and any other contact marks it pushed. Once a
 * pushed trainer rises to within triggerTrapezeDistance below the trapeze bar, SetState switches
 * to HANGING, completes the objective and starts a camera follow. HANGING lifts the trainer,
 * carrying the bar, until both are destroyed high above the start. The camera follow ends after
 * two seconds or when the objective finishes, whichever comes first.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using elbeRo;
using elbeRo.General;
using elbeRo.Audio;
using CYVATRA.Game.Dolphin;
using CYVATRA.UI;

using Coroutine = elbeRo.General.Coroutine;

namespace CYVATRA.Show.Tricks
{
	[AddComponentMenu("CYVATRA/Show/MaleTrainer")]
	public sealed class MaleTrainer : AbstractPhysicsObstacle
	{
		private enum State 
		{
			WAITING,
			HANGING
		}

		[SerializeField]
		[elbeRo.Attributes.Tag]
		private List<string> targetTags = new List<string>() {"Player"};

		[SerializeField]
		private float triggerTrapezeDistance = 8.1f;

		[SerializeField]
		private float destroyTrickDistance = 70f;

		[SerializeField]
		private GameObject trapezeBar;

		private State state;

		private Objective objective;

		private Coroutine stopFollowCoroutine;

		private Trainer trainer;

		private Rigidbody cachedRigidbody;

		private Collider cachedCollider;

		private bool pushed;
		

		private void Start()
		{
			this.trainer = GetComponent<Trainer>();
			this.cachedRigidbody = GetComponent<Rigidbody>();
			this.cachedCollider = GetComponent<Collider>();
			this.objective = GetComponentInParent<Objective>();
			if (this.objective)
			{
				this.objective.onObjectiveFinished += HandleObjectiveFinished;
			}
		}

		private void OnDisable()
		{
			if (this.objective)
			{
				this.objective.onObjectiveFinished -= HandleObjectiveFinished;
			}
		}

		private void OnCollisionEnter(Collision col)
		{
			if (this.targetTags.Contains(col.collider.tag))
			{
				for (int i = 0; i < col.contacts.Length; ++i)
				{
					ContactPoint contactPoint = col.contacts[i];
					Vector3 worldPoint = contactPoint.point;
					// A contact above the collider's centre counts as landing on top rather than
					// pushing; the first such contact ends the check.
					if (worldPoint.y > this.cachedCollider.bounds.center.y)
					{
						if (this.cachedCollider && this.cachedRigidbody)
						{
							this.cachedCollider.isTrigger = true;
							this.cachedRigidbody.isKinematic = true;
						}
						return;
					}
				}

				// Reached only when no contact point lies above the centre.
				this.pushed = true;
			}
		}

		private void OnTriggerExit(Collider other)
		{
			if (this.targetTags.Contains(other.tag) && this.cachedCollider && this.cachedRigidbody)
			{
				this.cachedCollider.isTrigger = false;
				this.cachedRigidbody.isKinematic = false;
			}
		}

		private void Update()
		{
			if (!CYVATRAGame.Paused)
			{
				switch (this.state)
				{
				case State.WAITING:
					if (this.pushed)
					{
						Vector3 pos = this.cachedTransform.position;
						// With the bar at y 20 and a distance of 8.1, the trainer switches once it
						// reaches y 11.9.
						if (pos.y >= this.trapezeBar.transform.position.y - this.triggerTrapezeDistance)
						{
							SetState(State.HANGING);
						}
					}
					break;

				case State.HANGING:
				{
					// Rises 2 units per second; the trainer and the bar parented to it are
					// destroyed once it is more than destroyTrickDistance above its start height.
					this.cachedTransform.Translate(0f, Time.deltaTime * 2f, 0f);
					if (this.cachedTransform.position.y > this.StartPosition.y + destroyTrickDistance)
					{
						GameObject.Destroy(this.cachedGameObject);
						GameObject.Destroy(this.trapezeBar);
					}
				}
				break;
				}
			}
		}

		private void SetState(State newState)
		{
			if (this.state != newState)
			{
				this.state = newState;
				if (newState == State.HANGING)
				{
					trainer.PlayAnimation(TrainerAnimation.Grab);
					this.cachedRigidbody.isKinematic = true;
					this.cachedCollider.enabled = false;
					if (this.objective)
					{
						this.objective.SetCompleted(Dolphin.Instance);
					}
					StartFollow();
					Obstacle obst = GetComponent<Obstacle>();
					if (obst && obst.indicator)
					{
						obst.indicator.FadeAndDestroy(2f);
					}
					AudioManager.Play("pushtrainer");
					// Snaps the trainer to the exact switch height, then unparents it and parents
					// the bar to it so both rise together.
					this.cachedTransform.position = new Vector3(this.cachedTransform.position.x, this.trapezeBar.transform.position.y - this.triggerTrapezeDistance,  this.cachedTransform.position.z);
					this.cachedTransform.parent = null;
					this.trapezeBar.transform.parent = this.cachedTransform;
				}
			}
		}

		private void StartFollow()
		{
			if (Camera.main != null)
			{
				FollowPan follow = Camera.main.GetComponent<FollowPan>();
				if (follow != null)
				{
					follow.SetTarget(this.trapezeBar.transform);
					follow.forcedZoom = 1.25f;
				}
				// Input comes back only in StopFollow, and only when the camera is not in its
				// ShowCenter state.
				Dolphin.Instance.Controls.InputEnabled = false;
				// Any running timer is killed first, so only one delayed stop is pending.
				if (this.stopFollowCoroutine != null)
				{
					this.stopFollowCoroutine.KillCoroutine();
					this.stopFollowCoroutine = null;
				}
				this.stopFollowCoroutine = Coroutine.Create(WaitAndStopFollow(2f));
				MovieBars.FadeIn();
			}
		}

		private void StopFollow()
		{
			if (this.stopFollowCoroutine != null)
			{
				this.stopFollowCoroutine.KillCoroutine();
				this.stopFollowCoroutine = null;
			}
			if (Camera.main != null)
			{
				FollowPanCYVATRA follow = FollowPanCYVATRA.main;
				if (follow != null && follow.State != FollowPanCYVATRA.CameraState.ShowCenter)
				{
					follow.SetTarget(Dolphin.Instance.cachedTransform, false);
					follow.forcedZoom = 1f;
					Dolphin.Instance.Controls.InputEnabled = true;
				}
			}
			MovieBars.FadeOut();
		}

		private IEnumerator WaitAndStopFollow(float delay)
		{
			yield return new WaitForSeconds(delay);

			// Cleared before StopFollow so that it does not kill the coroutine that is running.
			this.stopFollowCoroutine = null;
			StopFollow();
		}

		private void HandleObjectiveFinished(Objective o)
		{
			if (this.objective == o)
			{
				this.objective.onObjectiveFinished -= HandleObjectiveFinished;
				StopFollow();
			}
		}
	}
}

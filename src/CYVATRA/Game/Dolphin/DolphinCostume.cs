/*
 * Plays a dolphin's sound effects and exposes its choose clip and extra particle systems. OnEnable
 * starts idle and swim sounds and keeps their handles, so OnDisable can destroy them and a
 * repeated start is skipped. Update derives speed from position change per frame and crossfades
 * the idle and swim volumes by that speed. Crossing speed thresholds fires one-shot accelerate and
 * slowdown sounds.
 */
using System.Collections.Generic;
using elbeRo.Audio;
using elbeRo.Singleton;
using UnityEngine;

namespace CYVATRA.Game.Dolphin
{
	[AddComponentMenu("CYVATRA/Dolphin/DolphinCostume")]
	public sealed class DolphinCostume : AgentComponent
	{
		#region Variables
        [SerializeField]
        List<ParticleSystem> extraParticles;

		[Header("Audio")]
		[SerializeField] private AudioClip laugh;
		[SerializeField] private AudioClip eatFish;
		[SerializeField] private AudioClip yawn;
		[SerializeField] private AudioClip choose;
		[SerializeField] private AudioClip walkWater;
		[SerializeField] private AudioClip frontflip;
		[SerializeField] private AudioClip accelerate;
		[SerializeField] private AudioClip slowdown;
		[SerializeField] private AudioClip idle;
		[SerializeField] private AudioClip swimLoop;
		private AudioObjectComponent idleAudio;
		private AudioObjectComponent swimAudio;

		/// <summary>
		/// Starts at Vector3.zero, so the first Update measures distance from the origin.
		/// </summary>
		private Vector3 lastPosition;
		private float swimVolume;
		private bool isMoving;

		#endregion

		#region Properties

		public AudioClip Choose { get { return choose; } }

        public List<ParticleSystem> ExtraParticles { get { return extraParticles; } }

		#endregion

		#region Methods

		protected override void OnEnable ()
		{
			base.OnEnable();
			PlayAudio(DolphinAudio.Idle);
			PlayAudio(DolphinAudio.Swim);
		}

		public void OnDisable()
		{
			if (idleAudio)
			{
				idleAudio.Destroy();
				idleAudio = null;
			}

			if (swimAudio)
			{
				swimAudio.Destroy();
				swimAudio = null;
			}
		}

		public void Update()
		{
			float deltaTime = Time.deltaTime;
			// Speed is measured from the transform's movement over the frame, not from a
			// Rigidbody.
			Vector3 velocity = (transform.position - lastPosition) / deltaTime;
			// Full swim volume comes at 10 units per second; for example, 5 gives 0.5.
			float swimTarget = Mathf.Clamp01(velocity.magnitude / 10f);
			float movementSpeed = velocity.magnitude;

			// Eases toward the target by 10 × delta per frame (about 0.17 at 60 fps). Idle gets
			// the remainder, so the two volumes always sum to 1 before the master cap.
			swimVolume = Mathf.Lerp(swimVolume, swimTarget, deltaTime * 10);
			SetIdleVolume(1 - swimVolume);
			SetSwimVolume(swimVolume);

			// The gap between 5 and 2 keeps the state between thresholds, so speeds near one
			// threshold do not replay the sounds every frame.
			if (movementSpeed > 5 && !isMoving)
			{
				isMoving = true;
				PlayAudio(DolphinAudio.Accelerate);
			}
			else if (movementSpeed < 2 && isMoving)
			{
				isMoving = false;
				PlayAudio(DolphinAudio.Slowdown);
			}

			lastPosition = transform.position;
		}

		public void PlayAudio(DolphinAudio type)
		{
			if (AutoCreatedMonoBehaviourSingleton<AudioManager>.Instance)
			{
				switch (type)
				{
					case DolphinAudio.Laugh:
						AudioManager.Play(laugh.name);
						break;
					case DolphinAudio.EatFish:
						AudioManager.Play(eatFish.name);
						break;
					case DolphinAudio.Yawn:
						AudioManager.Play(yawn.name);
						break;
					case DolphinAudio.Choose:
						AudioManager.Play(choose.name);
						break;
					case DolphinAudio.WalkWater:
						AudioManager.Play(walkWater.name);
						break;
					case DolphinAudio.FrontFlip:
						AudioManager.Play(frontflip.name);
						break;
					case DolphinAudio.Accelerate:
						// These last four cases play only when their clip is assigned. Idle and
						// Swim also need no handle held, so at most one instance of each is kept.
						if (accelerate)
						{
							AudioManager.Play(accelerate.name);
						}
						break;
					case DolphinAudio.Slowdown:
						if (slowdown)
						{
							AudioManager.Play(slowdown.name);
						}
						break;
					case DolphinAudio.Idle:
						if (idle && !idleAudio)
						{
							idleAudio = AudioManager.Play(idle.name);
						}
						break;
					case DolphinAudio.Swim:
						if (swimLoop && !swimAudio)
						{
							swimAudio = AudioManager.Play(swimLoop.name);
						}
						break;
				}
			}
		}

		public void SetIdleVolume(float volume)
		{
			if (idleAudio)
			{
				float masterSFXVolume = AudioManager.GetVolume(AudioManager.sfxCategoryId);
				// The volume is capped at the master SFX volume: master 0.6 with a requested 0.8
				// gives 0.6.
				idleAudio.GetComponent<AudioSource>().volume = masterSFXVolume < volume ? masterSFXVolume : volume;
			}
		}

		public void SetSwimVolume(float volume)
		{
			if (swimAudio)
			{
				float masterSFXVolume = AudioManager.GetVolume(AudioManager.sfxCategoryId);
				swimAudio.GetComponent<AudioSource>().volume = masterSFXVolume < volume ? masterSFXVolume : volume;
			}
		}

        #endregion
	}
}

using System;
using elbeRo.General;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace elbeRo.Audio
{
	/// <summary>
	/// One playback of an AudioObject, made by the AudioManager: it sets up the AudioSource on its
	/// game object as the object and the picked clip say, keeps the volume at clip volume × object
	/// volume × fade × the category's final volume (and muted with the category), follows its
	/// target, goes on with the next clip as the object's LoopType says and removes its game
	/// object once it is done.
	/// </summary>
	[AddComponentMenu("elbeRo/Audio/AudioObjectComponent")]
	[RequireComponent(typeof(AudioSource))]
	public class AudioObjectComponent : CachedMonoBehaviour
	{
		AudioObject audioObject;
		AudioObjectClip clip;
		AudioSource source;
		Transform target;
		bool followsTarget;
		float clipVolume = 1f;
		float fade = 1f;
		/// <summary>
		/// Change of fade per second: positive while fading in, negative while fading out.
		/// </summary>
		float fadeSpeed;
		bool isPaused;
		bool isStopping;
		bool finished;
		Action onStopped;

		public AudioObject AudioObject { get { return audioObject; } }
		public bool IsPlaying { get { return source && source.isPlaying && !isStopping; } }
		public bool IsPaused { get { return isPaused; } }
		public bool IsStopping { get { return isStopping; } }

		/// <summary>
		/// Starts the object with the given first clip; a positive fadeIn overrides the clip's.
		/// </summary>
		internal void Play(AudioObject audioObject, AudioObjectClip clip, Transform target, float fadeIn)
		{
			this.audioObject = audioObject;
			this.target = target;
			followsTarget = target;
			source = GetComponent<AudioSource>();
			source.playOnAwake = false;
			source.rolloffMode = audioObject.RolloffMode;
			source.minDistance = audioObject.MinDistance;
			source.maxDistance = audioObject.MaxDistance;
			source.velocityUpdateMode = audioObject.VelocityUpdateMode;
			source.spread = audioObject.Spread;
			source.dopplerLevel = audioObject.DopplerLevel;
			source.bypassReverbZones = audioObject.BypassReverbZones;
			source.bypassEffects = audioObject.BypassEffects;
			source.bypassListenerEffects = audioObject.BypassListenerEffects;
			source.ignoreListenerPause = audioObject.IgnoreListenerPause;
			source.ignoreListenerVolume = audioObject.IgnoreListenerVolume;
			source.priority = audioObject.Priority;
			source.reverbZoneMix = audioObject.ReverbZoneMix;
			source.spatialBlend = audioObject.SpatialBlend;
			source.outputAudioMixerGroup = audioObject.OutputAudioMixerGroup;
			source.SetCustomCurve(AudioSourceCurveType.CustomRolloff, audioObject.GetCustomCurve(AudioSourceCurveType.CustomRolloff));
			source.loop = audioObject.Loop == LoopType.Clip;
			SceneManager.sceneLoaded += HandleSceneLoaded;
			PlayClip(clip, audioObject.Delay, fadeIn > 0f ? fadeIn : clip.fadeIn);
			if (audioObject.RandomStartSample.max > 0f)
			{
				source.time = audioObject.RandomStartSample.RandomRange();
			}
		}

		void PlayClip(AudioObjectClip clip, float delay, float fadeIn)
		{
			this.clip = clip;
			source.clip = clip.clip;
			source.panStereo = clip.pan;
			clipVolume = IsSet(clip.randomVolume) ? clip.randomVolume.RandomRange() : clip.volume;
			source.pitch = IsSet(clip.randomPitch) ? clip.randomPitch.RandomRange() : clip.pitch;
			fade = fadeIn > 0f ? 0f : 1f;
			fadeSpeed = fadeIn > 0f ? 1f / fadeIn : 0f;
			ApplyVolume();
			source.PlayDelayed(delay + clip.delay + (IsSet(clip.randomDelay) ? clip.randomDelay.RandomRange() : 0f));
		}

		/// <summary>
		/// A range left at (0, 0) is not used.
		/// </summary>
		static bool IsSet(MinMaxFloat range)
		{
			return range.min != 0f || range.max != 0f;
		}

		public void Pause()
		{
			if (!isPaused && source)
			{
				isPaused = true;
				source.Pause();
			}
		}

		public void Continue()
		{
			if (isPaused && source)
			{
				isPaused = false;
				source.UnPause();
			}
		}

		/// <summary>
		/// Stops at once, or after fading out over the clip's fadeOut. onStopped runs when it
		/// has stopped.
		/// </summary>
		public void Stop(bool immediate, Action onStopped)
		{
			this.onStopped += onStopped;
			if (immediate || clip == null || clip.fadeOut <= 0f)
			{
				Finish();
			}
			else
			{
				FadeOut(clip.fadeOut);
			}
		}

		internal void FadeOut(float seconds)
		{
			isStopping = true;
			fadeSpeed = -1f / Mathf.Max(seconds, 0.0001f);
		}

		/// <summary>
		/// Stops the sound and removes its game object.
		/// </summary>
		public void Destroy()
		{
			Finish();
		}

		void Finish()
		{
			if (finished)
			{
				return;
			}
			finished = true;
			if (source)
			{
				source.Stop();
			}
			isStopping = true;
			var stopped = onStopped;
			onStopped = null;
			if (stopped != null)
			{
				stopped();
			}
			UnityEngine.Object.Destroy(cachedGameObject);
		}

		void Update()
		{
			if (finished || !source)
			{
				return;
			}
			if (followsTarget && target)
			{
				cachedTransform.position = target.position;
			}
			if (!isPaused)
			{
				fade = Mathf.Clamp01(fade + fadeSpeed * Time.unscaledDeltaTime);
				if (isStopping && fade <= 0f)
				{
					Finish();
					return;
				}
			}
			ApplyVolume();
			if (!isPaused && !source.isPlaying)
			{
				var next = NextClip();
				if (next == null)
				{
					Finish();
				}
				else
				{
					PlayClip(next, 0f, 0f);
				}
			}
		}

		/// <summary>
		/// The clip after the one that ended: none for None and Clip, the manager's next pick for
		/// Sequence, a random other one for SequenceRandomOrder, and the following one in the list
		/// for SequenceOnce (which then ends) and SequenceLoopLast (which repeats the last).
		/// </summary>
		AudioObjectClip NextClip()
		{
			var clips = audioObject.Clips;
			int index = Array.IndexOf(clips, clip);
			switch (audioObject.Loop)
			{
				case LoopType.Sequence:
					return AudioManager.Instance.PickClip(audioObject, clip);
				case LoopType.SequenceRandomOrder:
					return clips.Length > 1 ? clips[(index + 1 + UnityEngine.Random.Range(0, clips.Length - 1)) % clips.Length] : clip;
				case LoopType.SequenceLoopLast:
					return clips[Mathf.Min(index + 1, clips.Length - 1)];
				case LoopType.SequenceOnce:
					return index + 1 < clips.Length ? clips[index + 1] : null;
				default:
					return null;
			}
		}

		void ApplyVolume()
		{
			var category = AudioManager.GetCategory(audioObject.Category);
			source.volume = category == null ? 0f : clipVolume * audioObject.Volume * fade * category.FinalVolume;
			source.mute = category == null || category.IsMuted;
		}

		void HandleSceneLoaded(Scene scene, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single && audioObject.StopOnSceneLoad)
			{
				Stop(true, null);
			}
		}

		void OnDestroy()
		{
			SceneManager.sceneLoaded -= HandleSceneLoaded;
		}
	}
}

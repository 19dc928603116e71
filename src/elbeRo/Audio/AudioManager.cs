using System.Collections;
using System.Collections.Generic;
using elbeRo.Singleton;
using UnityEngine;

namespace elbeRo.Audio
{
	/// <summary>
	/// Plays AudioObjects. Each playback gets its own game object under the manager, with an
	/// AudioSource and the AudioObjectComponent that drives it. Sounds belong to categories
	/// (music, sfx or custom ones) whose volume and mute are saved (AudioObjectCategory) and whose
	/// ducking lowers them for a while. A category asked for by id that the manager does not list
	/// is added empty.
	/// </summary>
	[AddComponentMenu("elbeRo/Audio/AudioManager")]
	public class AudioManager : AutoCreatedMonoBehaviourSingleton<AudioManager>
	{
		public const string musicCategoryId = "Music";
		public const string sfxCategoryId = "Sfx";

		[SerializeField] List<AudioObjectCategory> categories = new List<AudioObjectCategory>();
		/// <summary>
		/// Seconds over which CrossFadeMusic fades the old music out and the new one in.
		/// </summary>
		[SerializeField] float crossFadeTime = 1f;

		readonly List<AudioObjectComponent> playing = new List<AudioObjectComponent>();
		readonly Dictionary<AudioObject, float> lastPlayTimes = new Dictionary<AudioObject, float>();
		readonly Dictionary<AudioObject, int> lastClipIndices = new Dictionary<AudioObject, int>();
		readonly Dictionary<string, UnityEngine.Coroutine> duckings = new Dictionary<string, UnityEngine.Coroutine>();
		AudioObjectComponent currentMusic;

		/// <summary>
		/// Plays the audio object of that name from the categories' lists.
		/// </summary>
		public static AudioObjectComponent Play(string name, Transform target = null)
		{
			if (!Instance)
			{
				return null;
			}
			foreach (var category in Instance.categories)
			{
				if (category.AudioObjects == null)
				{
					continue;
				}
				foreach (var audioObject in category.AudioObjects)
				{
					if (audioObject && audioObject.Name == name)
					{
						return Play(audioObject, target);
					}
				}
			}
			Debug.LogWarning("AudioManager: no audio object named " + name);
			return null;
		}

		/// <summary>
		/// Plays the audio object, following target when one is given. Returns null when nothing
		/// plays: no object or clips, the object played less than its PlaybackInterval ago, or
		/// MaxSimultaneousPlaybacks of it are already playing.
		/// </summary>
		public static AudioObjectComponent Play(AudioObject audioObject, Transform target = null)
		{
			return audioObject && Instance ? Instance.PlayObject(audioObject, target, -1f) : null;
		}

		/// <summary>
		/// Plays a clip once in the sfx category, after delay seconds (when positive) and for
		/// duration seconds (when positive, else the whole clip).
		/// </summary>
		public static void PlayOneShot(AudioClip clip, float volume = 1f, float pitch = 1f, float delay = -1f, float duration = -1f)
		{
			if (!clip || !Instance)
			{
				return;
			}
			var category = GetCategory(sfxCategoryId);
			var go = new GameObject("OneShot: " + clip.name);
			go.transform.parent = Instance.cachedTransform;
			var source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume * category.FinalVolume;
			source.mute = category.IsMuted;
			source.pitch = pitch;
			source.PlayDelayed(Mathf.Max(0f, delay));
			float length = duration > 0f ? duration : clip.length / Mathf.Max(0.01f, Mathf.Abs(pitch));
			Destroy(go, Mathf.Max(0f, delay) + length);
		}

		/// <summary>
		/// Fades the music that plays out and the given one in. The music that already plays is
		/// kept.
		/// </summary>
		public static AudioObjectComponent CrossFadeMusic(AudioObject music)
		{
			if (!music || !Instance)
			{
				return null;
			}
			var current = Instance.currentMusic;
			if (current && current.AudioObject == music && !current.IsStopping)
			{
				return current;
			}
			if (current)
			{
				current.FadeOut(Instance.crossFadeTime);
			}
			Instance.currentMusic = Instance.PlayObject(music, null, Instance.crossFadeTime);
			return Instance.currentMusic;
		}

		/// <summary>
		/// The volume the player chose for the category; with final, the volume its sounds play
		/// at (with the category's own volume and ducking, 0 while muted).
		/// </summary>
		public static float GetVolume(string categoryId, bool final = false)
		{
			var category = GetCategory(categoryId);
			if (category == null)
			{
				return 0f;
			}
			return !final ? category.Volume : category.IsMuted ? 0f : category.FinalVolume;
		}

		public static void SetVolume(string categoryId, float volume)
		{
			var category = GetCategory(categoryId);
			if (category != null)
			{
				category.Volume = Mathf.Clamp01(volume);
			}
		}

		public static void Mute(string categoryId, bool mute)
		{
			var category = GetCategory(categoryId);
			if (category != null)
			{
				category.IsMuted = mute;
			}
		}

		/// <summary>
		/// Stops every sound of the category, at once or with its fade out.
		/// </summary>
		public static void StopCategory(string categoryId, bool immediate)
		{
			if (!Instance)
			{
				return;
			}
			foreach (var component in Instance.playing.ToArray())
			{
				if (component && component.AudioObject.Category == categoryId)
				{
					component.Stop(immediate, null);
				}
			}
		}

		/// <summary>
		/// Sets the category's ducking volume at once.
		/// </summary>
		public void DuckCategory(string categoryId, float volume)
		{
			StopDucking(categoryId);
			GetCategory(categoryId).DuckingVolume = volume;
		}

		/// <summary>
		/// Moves the category's ducking volume along the curve over the curve's time (unscaled
		/// seconds), ending at its last value.
		/// </summary>
		public void DuckCategory(string categoryId, AnimationCurve curve)
		{
			StopDucking(categoryId);
			if (curve == null || curve.length == 0)
			{
				return;
			}
			duckings[categoryId] = StartCoroutine(Duck(GetCategory(categoryId), curve));
		}

		void StopDucking(string categoryId)
		{
			UnityEngine.Coroutine ducking;
			if (duckings.TryGetValue(categoryId, out ducking))
			{
				if (ducking != null)
				{
					StopCoroutine(ducking);
				}
				duckings.Remove(categoryId);
			}
		}

		IEnumerator Duck(AudioObjectCategory category, AnimationCurve curve)
		{
			float start = curve[0].time;
			float end = curve[curve.length - 1].time;
			for (float t = start; t < end; t += Time.unscaledDeltaTime)
			{
				category.DuckingVolume = curve.Evaluate(t);
				yield return null;
			}
			category.DuckingVolume = curve.Evaluate(end);
			duckings.Remove(category.Name);
		}

		/// <summary>
		/// The category with that id; one the manager does not list yet is added.
		/// </summary>
		internal static AudioObjectCategory GetCategory(string categoryId)
		{
			if (!Instance)
			{
				return null;
			}
			foreach (var category in Instance.categories)
			{
				if (category.Name == categoryId)
				{
					return category;
				}
			}
			var added = new AudioObjectCategory(categoryId);
			Instance.categories.Add(added);
			return added;
		}

		AudioObjectComponent PlayObject(AudioObject audioObject, Transform target, float fadeIn)
		{
			playing.RemoveAll(component => !component);
			float lastTime;
			if (lastPlayTimes.TryGetValue(audioObject, out lastTime) && Time.unscaledTime - lastTime < audioObject.PlaybackInterval)
			{
				return null;
			}
			if (audioObject.MaxSimultaneousPlaybacks >= 1 &&
				playing.FindAll(component => component.AudioObject == audioObject && !component.IsStopping).Count >= audioObject.MaxSimultaneousPlaybacks)
			{
				return null;
			}
			var clip = PickClip(audioObject, null);
			if (clip == null || !clip.clip)
			{
				return null;
			}

			var go = new GameObject("Audio: " + audioObject.Name);
			go.transform.parent = cachedTransform;
			var result = go.AddComponent<AudioObjectComponent>();
			result.Play(audioObject, clip, target, fadeIn);
			playing.Add(result);
			lastPlayTimes[audioObject] = Time.unscaledTime;
			return result;
		}

		/// <summary>
		/// The clip to play after previous (null for the first), as the object's PickType says:
		/// always the first (Disabled), the next one on every play (Sequence), the next one within
		/// this playback (LoopStartingWithFirst), or a random one weighted by the clips'
		/// probabilities, not the last one again with RandomNotTwice.
		/// </summary>
		internal AudioObjectClip PickClip(AudioObject audioObject, AudioObjectClip previous)
		{
			var clips = audioObject.Clips;
			if (clips == null || clips.Length == 0)
			{
				return null;
			}
			int last;
			if (!lastClipIndices.TryGetValue(audioObject, out last))
			{
				last = -1;
			}
			int index;
			switch (audioObject.PickClipType)
			{
				case PickType.Disabled:
					index = 0;
					break;
				case PickType.Sequence:
					index = (last + 1) % clips.Length;
					break;
				case PickType.LoopStartingWithFirst:
					index = previous == null ? 0 : (System.Array.IndexOf(clips, previous) + 1) % clips.Length;
					break;
				case PickType.RandomNotTwice:
					index = RandomIndex(clips, clips.Length > 1 ? last : -1);
					break;
				default:
					index = RandomIndex(clips, -1);
					break;
			}
			lastClipIndices[audioObject] = index;
			return clips[index];
		}

		static int RandomIndex(AudioObjectClip[] clips, int excluded)
		{
			float total = 0f;
			for (int i = 0; i < clips.Length; i++)
			{
				total += i == excluded ? 0f : clips[i].probability;
			}
			if (total <= 0f)
			{
				return excluded == 0 && clips.Length > 1 ? 1 : 0;
			}
			float pick = Random.Range(0f, total);
			for (int i = 0; i < clips.Length; i++)
			{
				float weight = i == excluded ? 0f : clips[i].probability;
				if (pick < weight)
				{
					return i;
				}
				pick -= weight;
			}
			return excluded == clips.Length - 1 ? clips.Length - 2 : clips.Length - 1;
		}
	}
}

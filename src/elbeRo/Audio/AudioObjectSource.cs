using elbeRo.General;
using UnityEngine;

namespace elbeRo.Audio
{
	/// <summary>
	/// Plays audio objects at this object's position, one at a time; playing another stops the
	/// one before.
	/// </summary>
	[AddComponentMenu("elbeRo/Audio/AudioObjectSource")]
	public class AudioObjectSource : CachedMonoBehaviour
	{
		/// <summary>
		/// Played when Play is given no audio object.
		/// </summary>
		[SerializeField] AudioObject audioObject;

		AudioObjectComponent current;

		public void Play(AudioObject audioObject)
		{
			Stop(true);
			current = AudioManager.Play(audioObject ? audioObject : this.audioObject, cachedTransform);
		}

		public void Pause()
		{
			if (current)
			{
				current.Pause();
			}
		}

		public void Continue()
		{
			if (current)
			{
				current.Continue();
			}
		}

		public void Stop(bool immediately)
		{
			if (current)
			{
				current.Stop(immediately, null);
			}
			current = null;
		}
	}
}

using System;
using elbeRo.General;
using elbeRo.Attributes;
using UnityEngine;
using UnityEngine.Audio;


namespace elbeRo.Audio
{
	/// <summary>
	/// Saved mute and volume are keyed by name, so two categories with the same name share one
	/// saved state, and renaming a category loses its saved values.
	/// </summary>
	[System.Serializable]
	public class AudioObjectCategory
	{
		/// <summary>
		/// Name of the category. This name is also used as the mixer groups exposed parameter names.
		/// </summary>
		[SerializeField] string name;
		/// <summary>
		/// Defines the audiosource's volume property. Value range [0...1]
		/// </summary>
		[SerializeField, Range(0f, 1f)] float volume = 1f;
		/// <summary>
		/// Audio objects in this category.
		/// </summary>
		[SerializeField] AudioObject[] audioObjects;

        /// <summary>
        /// Ducking is a temporary lowering. It is serialized but not written to PlayerPrefs, unlike
        /// Volume, and the setter does not clamp to the range.
        /// </summary>
        [HideInInspector, Range(0f, 1f)]
        [SerializeField] float duckingVolume = 1f;

		/// <summary>
		/// Built on first use from the name at that moment. A later change to name keeps using the
		/// old key.
		/// </summary>
		string audioCategoryIsMutedName;
		string audioCategoryVolumeName;

		/// <summary>
		/// Null means "not loaded yet". PlayerPrefs is read once per instance, so values written to
		/// prefs elsewhere afterwards are not seen here.
		/// </summary>
		float? cachedCategoryVolume;
		bool? cachedIsMuted;

		/// <summary>
		/// Whether all sound associated with this category are muted.
		/// </summary>
		/// <value><c>true</c> if muted; otherwise, <c>false</c>.</value>
		public bool IsMuted
		{
            get
			{
				// With a null name the concatenation yields only the prefix, so every unnamed
				// category shares one key.
				if (audioCategoryIsMutedName == null)
                {
                    audioCategoryIsMutedName = "AudioCategoryIsMuted" + name;
				}
				if(cachedIsMuted == null){
					// False is passed as the fallback, so a category with nothing saved starts
					// unmuted.
					cachedIsMuted = elbeRo.Platform.PlayerPrefsManager.GetBool( audioCategoryIsMutedName, false );
				}
				return (bool)cachedIsMuted;
			}
			set
			{
				if (audioCategoryIsMutedName == null)
				{
					audioCategoryIsMutedName = "AudioCategoryIsMuted" + name;
				}
				// The value is written and Save is called on every assignment, so set this from
				// user actions rather than every frame.
				elbeRo.Platform.PlayerPrefsManager.SetBool(audioCategoryIsMutedName, value);
				elbeRo.Platform.PlayerPrefsManager.Save();

				// The cache is updated last, so the getter returns this value without reading
				// prefs again.
				cachedIsMuted = value;
            }
        }
		/// <summary>
		/// Category volume.
		/// </summary>
		/// <value>The volume.</value>
		public float Volume
		{
			get
			{
				if (audioCategoryVolumeName == null)
				{
					audioCategoryVolumeName = "AudioCategoryVolume" + name;
				}
				if(cachedCategoryVolume == null){
					// The fallback of 1 means full volume until the player saves a value.
					cachedCategoryVolume = elbeRo.Platform.PlayerPrefsManager.GetFloat( audioCategoryVolumeName, 1f );
				}
                return (float)cachedCategoryVolume;
			}
			set
			{
				if (audioCategoryVolumeName == null)
				{
					audioCategoryVolumeName = "AudioCategoryVolume" + name;
				}
				elbeRo.Platform.PlayerPrefsManager.SetFloat(audioCategoryVolumeName, value);
                elbeRo.Platform.PlayerPrefsManager.Save();
				
				cachedCategoryVolume = value;
			}
		}
		/// <summary>
		/// Final volume. (And with ducking volume)
		/// </summary>
		/// <value>The final volume.</value>
		public float FinalVolume
		{
			// Three factors multiply: saved 0.8 × inspector 0.5 × ducking 0.5 = 0.2. Any factor at
			// 0 silences the category regardless of the others.
			get { return Volume * volume * DuckingVolume; }
		}
        /// <summary>
        /// Name of the category.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get { return name; } }
		/// <summary>
		/// Audio objects which belong to this category.
		/// </summary>
		/// <value>The audio objects.</value>
		public AudioObject[] AudioObjects { get { return audioObjects; } }
        /// <value>The ducking volume.</value>
        public float DuckingVolume { get { return duckingVolume; } set { duckingVolume = value; } }

        /// <summary>
        /// Declaring the id constructor removes the implicit parameterless one, so it is declared
        /// explicitly.
        /// </summary>
        public AudioObjectCategory() { }

        public AudioObjectCategory(string id)
        {
            name = id;
        }
    }

	/// <summary>
	/// Name comes from the asset's object name, since this class declares no name field.
	/// </summary>
	public class AudioObject : ScriptableObject{
        /// <summary>
        /// Delay in seconds before playback begins after the play method was called. Value range [0...60]
        /// </summary>
        [SerializeField] float delay;
		/// <summary>
		/// Interval of same clip playback. Value range [0...60]
		/// </summary>
		[SerializeField] float playbackInterval;
		/// <summary>
		/// Maximum same clips that can playback at the same time. Value range [0...20]
		/// </summary>
        [Tooltip("< 1: Unlimited playback allowed")]
		[SerializeField] int maxSimultaneousPlaybacks;
		/// <summary>
		/// Whether to play random one or play sequenced.
		/// </summary>
		[SerializeField] PickType pickClipType;
		/// <summary>
		/// Looping type.
		/// </summary>
		[SerializeField] LoopType loopType;
		/// <summary>
		/// Category type of the sound. General categories are music and sfx. Custom for overwrite.
		/// </summary>
		[SerializeField] CategoryType categoryType;
		/// <summary>
		/// Defines the audiosource's volume property. Value range [0...1]
		/// </summary>
		[SerializeField, Range(0f,1f)] float volume = 1f;
		/// <summary>
		/// Defines the audiosource's rolloffMode property.
		/// </summary>
		[SerializeField] AudioRolloffMode rolloffMode;
		/// <summary>
		/// Defines the audiosource's stopOnSceneLoad property. Does not destroy sound source object
		/// </summary>
		[SerializeField] bool stopOnSceneLoad = true;
		/// <summary>
		/// Audio random start sample position test.
		/// </summary>
		[SerializeField, MinMaxRange(0f,60f)] MinMaxFloat randomStartSample = new MinMaxFloat(0f,0f);
		/// <summary>
		/// The audio clips.
		/// </summary>
		[SerializeField] AudioObjectClip[] audioClips = new AudioObjectClip[0];
		/// <summary>
		/// Category name used when the category type is custom.
		/// </summary>
		[SerializeField] string category = "Custom";
		/// <summary>
		/// Defines the audiosource's minDistance property.
		/// </summary>
		[SerializeField] float minDistance = 1f;
		/// <summary>
		/// Defines the audiosource's maxDistance property.
		/// </summary>
		[SerializeField] float maxDistance = 500f;
		/// <summary>
		/// Defines the audiosource's velocityUpdateMode property.
		/// </summary>
		[SerializeField] AudioVelocityUpdateMode velocityUpdateMode;
		/// <summary>
		/// Defines the audiosource's dopplerLevel property.
		/// </summary>
		[SerializeField] float dopplerLevel = 1f;
		/// <summary>
		/// Defines the audiosource's bypassReverbZones property.
		/// </summary>
		[SerializeField] bool bypassReverbZones;
		/// <summary>
		/// Defines the audiosource's bypassEffects property.
		/// </summary>
		[SerializeField] bool bypassEffects;
		/// <summary>
		/// Defines the audiosource's bypassListenerEffects property.
		/// </summary>
		[SerializeField] bool bypassListenerEffects;
		/// <summary>
		/// Defines the audiosource's ignoreListenerPause property.
		/// </summary>
		[SerializeField] bool ignoreListenerPause;		
		/// <summary>
		/// Defines the audiosource's ignoreListenerVolume property.
		/// </summary>
		[SerializeField] bool ignoreListenerVolume;
		/// <summary>
		/// Defines the audiosource's priority property.
		/// </summary>
		[RangeLabel(0, 256, "High", "Low")]
		[SerializeField] int priority = 128;
		/// <summary>
		/// Defines the audiosource's volumeRolloffCurve property.
		/// </summary>
		[SerializeField] AnimationCurve rolloffCustomCurve = new AnimationCurve( new Keyframe( 0, 1 ), new Keyframe( 0, 0 ) );
		/// <summary>
		/// Defines the audiosource's panStereoCurve property.
		/// </summary>
		[SerializeField] AnimationCurve panLevelCustomCurve = new AnimationCurve( new Keyframe( 0, 0 ) );
		/// <summary>
		/// Defines the audiosource's spreadCurve property.
		/// </summary>
		[SerializeField] AnimationCurve spreadCustomCurve = new AnimationCurve( new Keyframe( 0, 0 ) );
		/// <summary>
		/// Defines the audiosource's reverbZoneMix property.
		/// </summary>
		[SerializeField] AnimationCurve reverbZoneMixCustomCurve = new AnimationCurve( new Keyframe( 0, 1 ) );
		/// <summary>
		/// Bus group to preroute the audio output.
		/// </summary>
		[SerializeField] AudioMixerGroup outputAudioMixerGroup;

        public string Name { get { return name; } }
        /// <summary>
        /// This is only this object's own volume. Category volume is applied through
        /// AudioObjectCategory.FinalVolume.
        /// </summary>
        public float Volume { get { return volume; } }
        public float Delay { get { return delay; } }
        public float PlaybackInterval{ get { return playbackInterval; } }
        public int MaxSimultaneousPlaybacks{ get { return maxSimultaneousPlaybacks; } }
        public LoopType Loop { get { return loopType; } }
        public bool StopOnSceneLoad { get { return stopOnSceneLoad; } }
        public PickType PickClipType { get { return pickClipType; } }
		public MinMaxFloat RandomStartSample { get { return randomStartSample; } }
		public AudioObjectClip[] Clips { get { return audioClips; } }
		public string Category { get { 
				// Music and Sfx map to the manager's fixed ids and ignore the category string,
				// which is used only for Custom.
				switch( categoryType ){
					case CategoryType.Music:
						return AudioManager.musicCategoryId;
					case CategoryType.Sfx:
						return AudioManager.sfxCategoryId;
					// Any enum value not listed falls through to the custom category string.
					default:
					case CategoryType.Custom:
						return category;
				}
			} }
        public AudioRolloffMode RolloffMode { get { return rolloffMode; } }
        public float MinDistance { get { return minDistance; } }
        public float MaxDistance { get { return maxDistance; } }
        public AudioVelocityUpdateMode VelocityUpdateMode { get { return velocityUpdateMode; } }
        /// <summary>
        /// Spread, ReverbZoneMix and SpatialBlend evaluate their curves at 0 only, so these
        /// properties ignore how a curve changes over distance. Use GetCustomCurve for the whole
        /// curve.
        /// </summary>
        public float Spread { get { return spreadCustomCurve.Evaluate(0); } }
        public float DopplerLevel { get { return dopplerLevel; } }
        public bool BypassReverbZones { get { return bypassReverbZones; } }
        public bool BypassEffects { get { return bypassEffects; } }
        public bool BypassListenerEffects { get { return bypassListenerEffects ; } }
        public bool IgnoreListenerPause { get { return ignoreListenerPause; } }
        public bool IgnoreListenerVolume { get { return ignoreListenerVolume; } }
        public int Priority { get { return priority; } }
        public float ReverbZoneMix { get { return reverbZoneMixCustomCurve.Evaluate(0); } }
        /// <summary>
        /// SpatialBlend is read from panLevelCustomCurve. The two names differ but refer to the
        /// same data.
        /// </summary>
        public float SpatialBlend { get { return panLevelCustomCurve.Evaluate(0); } }
        public AudioMixerGroup OutputAudioMixerGroup { get { return outputAudioMixerGroup; } }

        /// <summary>
        /// Returns null for any curve type not listed, so callers must check before use.
        /// </summary>
        public AnimationCurve GetCustomCurve(AudioSourceCurveType type)
		{
			switch (type)
			{
				case AudioSourceCurveType.CustomRolloff:
					return rolloffCustomCurve;
				case AudioSourceCurveType.ReverbZoneMix:
					return reverbZoneMixCustomCurve;
				case AudioSourceCurveType.SpatialBlend:
					return panLevelCustomCurve;
				case AudioSourceCurveType.Spread:
					return spreadCustomCurve;
				default:
					return null;
			}
        }
    }

    /// <summary>
    /// The probability field carries FormerlySerializedAs, so assets saved under the old field name
    /// still load into it. Removing that attribute would reset those values to 1.
    /// </summary>
    [Serializable]
	public class AudioObjectClip
	{
		/// <summary>
		/// Hidden in the inspector and not read by anything in this file.
		/// </summary>
		[HideInInspector]
		public string name;
		/// <summary>
		/// The audio clip to playback.
		/// </summary>
		[AudioClipControl]
		public AudioClip clip;
		/// <summary>
		/// Delay in seconds before playback begins after the play method was called. Value range [0...60]
		/// </summary>
		public float delay = 0;
		/// <summary>
		/// Pan in stereo space. -1 (left) and 1 (right).
		/// </summary>
		[Range(-1f,1f)]
		public float pan;
		/// <summary>
		/// Fade in time in seconds. [0...?]
		/// </summary>
		public float fadeIn;
		/// <summary>
		/// Fade out time in seconds. [0...?]
		/// </summary>
		public float fadeOut;
		/// <summary>
		/// Defines the audiosource's volume property. Value range [0...1].
		/// </summary>
		[Range(0f,1f)]
		public float volume = 1f;
		/// <summary>
		/// Audio clip random volume range.
		/// </summary>
		[MinMaxRange(0f,1f)]
		public MinMaxFloat randomVolume = default(MinMaxFloat);
		/// <summary>
		/// Audio clip random delay in range.
		/// </summary>
		[MinMaxRange(0f,60f)]
		public MinMaxFloat randomDelay = default(MinMaxFloat);
		/// <summary>
		/// Audio playback chance propability. If more than one clip is assigned to an audio object. 
		/// Audio source examines your chance to play the sound. Value range of propability [0...1]
		/// </summary>
		[Range(0f,1f)]
		[UnityEngine.Serialization.FormerlySerializedAsAttribute("propability")]
		public float probability = 1f;
		/// <summary>
		/// Audio playback pitch. Value range [-3...3]
		/// </summary>
		[Range(-3f,3f)]
		public float pitch = 1f;
		/// <summary>
		/// Audio random pitch. Value range [-3...3]
		/// </summary>
		[MinMaxRange(-3f,3f)]
		public MinMaxFloat randomPitch = default(MinMaxFloat);
	}	
}

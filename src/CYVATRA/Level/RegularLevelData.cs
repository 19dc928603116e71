namespace CYVATRA.Level
{
	using System.Collections.Generic;
	using System.Globalization;
	
	using UnityEngine;
	
	using elbeRo;
	using elbeRo.Attributes;
	using elbeRo.Extensions;
	using elbeRo.Legacy.NGUIExtensions.Base;
	using elbeRo.Localization;
	using elbeRo.Platform;
	using Singleton = elbeRo.Singleton;
	using CYVATRA.Game.Dolphin;
	using CYVATRA.GameLogic;
	using CYVATRA.Shop.Packages.Unlockables;
	using CYVATRA.Show;
	using CYVATRA.ThirdParty;
	using CYVATRA.UI.Dialogues;
	using CYVATRA.World;
	
	public class RegularLevelData : PlayableLevelData
	{
#pragma warning disable 649

		/// <summary>
		/// Return the scene where this level can be played.
		/// </summary>
		public override string Scene
		{
			get
			{
				// Every regular level plays in the same scene.
				return "FreeShow";
			}
		}

		[Header("Level Data")]
		[SerializeField]
		private ShowType showType;
		
		public override GameObject ArenaPrefab
		{
			get
			{
				// The arena, and the music below, come from the world's arena for this show type.
				return World.GetArenaByType(ShowType).arenaPrefab;
            }
		}

        /// <summary>
        /// Gets the type of the show.
        /// </summary>
        /// <value>The type of the show.</value>
        public override ShowType ShowType {
        	get {
        		return showType;
        	}
        }
        
		
		[SerializeField]
		[ReorderableList(true, true, true, true)]
		public List<Trickset> orderedTricksets;
        
		[Header("UI Data")]
		[SerializeField]
		private SerializedSprite uniquePropSprite;
		[SerializeField]
		private SerializedSprite backgroundSprite;
		
		
		/// <summary>
		/// The localized Title of the World.
		/// </summary>
		public override string Title
        {
			get
			{
				// The {LEVELNUMBER} placeholder becomes the position in the world plus a period.
				// Example: "3.".
				var title = this.ShowType == ShowType.EventShow
					? Localizer.Get("EventShow")
					: Localizer.Get("NormalShow");

                // Append world index
                title = title.Substitute(new Dictionary<string, string>
                {
                    { "{LEVELNUMBER}", World.GetLevelNumber(this) + "." }
                });

				return title;
            }
		}
		
        /// <summary>
        /// Gets a value indicating whether this <see cref="CYVATRA.Level.RegularLevelData"/> is unlocked.
        /// </summary>
        /// <value><c>true</c> if is unlocked; otherwise, <c>false</c>.</value>
		public override bool IsUnlocked
        {           
			get 
			{
				// InitiallyOwned levels are always unlocked. Otherwise the level counts as
				// unlocked if either the local or the cloud value is true.
				return UnlockType == UnlockType.InitiallyOwned || CloudSave.GetBool("LevelUnlocked" + LevelId, (local, cloud) => local || cloud, false);
			} 
			set 
			{
				// The merge ORs with the cloud value, so writing false may not relock a level that
				// the cloud has unlocked.
				CloudSave.SetBool("LevelUnlocked" + LevelId, value, (target, cloud) => target || cloud);
				
				// Locking a level also clears any pending unlock.
				if (!value) {
					IsPendingUnlock = false;
				}
			}
		}
		
        /// <summary>
        /// Gets a value indicating whether this <see cref="CYVATRA.Level.RegularLevelData"/> count for world index.
        /// </summary>
        /// <value><c>true</c> if count for world index; otherwise, <c>false</c>.</value>
		public override bool CountForWorldIndex
        {
			get 
			{
				return true;
			}
		}
		
        /// <summary>
        /// Gets the background sprite.
        /// </summary>
        /// <value>The background sprite.</value>
		public override SerializedSprite BackgroundSprite
        {
			get 
			{
				return backgroundSprite;
			}
		}
		
        /// <summary>
        /// Gets the icon sprite.
        /// </summary>
        /// <value>The icon sprite.</value>
		public override SerializedSprite IconSprite
        {
			get 
			{
				return uniquePropSprite;
			}
		}

        /// <summary>
        /// Get the background music for this level
        /// </summary>
        public override elbeRo.Audio.AudioObject BackgroundMusic
        {
            get
            {
                return World.GetArenaByType(ShowType).music;
            }
        }
		
        public override float AudienceTimeBonus
        {
			get
			{
				var time = audienceTimeBonus;
				string audienceTimeBonusStr = string.Empty;
				// Bonus worlds and regular worlds read different remote config keys.
				if (World.IsBonusWorld)
				{
					audienceTimeBonusStr = Singleton.MonoBehaviourSingleton<SpilCYVATRA>.Instance.GetConfig("cooldown_bonus_" + (World.WorldId - 89));
				}
				else
				{
					audienceTimeBonusStr = Singleton.MonoBehaviourSingleton<SpilCYVATRA>.Instance.GetConfig("cooldown_world_" + World.WorldId);
				}

				// A missing or empty config value falls back to the serialized default, which is
				// 5.
				if(audienceTimeBonusStr == string.Empty || audienceTimeBonusStr == null)
				{
					audienceTimeBonusStr = audienceTimeBonus.ToString();
				}

				if (!float.TryParse(audienceTimeBonusStr, NumberStyles.Float, CultureInfo.InvariantCulture, out time))
				{
					time = audienceTimeBonus;
				}
				return time;
			}
		}
        [SerializeField]
        private float audienceTimeBonus = 5;
		
		
		
        public override int AudienceSatisfaction
        {
			get 
			{
				return audienceSatisfaction;
			}
		}
        [SerializeField]
        private int audienceSatisfaction = 65;
		
		
		
		[Header("Recommended Values")]
		[SerializeField]
		private float recommendedSpeed = 0.1f;
		
		[SerializeField]
		private float recommendedAirtime = 0.1f;
		
		
#pragma warning restore 649
		
        /// <summary>
        /// Gets the ordered tricksets.
        /// </summary>
        /// <value>The ordered tricksets.</value>
		public override List<Trickset> OrderedTricksets 
		{
			get 
			{
				return orderedTricksets;
			}
		}
		
        public override int WonStars
        {
			get
			{
				// Local and cloud values merge by maximum, so stored stars never drop. 0 is used
				// when no value exists.
				return CloudSave.GetInt("LevelStars" + LevelId, (local, cloud) => Mathf.Max(local, cloud), 0);
			}
			
			set 
			{
				// Writing fewer stars than the cloud holds keeps the cloud value.
				CloudSave.SetInt("LevelStars" + LevelId, value, (target, cloud) => Mathf.Max(target, cloud));
			}
		}

		public override bool IsEligibleForQuests { get { return true; } }

		/// <summary>
		/// Gets the world this level belongs to.
		/// </summary>
		/// <value>The world.</value>
		public LevelWorld World {
			get 
			{
				// The world lookup runs once and is then cached.
				if (cachedWorld == null) 
				{
					cachedWorld = WorldManager.GetWorldFromLevel (this);
				}
				return cachedWorld;
			}
		}
		private LevelWorld cachedWorld;
		
		public bool EarlyUnlockAvailable {
			get {

				if (GameSettings.AllowEarlyUnlockLevel) {

					// Early unlock needs a previous level in the same world with id above 1 that
					// is unlocked, while this level is neither unlocked nor pending.
					var prev = World.GetLevelByID (LevelId - 1);
					if (prev && prev.LevelId > 1)
						return !IsUnlocked && !IsPendingUnlock && this != prev && prev.IsUnlocked;
				}
				return false;
			}
		}
		
		/// <summary>
		/// Gets or sets the num tries.
		/// </summary>
		/// <value>The num tries.</value>
		public int NumTries {
			// Tries are kept only in local preferences, not in cloud saves.
			get { return PlayerPrefsManager.GetInt("LevelTries" + LevelId, 0, null); }
			set { PlayerPrefsManager.SetInt("LevelTries" + LevelId, value, null); }
		}
		
		/// <summary>
		/// Gets the recommended speed.
		/// </summary>
		/// <value>The recommended speed.</value>
		public float RecommendedSpeed {
			get {
				return recommendedSpeed;
			}
		}
		
		/// <summary>
		/// Gets the recommended airtime.
		/// </summary>
		/// <value>The recommended airtime.</value>
		public float RecommendedAirtime {
			get {
				return recommendedAirtime;
			}
		}

		/// <summary>
		/// Returns the index of this level inside of its world.
		/// </summary>
		/// <value>The index in world.</value>
		public int IndexInWorld {
			get { return World.GetLevelNumber (this); }
		}
		
		public override bool IsLastLevel {
			// A level is the last one when its id matches the world's LastLevel id.
			get { return World.LastLevel.LevelId == LevelId; }
		}

		public override void UnlockByPackage(bool restored)
		{
		}
		
		public override PlayableLevelController GetController()
		{
			// A fresh controller is created on every call.
			return new RegularLevelController (this);
		}
	}
}

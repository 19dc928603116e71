/*
 * Level data for a user-built level. Show type, arena prefab and music are held only in fields set
 * by FillData, while satisfaction, time bonus and the trickset list are serialized. GetController
 * wraps the data in a CustomLevelController, whose constructor reads OrderedTricksets.Count, so
 * the trickset list must be set first or construction throws on a null list. Stars are stored
 * under the Id of Utilities.LastLevelLoaded rather than on this object. The scene is fixed to
 * FreeShow and the title and sprites are empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using elbeRo.Legacy.NGUIExtensions.Base;
using CYVATRA.Level;
using elbeRo.Audio;
using elbeRo.Extensions;
using CYVATRA.ThirdParty;
using CYVATRA.LevelEditor.Score;
using CYVATRA.Platform.IAP;

namespace CYVATRA.LevelEditor.Level
{
	/// <summary> 
	/// Used for Custom Levels. This data is created on user-side and not available in the final game. 
	/// </summary> 
	public class CustomLevelData : PlayableLevelData
	{
		#region Constructors
		public CustomLevelData ()
		{
		}
		#endregion




        #region Properties
        public override GameObject ArenaPrefab {
			get { return arenaPrefab; }
		}

		public override ShowType ShowType {
			get { return showType; }
		}

		public override AudioObject BackgroundMusic {
			get { return backgroundMusic; }
		}

		public bool IsOwnedByPlayer { get; set; }

		public override string Scene {
			get { return "FreeShow"; }
		}

		public override string Title {
            get { return string.Empty; }
		}

		public override SerializedSprite IconSprite {
            get { return null; }
		}

		public override SerializedSprite BackgroundSprite {
            get { return null; }
		}

		public override List<Trickset> OrderedTricksets {
            get { return orderedTricksets; }
		}

        public override int AudienceSatisfaction {
			get { return audienceSatisfaction; }
		}

        public override float AudienceTimeBonus {
			get {
				float audienceTimeBonus = this.audienceTimeBonus;
				// A remote config value overrides the serialized bonus. With no value, the field
				// is formatted and parsed back, so a field of 5 yields 5; a config of "7.5" yields
				// 7.5. A non-numeric config string makes float.Parse throw.
				string bonus = SpilCYVATRA.Instance.GetConfig("cooldown_level_editor");
				if (bonus == string.Empty || bonus == null) {
					bonus = audienceTimeBonus.ToString(CultureInfo.InvariantCulture);
				}
				audienceTimeBonus = float.Parse(bonus, CultureInfo.InvariantCulture);
				return audienceTimeBonus;
			}
		}

        /// <summary>
        /// Returns 0 when no level has been loaded; otherwise it returns whatever
        /// Utilities.GetScore reports for that level's Id.
        /// </summary>
        public override int WonStars {
			get {
				int wonstars = 0;
				SaveData levelData = Utilities.LastLevelLoaded;
				if (levelData != null) {
					string levelId = levelData.Id;
					//If the level isnt played yet, it wont be found in the playerdata
					wonstars = Utilities.GetScore (levelData.Id);
				}
				return wonstars;
			}
			// Writes nothing when no level has been loaded; otherwise it stores the value under
			// the loaded level's Id.
			set {
				SaveData levelData = Utilities.LastLevelLoaded;
				if (levelData != null) {
					Utilities.AddScore (new KeyValuePair<string, int> (levelData.Id, value));
				}
			}
		}


        #endregion

        #region Private variables
        [SerializeField]
		int audienceSatisfaction = 64;
		[SerializeField]
		float audienceTimeBonus = 5f;
		//Contains all tricksets in the level compiled by the moveable waypoints
		[SerializeField]
		List <Trickset> orderedTricksets;

		//Show settings
		ShowType showType;
		GameObject arenaPrefab;
		AudioObject backgroundMusic;
		#endregion


		#region Public Methods
		/// <summary>
		/// Left empty, so a package unlock has no effect on custom levels.
		/// </summary>
		public override void UnlockByPackage (bool restored)
		{
		}

		/// <summary>
		/// Stores the references as given. The list is not copied, so later changes the caller
		/// makes to it show up in OrderedTricksets and in the controller's trickset count.
		/// </summary>
		public void FillData (ShowType type, GameObject arena, List <Trickset> tricksets, AudioObject music)
		{
			showType = type;
			arenaPrefab = arena;
			orderedTricksets = tricksets;
			backgroundMusic = music;
		}


		public override PlayableLevelController GetController ()
		{
			return new CustomLevelController (this);
		}
		#endregion



    }
}

using System.Collections.Generic;
using CYVATRA.LevelEditor.UI;
using UnityEngine;
using CYVATRA.LevelEditor;

namespace CYVATRA.LevelEditor {
	/// <summary>
	/// Reward data for a level.
	/// </summary>
	[AddComponentMenu("CYVATRA/LevelEditor/Reward")]
	public sealed class Reward {
		private SaveData level;

		// Level Attribute
		public SaveData Level {
			get {
				return level;
			}
			set {
				level = value;
			}
		}

		/// <summary>
		/// The setters replace the list itself, so code holding the old list sees no further
		/// changes.
		/// </summary>
		private List<int> likes = new List<int>();
		private List<int> rewardAmount = new List<int>();

		// Attribute for likes
		public List<int> Likes {
			get {
				return likes;
			}
			set {
				likes = value;
			}
		}

		// Attribute for Reward Amount
		public List<int> RewardAmount {
			get {
				return rewardAmount;
			}
			set {
				rewardAmount = value;
			}
		}

		// Constructor for the Reward.cs data object
		public Reward( SaveData level ) {
			// Only the level is set here; Likes and RewardAmount start as empty lists.
			this.level = level;
		}

    }
    
}

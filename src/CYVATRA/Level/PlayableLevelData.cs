using System.Collections.Generic;

using UnityEngine;

using elbeRo.Audio;

using CYVATRA.GameLogic;

namespace CYVATRA.Level
{
	/// <summary>
	/// Base for levels that run as a show in a scene. The virtual members below give defaults that
	/// subclasses override.
	/// </summary>
	public abstract class PlayableLevelData : AbstractLevelData
	{
		/// <summary>
		/// Return the scene where this level can be played.
		/// </summary>
		public abstract string Scene
		{
			get;
		}
		
		/// <summary>
		/// Return the arean prefab that is used for this level.
		/// </summary>
		public abstract GameObject ArenaPrefab
		{
			get;
		}

		/// <summary>
		/// Get the background music for this level
		/// </summary>
		public abstract AudioObject BackgroundMusic { get; }

		/// <summary>
		/// Gets the type of the show, this level belongs to
		/// </summary>
		/// <value>The type of the show.</value>
		public abstract ShowType ShowType
		{
			get;
		}

		/// <summary>
		/// Return the tricksets in their ordered sequence.
		/// </summary>
		/// <value>The ordered tricksets.</value>
		public abstract List<Trickset> OrderedTricksets
		{
			get;
		}
		
		/// <summary>
		/// Gets or sets the number of stars.
		/// </summary>
		/// <value>The number stars.</value>
		public abstract int WonStars
		{
			get;
			set;
		}

		// Methods ////////////////////////
		
		/// <summary>
		/// Gets a new controller instance for this level.
		/// </summary>
		/// <returns>The controller.</returns>
		public abstract PlayableLevelController GetController();

		// Properties /////////////////////
		
		/// <summary>
		/// Determines, whether the level can be retried.
		/// </summary>
		public virtual bool CanRetry { get { return true; } }
		
		/// <summary>
		/// Returns true, if this level is the last of its kind.
		/// </summary>
		public virtual bool IsLastLevel { get { return true; } }
		
		/// <summary>
		/// The defaults below are zero audience time bonus and zero satisfaction.
		/// </summary>
		public virtual float AudienceTimeBonus { get { return 0; } }
		
		public virtual int AudienceSatisfaction { get { return 0; } }

		/// <summary>
		/// Levels are not counted for quests unless a subclass opts in.
		/// </summary>
		public virtual bool IsEligibleForQuests { get { return false; } }
	}
}

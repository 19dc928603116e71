using elbeRo.Database;
using elbeRo.StateMachine;
using CYVATRA.Level;
using UnityEngine;

namespace CYVATRA.Show
{
	/// <summary>
	/// The asset describing a show: the state machine that drives it, the levels it is played
	/// for and its combo limits. A running show works on its own copy (ShowRuntime).
	/// </summary>
	public class ShowSettings : IdAsset
	{
		/// <summary>
		/// The show's state machine; each run instantiates its own copy.
		/// </summary>
		[SerializeField]
		private StateMachineController stateMachine;

		/// <summary>
		/// The level data type this show plays (subclasses included). ShowDatabase.GetShow picks
		/// the first show whose type fits the level.
		/// </summary>
		[SerializeField]
		[TypeReferences.ClassExtends(typeof(PlayableLevelData), AllowAbstract = true, Grouping = TypeReferences.ClassGrouping.ByNamespace)]
		private TypeReferences.ClassTypeReference levelType;

		/// <summary>
		/// The state FinishShow jumps to. Without such a state, finishing stops the show.
		/// </summary>
		[SerializeField]
		private string finishState = "Finish";

		/// <summary>
		/// A negative value means no limit.
		/// </summary>
		[SerializeField]
		private int maxComboCount = -1;

		[SerializeField]
		private int maxComboScore = -1;

		public StateMachineController StateMachine { get { return stateMachine; } }

		public System.Type LevelType { get { return levelType != null ? levelType.Type : null; } }

		public string FinishState { get { return finishState; } }

		public int MaxComboCount { get { return maxComboCount; } }

		public int MaxComboScore { get { return maxComboScore; } }
	}
}

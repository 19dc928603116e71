using UnityEngine;
using elbeRo.Localization;
using elbeRo.Platform;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.PlayerPrefs
{
	/// <summary>
	/// Sets an Int preference value by key.
	/// </summary>
	[AddComponentMenu("PlayerPrefs/PlayerPrefs: Set Int")]
	public sealed class SetPlayerPrefInt : AbstractPlayerPrefAction
	{
		/// <summary>
		/// Int preference to set.
		/// </summary>
		[SerializeField]
		private IntParameter value;

		/// <summary>
		/// Sets the preference value.
		/// </summary>
		public override void OnStateEnter()
		{
			// The base entry logic runs first, so anything it sets up is in place before key and
			// encyptionSecret are read.
			base.OnStateEnter();

			// This writes once, on entry. The IntParameter becomes an int through its implicit
			// conversion. Readers need the same key and encyptionSecret.
			elbeRo.Platform.PlayerPrefsManager.SetInt(this.key, this.value, encyptionSecret);
		}
	}
}

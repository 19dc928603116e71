using UnityEngine;
using elbeRo.Localization;
using elbeRo.Platform;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.PlayerPrefs
{
	/// <summary>
	/// Sets a Bool preference value by key.
	/// </summary>
	[AddComponentMenu("PlayerPrefs/PlayerPrefs: Set Bool")]
	public sealed class SetPlayerPrefBool : AbstractPlayerPrefAction
	{
		/// <summary>
		/// Bool preference to set.
		/// </summary>
		[SerializeField]
		private BoolParameter value;

		/// <summary>
		/// Sets the preference value.
		/// </summary>
		public override void OnStateEnter()
		{
			// The base entry logic runs first, so anything it sets up is in place before key and
			// encyptionSecret are read.
			base.OnStateEnter();

			// This writes once, on entry; there is no per-frame write. GetPlayerPrefBool-style
			// reads must use the same key and encyptionSecret to get this value back.
			elbeRo.Platform.PlayerPrefsManager.SetBool(this.key, this.value, encyptionSecret);
		}
	}
}

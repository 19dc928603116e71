using System;
using UnityEngine;
using elbeRo.Localization;
using elbeRo.Platform;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.PlayerPrefs
{
	/// <summary>
	/// Sets a Object preference value by key.
	/// </summary>
	[AddComponentMenu("PlayerPrefs/PlayerPrefs: Set Object")]
	public sealed class SetPlayerPrefObject : AbstractPlayerPrefAction
	{
		/// <summary>
		/// Object preference to set.
		/// </summary>
		[SerializeField]
		private InstanceParameter value;

		/// <summary>
		/// Sets the preference value.
		/// </summary>
		public override void OnStateEnter()
		{
			// The base entry logic runs first, so anything it sets up is in place before key and
			// encyptionSecret are read.
			base.OnStateEnter();

			// Only the current value.Value is handed over, as an object. GetPlayerPrefObject reads
			// it back only with the same key and encyptionSecret.
			elbeRo.Platform.PlayerPrefsManager.SetObject(this.key, this.value.Value, encyptionSecret);
		}
	}
}

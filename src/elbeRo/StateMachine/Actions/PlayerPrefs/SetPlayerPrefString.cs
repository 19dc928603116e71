using System;
using UnityEngine;
using elbeRo.Localization;
using elbeRo.Platform;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.PlayerPrefs
{
	/// <summary>
	/// Sets a String preference value by key.
	/// </summary>
	[AddComponentMenu("PlayerPrefs/PlayerPrefs: Set String")]
	public sealed class SetPlayerPrefString : AbstractPlayerPrefAction
	{
		/// <summary>
		/// String preference to set.
		/// </summary>
		[SerializeField]
		private StringParameter value;

		/// <summary>
		/// Sets the preference value.
		/// </summary>
		public override void OnStateEnter()
		{
			// The base entry logic runs first, so anything it sets up is in place before key and
			// encyptionSecret are read.
			base.OnStateEnter();

			// This writes once, on entry. The StringParameter becomes a string through its
			// implicit conversion. Readers need the same key and encyptionSecret.
			elbeRo.Platform.PlayerPrefsManager.SetString(this.key, this.value, encyptionSecret);
		}
	}
}

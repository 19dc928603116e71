using UnityEngine;
using elbeRo.Localization;
using elbeRo.Platform;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.PlayerPrefs
{
	/// <summary>
	/// Sets a Float preference value by key.
	/// </summary>
	[AddComponentMenu("PlayerPrefs/PlayerPrefs: Set Float")]
	public sealed class SetPlayerPrefFloat : AbstractPlayerPrefAction
	{
		/// <summary>
		/// Float preference to set.
		/// </summary>
		[SerializeField]
		private FloatParameter value;

		/// <summary>
		/// Sets the preference value.
		/// </summary>
		public override void OnStateEnter()
		{
			// The base entry logic runs first, so anything it sets up is in place before key and
			// encyptionSecret are read.
			base.OnStateEnter();

			// This writes once, on entry. The FloatParameter becomes a float through its implicit
			// conversion. Readers need the same key and encyptionSecret.
			elbeRo.Platform.PlayerPrefsManager.SetFloat(this.key, this.value, encyptionSecret);
		}
	}
}

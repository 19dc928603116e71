using System;
using UnityEngine;
using elbeRo.Localization;
using elbeRo.Platform;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.PlayerPrefs
{
	/// <summary>
	/// Gets a String preference by key and stores it in a variable.
	/// </summary>
	[AddComponentMenu("PlayerPrefs/PlayerPrefs: Get String")]
	public sealed class GetPlayerPrefString : AbstractPlayerPrefAction
	{
		/// <summary>
		/// Optional preference default value.
		/// </summary>
		[Parameter(Optional = ParameterAttribute.OptionalType.Optional)]
		[SerializeField]
		private StringParameter defaultValue;

		/// <summary>
		/// Stores the preference value.
		/// </summary>
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		[SerializeField]
		private StringParameter result;

		/// <summary>
		/// Updates the preference value.
		/// </summary>
		public override void OnStateEnter()
		{
			// The base entry logic runs first, so anything it sets up is in place before key and
			// encyptionSecret are read.
			base.OnStateEnter();

			// defaultValue is passed as the parameter itself and becomes a string through its
			// implicit conversion. It is marked optional, so it may be left unset in the
			// inspector. The read only finds the stored value if key and encyptionSecret match the
			// ones SetPlayerPrefString wrote with.
			this.result.Value = elbeRo.Platform.PlayerPrefsManager.GetString(this.key, this.defaultValue, encyptionSecret);
		}
	}
}

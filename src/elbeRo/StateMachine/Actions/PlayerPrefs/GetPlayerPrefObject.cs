using System;
using UnityEngine;
using elbeRo.Localization;
using elbeRo.Platform;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.PlayerPrefs
{
	/// <summary>
	/// Gets a Object preference by key and stores it in a variable.
	/// </summary>
	[AddComponentMenu("PlayerPrefs/PlayerPrefs: Get Object")]
	public sealed class GetPlayerPrefObject : AbstractPlayerPrefAction
	{
		/// <summary>
		/// Optional preference default value.
		/// </summary>
		[SerializeField]
		[Parameter(Optional = ParameterAttribute.OptionalType.Optional)]
		private InstanceParameter defaultValue;

		/// <summary>
		/// Stores the preference value.
		/// </summary>
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		[SerializeField]
		private InstanceParameter result;

		/// <summary>
		/// Updates the preference value.
		/// </summary>
		public override void OnStateEnter()
		{
			// The base entry logic runs first, so anything it sets up is in place before key and
			// encyptionSecret are read.
			base.OnStateEnter();

			// The stored value comes back as a plain object, and defaultValue.Value is the
			// fallback. The read only finds the stored value if key and encyptionSecret are the
			// same ones SetPlayerPrefObject used to write it.
			this.result.Value = PlayerPrefsManager.GetObject<object>(key, this.defaultValue.Value, encyptionSecret);
		}
	}
}

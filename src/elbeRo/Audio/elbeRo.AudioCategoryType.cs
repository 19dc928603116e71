using UnityEngine;
using elbeRo.General;
using elbeRo.EffectSystem;
using elbeRo.Database;
using elbeRo.Serialization;
using elbeRo.Localization;

namespace elbeRo.Audio
{
	/// <summary>
	/// Sfx is the zero value, so a category left unset reads as Sfx.
	/// </summary>
	public enum CategoryType
	{
		/// <summary>
		/// <see cref="AudioSettings.defaultSfxCategory"/>
		/// </summary>
		Sfx,

		/// <summary>
		/// <see cref="AudioSettings.defaultMusicCategory"/>
		/// </summary>
		Music,

		/// <summary>
		/// Custom category with it's own min- and max-gain.
		/// </summary>
		Custom
	}

}

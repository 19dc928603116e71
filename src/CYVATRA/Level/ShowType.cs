using UnityEngine;
using elbeRo.Utils;
using elbeRo.Platform.IAP;
using elbeRo.Shared.Graphics;
using CYVATRA.Shop.GraphicAssets;
using elbeRo.Visual.Asset.Extras.Animation;
using CYVATRA.World;
using CYVATRA.GameLogic;
using elbeRo.Audio;
using TypeReferences;
using elbeRo.Localization;
using CYVATRA.Particles;
using CYVATRA.Shop.Requirements;

namespace CYVATRA.Level
{
	/// <summary>
	/// ArenaSettings.type uses this enum, so an arena left unset gets RegularShow, the zero value.
	/// </summary>
	public enum ShowType
	{
		RegularShow,
		EventShow
	}
}

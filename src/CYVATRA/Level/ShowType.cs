/*
 * A show is either a regular show or an event show, and ArenaSettings stores this per arena.
 */
using UnityEngine;
using elbeRo.Platform.IAP;
using CYVATRA.World;
using CYVATRA.GameLogic;
using elbeRo.Audio;
using TypeReferences;
using elbeRo.Localization;

namespace CYVATRA.Level
{
	public enum ShowType
	{
		RegularShow,
		EventShow
	}
}

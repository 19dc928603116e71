/*
 * Trick kinds; values follow declaration order, so Kiss is 1 and SplashMiddle is 3.
 */
using UnityEngine;
using CYVATRA.Game.Dolphin;
using CYVATRA.Score;

namespace CYVATRA.Show.Tricks
{
	public enum TrickType
	{
        SplashRight,
        Kiss,
        SplashLeft,
        SplashMiddle
	}
}

/*
 * Describes a level entry with no background sprite, icon sprite or title, since each is returned
 * as null, and whose package unlock does nothing.
 */
using elbeRo.Extensions;
using elbeRo.Legacy.NGUIExtensions.Base;
using elbeRo.Localization;
using CYVATRA.GameLogic;
using CYVATRA.Shop.Packages.Unlockables;
using CYVATRA.Show;
using UnityEngine;

namespace CYVATRA.Level
{
	public class RateUsLevelData : AbstractLevelData
	{
		public override SerializedSprite BackgroundSprite
		{
			get { return null; }
		}

		public override SerializedSprite IconSprite
		{
			get { return null; }
		}

		public override string Title
		{
			get { return null; }
		}

		public override void UnlockByPackage(bool restored)
		{
		}

	}
}

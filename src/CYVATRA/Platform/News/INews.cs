/*
 * A news entry: whether it can be displayed, click handling, its image and its localized title.
 */
using UnityEngine;
using CYVATRA.GameLogic;
using elbeRo.Legacy.NGUIExtensions.Base;

namespace CYVATRA.Platform.News
{
	public interface INews
	{
		bool CanBeDisplayed { get; }
		void OnClick();
        SerializedSprite GetImage();
		string GetLocalizedTitle();
	}
}

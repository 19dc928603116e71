/*
 * Base asset for news entries that stores localization keys for title and message. It translates
 * the title through Localizer and leaves display eligibility, the click action and the image to
 * subclasses.
 */
using elbeRo.Database;
using elbeRo.Legacy.NGUIExtensions.Base;
using elbeRo.Localization;
using UnityEngine;

namespace CYVATRA.Platform.News
{
    public abstract class AbstractNewsSettings : IdAsset, INews
    {
        [SerializeField, elbeRo.Attributes.LocalizedString, HideInInspector] private string title;
        [SerializeField, elbeRo.Attributes.LocalizedString, HideInInspector] private string message;

        /// <summary>
        /// Title and Message return the raw keys; only GetLocalizedTitle translates.
        /// </summary>
        public string Title { get { return title; } }
        public string Message { get { return message; } }
        public abstract bool CanBeDisplayed { get; }

        public string GetLocalizedTitle()
        {
            return Localizer.Get(title);
        }

        public abstract void OnClick();

        public abstract SerializedSprite GetImage();
    }
}

/*
 * Sets its UILabel to the localized "Audience0" text each time it is enabled.
 */
using elbeRo.General;
using elbeRo.Legacy.NGUIExtensions.UI;
using elbeRo.Localization;
using CYVATRA.Show;
using UnityEngine;
using elbeRo.UI;

namespace CYVATRA.UI
{
    [AddComponentMenu("CYVATRA/UI/AudienceMessage")]
    [RequireComponent(typeof(UILabel))]
    public sealed class AudienceMessage : CachedMonoBehaviour
    {
        void Start()
        {
            // Start calls OnEnable again, so on the first activation the text is written twice.
            OnEnable();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            var label = GetComponent<UILabel>();

            label.text = Localizer.Get("Audience0");
        }
    }
}

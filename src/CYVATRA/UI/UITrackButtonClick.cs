/*
 * Stores a button identifier and, in Awake, builds a one-entry dictionary with the key "Button ID"
 * from CreateId, which subclasses can override. usePressed chooses which of the NGUI OnClick or
 * OnPress(true) messages passes its check.
 */
using System.Collections.Generic;

using UnityEngine;


using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;

using elbeRo.Platform;

using CYVATRA.Shop.Packages;

namespace CYVATRA.UI
{
    [AddComponentMenu("CYVATRA/UI/UITrackButtonClick")]
    public class UITrackButtonClick : elbeRo.Legacy.NGUIExtensions.UI.UIBase
    {
        public string id;

        /// <summary>
        /// False selects the click message; true selects the press-down message.
        /// </summary>
        public bool usePressed = false;

        private Dictionary<string, string> dictionary;
        
        protected override void Awake()
        {
            base.Awake();

            dictionary = new Dictionary<string, string>()
            {
                {
                    "Button ID",
                    CreateId()
                }
            };
        }

        private void OnClick()
        {
            if (!usePressed)
            {
            }
        }

        private void OnPress(bool pressed)
        {
            if (pressed && usePressed)
            {
            }
        }

        /// <summary>
        /// The default returns the serialized id as is.
        /// </summary>
        protected virtual string CreateId()
        {
            return id;
        }
    }
}

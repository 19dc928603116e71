/*
 * Sets the global CYVATRAGame.Paused flag to this button's pause value when NGUI delivers a click.
 */
using elbeRo.Legacy.NGUIExtensions.UI;
using UnityEngine;

namespace CYVATRA.UI.Menu
{
    [AddComponentMenu("CYVATRA/UI/UIPauseButton")]
    public sealed class UIPauseButton : UIBase
    {
        public bool pause;

        private void OnClick()
        {
            CYVATRAGame.Paused = pause;
        }
    }
}

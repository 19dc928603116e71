/*
 * Pre-show menu that ignores back navigation, so the back input cannot leave it.
 */
using CYVATRA.Level;
using UnityEngine;
using elbeRo.UI.Window;

namespace CYVATRA.UI.Menu
{
    public sealed class UIPreShowMenu : UIMDSMenu
    {
        protected override void HandleNavigateBack(elbeRo.UI.Window.Menu previousMenu)
        {
            //nothing
        }
    }
}

/*
 * Turns the OnClick message NGUI sends to a clicked object into the instance event OnClicked; when
 * no handler is subscribed the click is ignored.
 */
#pragma warning disable
using elbeRo.General;
using UnityEngine;

namespace CYVATRA.UI
{
    [AddComponentMenu("EvdaTia/UI/OnClickDelegate")]
    public sealed class OnClickDelegate : CachedMonoBehaviour 
    {
        public delegate void ClickDelegate();

        public event ClickDelegate OnClicked;

        #region Unity callbacks

        void OnClick()
        {
            if (OnClicked != null) OnClicked();
        }

        #endregion
    }
}
#pragma warning restore

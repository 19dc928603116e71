/*
 * Stores a visible flag and applies it only when the component is enabled: OnEnable sets the
 * GameObject active or inactive from the flag. The visible setter calls OnVisibleChanged, whose
 * body is empty, so a change made while enabled takes effect only on the next OnEnable.
 */
#pragma warning disable
using elbeRo.General;
using UnityEngine;

namespace CYVATRA.UI
{
    [AddComponentMenu("CYVATRA/UI/GMGTimerProgressBar")]
    public sealed class GMGTimerProgressBar : CachedMonoBehaviour 
    {
        #region Unity callbacks

        bool m_visible;
        public bool visible 
        {
            get { return m_visible; } 
            set 
            {
                m_visible = value;
                OnVisibleChanged();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // visible defaults to false, so unless it was set true first, enabling the component
            // deactivates its own GameObject.
            NGUITools.SetActive(gameObject, visible);
        }

        void OnVisibleChanged()
        {
        }
        #endregion
    }
}
#pragma warning restore

/*
 * Singleton full-screen fade that plays its child transitions through TweenIn and TweenOut. FadeIn
 * activates the object and tweens in. FadeOut tweens out and deactivates the object when done.
 * Each raises the matching IWindow completion event before the caller's callback. The menus pair
 * the two calls: FadeIn, switch menus inside the callback, then FadeOut.
 */
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Singleton;
using elbeRo.UI.Transition;
using elbeRo.UI.Window;
using UnityEngine;

namespace CYVATRA.UI
{
    [AddComponentMenu("EvdaTia/UI/Camera Fade")]
    public sealed class CameraFade : MonoBehaviourSingleton<CameraFade>, IModalDialog, ITransitionContainer, IReset
    {
        #region Methods

        public static void FadeIn(System.Action fadeFinished = null)
        {
            // Switched on before tweening so the fade is visible and its transitions can play;
            // FadeOut does the same in case it was hidden.
            Instance.cachedGameObject.SetActive(true);
            Instance.TweenIn(() => {
                if (Instance.OnActivationCompleted != null)
                {
                    Instance.OnActivationCompleted(Instance);
                }

                if (fadeFinished != null)
                {
                    fadeFinished();
                }
            });
        }

        public static void FadeOut(System.Action fadeFinished = null)
        {
            Instance.cachedGameObject.SetActive(true);
            Instance.TweenOut(() => {
                // Deactivating after the tween is what turns IsActive false and IsHiding true.
                Instance.cachedGameObject.SetActive(false);

                if (Instance.OnDeactivationCompleted != null)
                {
                    Instance.OnDeactivationCompleted(Instance);
                }

                if (fadeFinished != null)
                {
                    fadeFinished();
                }
            });
        }
        #endregion

        public void DoReset()
        {

        }

        #region IModalDialog

        public AbstractTransition[] Transitions
        {
            get
            {
                // Includes inactive children, so the transitions are found while the fade object
                // is hidden.
                return GetComponentsInChildren<AbstractTransition>(true);
            }
        }

        public bool UseBackButton
        {
            get { return false; }
        }

        public bool IsActive
        {
            get { return gameObject.IsActive(); }
        }

        public bool IsHiding
        {
            // Simply the inverse of IsActive; a running fade-out still counts as active until it
            // finishes.
            get { return !gameObject.IsActive(); }
        }

        public bool IsPending
        {
            get { return false; }
        }

        public UnityEngine.Object Object
        {
            get { return gameObject; }
        }

        public void SetInteractable(bool interactable)
        {
            
        }

        public event System.Action<IWindow> OnActivationCompleted;

        public event System.Action<IWindow> OnDeactivationCompleted;

        #endregion
    }
}

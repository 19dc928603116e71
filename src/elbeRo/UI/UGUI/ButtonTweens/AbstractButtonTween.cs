using elbeRo.General;
using UnityEngine;
using UnityEngine.EventSystems;

namespace elbeRo.UI.UGUI.ButtonTweens
{
    /// <summary>
    /// Button feedback for uGUI pointers: pressing plays the tween forward with easeIn,
    /// releasing plays it back with easeOut from where it got to. The tween is built once, kept
    /// paused and not removed on completion.
    /// </summary>
    [AddComponentMenu("")]
    public abstract class AbstractButtonTween : CachedMonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] protected float delay;
        [SerializeField] protected GoEaseType easeIn;
        [SerializeField] protected GoEaseType easeOut;
        [SerializeField] protected float time = 1f;
        [SerializeField] protected GoUpdateType updateMethod = GoUpdateType.TimeScaleIndependentUpdate;

        private GoTween currentTween;

        protected abstract AbstractTweenProperty CreateTweenProperty();

        protected abstract object GetTweenTarget();

        protected GoTween CurrentTween
        {
            get
            {
                if (currentTween == null)
                {
                    currentTween = new GoTween(GetTweenTarget(), time,
                        new GoTweenConfig().setDelay(delay).setUpdateType(updateMethod));
                    currentTween.addTweenProperty(CreateTweenProperty());
                    currentTween.pause();
                    currentTween.autoRemoveOnComplete = false;
                    Go.addTween(currentTween);
                }
                return currentTween;
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            StartTween();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            StopTween();
        }

        protected virtual void OnDisable()
        {
            // Puts the target back in its start state; Go is not touched during shutdown.
            if (!IsApplicationShuttingDown && currentTween != null)
            {
                currentTween.pause();
                currentTween.goTo(0f);
            }
        }

        protected virtual void StartTween()
        {
            CurrentTween.easeType = easeIn;
            CurrentTween.playForward();
        }

        protected virtual void StopTween()
        {
            CurrentTween.easeType = easeOut;
            CurrentTween.playBackwards();
        }
    }
}

/*
 * While enabled, loops a three-step swing using GoKit tweens. The object turns to
 * rotationStepAngle, swings to the opposite angle, then returns to zero. Each step's onComplete
 * starts the next step. activeTween always holds the running step, so OnDisable can destroy it and
 * break the chain.
 */
namespace CYVATRA.UI.Effects
{
    using elbeRo.General;
    using UnityEngine;

    public sealed class RotateAnimation : CachedMonoBehaviour
    {
        [SerializeField]
        private Vector3 rotationStepAngle = new Vector3(0f, 0f, 45f);
        private float rotationStepTime = 0.5f;

        private GoTween activeTween;   

        private GoEaseType easeType = GoEaseType.QuadInOut;

        protected override void OnEnable()
        {
            base.OnEnable();
            InitialRotation();
        }

        private void OnDisable()
        {
            activeTween.destroy();
        }

        private void InitialRotation(AbstractGoTween tween = null)
        {
            // Only this step is delayed, so the object rests at zero for a second between cycles.
            activeTween = Go.to(cachedTransform, rotationStepTime, new GoTweenConfig().rotation(rotationStepAngle)
                .setDelay(1)
                .setEaseType(easeType)
                .onComplete(ReverseRotation));
        }

        private void ReverseRotation(AbstractGoTween tween = null)
        {
            // This step takes twice as long because it covers twice the angle. With the defaults:
            // +45° in 0.5 s, −45° in 1 s, then 0° in 0.5 s.
            activeTween = Go.to(cachedTransform, rotationStepTime * 2, new GoTweenConfig().rotation(rotationStepAngle * -1)
                .setEaseType(easeType)
                .onComplete(RotateToNormal));
        }

        private void RotateToNormal(AbstractGoTween tween = null)
        {
            activeTween = Go.to(cachedTransform, rotationStepTime, new GoTweenConfig().rotation(Vector3.zero)
                .setEaseType(easeType)
                .onComplete(InitialRotation));
        }

    }
}

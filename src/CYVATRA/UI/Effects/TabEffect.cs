/*
 * Plays a particle burst where the user taps. While enabled, it listens to GestureRecognizer's tap
 * event. On each tap it moves itself to the tapped point, converted through uiCamera, and emits
 * from the first ParticleEmitter found among its children.
 */
namespace CYVATRA.UI.Effects
{
    using elbeRo.Legacy.NGUIExtensions.UI;
    using UnityEngine;

    [AddComponentMenu("CYVATRA/UI/TabEffect")]
    public sealed class TabEffect : UIBase
    {
        [SerializeField]
        private Camera uiCamera;
        private ParticleEmitter emitter;

        private void Start()
        {
            emitter = GetComponentInChildren<ParticleEmitter>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            GestureRecognizer.onGestureTab += OnGestureTab;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            GestureRecognizer.onGestureTab -= OnGestureTab;
        }

        private void OnGestureTab(Vector3 screenPosition)
        {
            Vector3 pos = cachedTransform.position;
            cachedTransform.position = uiCamera.ScreenToWorldPoint(screenPosition);
            // ScreenToWorldPoint takes depth from the screen position's z. Restoring the
            // transform's previous z keeps the effect at its own depth.
            cachedTransform.position = new Vector3(cachedTransform.position.x, cachedTransform.position.y, pos.z);

            // The emitter is found in Start. A tap before Start, or with no child emitter, only
            // moves the effect.
            if (emitter != null)
            {
                emitter.Emit();
            }
        }
    }
}

/*
 * Shows one power-up's dotted icon at full opacity when PowerUpManager reports it active, and at
 * 40% otherwise; it also starts the particle system while the power is active. UpdateDisplay runs
 * on enable and is also called from PowerUpSlot after a video grants the power, so the icon
 * reflects the new state.
 */
using UnityEngine;

using elbeRo.General;
using CYVATRA.PowerUp;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Singleton;

namespace CYVATRA.UI.PowerUp
{
    public sealed class ActivePower : CachedMonoBehaviour
    {
        #region Fields
        [SerializeField] private PowerUpItem powerUp;

        [SerializeField] private UISprite spritePower;
        [SerializeField] private ParticleSystem pSystem;
        #endregion

        protected override void OnEnable ()
        {
            base.OnEnable ();

            UpdateDisplay ();
        }

        public void UpdateDisplay ()
        {
            bool powerActive = MonoBehaviourSingleton<PowerUpManager>.Instance.IsPowerUpActive(powerUp.Id);

            if(powerUp != null && spritePower != null)
            {
                spritePower.ApplySerializedSprite(powerUp.IconDotted, false, true);
                // Active gives alpha 1.0 and inactive gives 0.4, so an unused power still shows as
                // a faded icon.
                spritePower.alpha = powerActive ? 1.0f : 0.4f;
            }

            if (pSystem != null) {

                if (powerActive) {
                    pSystem.Play ();
                } 
            }
        }

    }
}

/*
 * Fills the sprite on this GameObject to show SceneUtility's scene loading progress, starting from
 * the current progress on enable and updating it every frame.
 */
using UnityEngine;
using elbeRo.Utilities;
using elbeRo.Legacy.NGUIExtensions.UI;

namespace CYVATRA.UI
{
    [AddComponentMenu("CYVATRA/UI/UILoadingProgress")]
    public sealed class UILoadingProgress : UIBase
    {
        private UISprite sprite;

        protected override void Awake()
        {
            base.Awake();

            sprite = GetComponent<UISprite>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            sprite.fillAmount = SceneUtility.LoadingProgress;
        }

        void Update()
        {
            float targetAmount = sprite.fillAmount;

            if (SceneUtility.LoadOperation != null)
            {
                targetAmount = SceneUtility.LoadingProgress;
            }

            // The fill never drops and stays within 0 to 1. It only follows LoadingProgress while
            // a load operation exists. For example, a fill of 0.6 and a progress of 0.4 keep 0.6.
            sprite.fillAmount = Mathf.Clamp01(Mathf.Max(targetAmount, sprite.fillAmount));
    	}
    }
}

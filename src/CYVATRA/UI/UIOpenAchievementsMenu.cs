/*
 * Button that shows a platform icon and turns its collider on or off, refreshing when it is
 * enabled and whenever the achievements manager raises its static OnAuthenticated event. The event
 * subscription lives only between OnEnable and OnDisable. After toggling the icons, UpdateData
 * repositions the parent widget container so the layout reflects which icons are visible.
 * AreAchievementsAvailable reports the user as authenticated only when the manager instance and
 * its SocialManager both exist.
 */
using UnityEngine;
using elbeRo.Singleton;
using elbeRo.Platform.Social.Achievements;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Legacy.NGUIExtensions.UI;

namespace CYVATRA.UI
{
    public sealed class UIOpenAchievementsMenu : UIBase
    {
        [SerializeField]
        private GameObject gameServicesImage;

        [SerializeField]
        private GameObject gameCenterImage;

        [SerializeField]
        private GameObject gameCircleImage;

        protected override void OnEnable()
        {
            base.OnEnable();
            
            AbstractAchievementsManager<CYVATRAAchievementsManager>.OnAuthenticated += HandleAuthenticated;
            UpdateData();
        }

        protected override void OnDisable()
        {
            AbstractAchievementsManager<CYVATRAAchievementsManager>.OnAuthenticated -= HandleAuthenticated;

            base.OnDisable();
        }

        void OnClick()
        {
            if (MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance && AreAchievementsAvailable())
            {
            }
        }

        private void HandleAuthenticated()
        {
            UpdateData();
        }

        void UpdateData()
        {
            bool isActive = AreAchievementsAvailable();

            if (gameCenterImage)
            {
                NGUITools.SetActive(gameCenterImage, false);
            }

            if (gameServicesImage)
            {
                // When gameServicesImage is assigned, isActive is forced to true, so the collider
                // depends on authentication only when that image is absent.
                isActive = true;
                NGUITools.SetActive(gameServicesImage, isActive);
            }
            
            if (gameCircleImage)
            {
                NGUITools.SetActive(gameCircleImage, false);
            }

            // The collider follows isActive, so clicks reach OnClick only while it is true.
            if (GetComponent<Collider>())
            {
                GetComponent<Collider>().enabled = isActive;
            }

            UIWidgetContainer container = GetComponentInParent<UIWidgetContainer>();

            if (container)
            {
                // Repositioning after the icons are toggled lets the container lay out again
                // around the icons that are now shown or hidden.
                container.Reposition();
            }
        }

        private bool AreAchievementsAvailable()
        {
            bool authenticated = false;

            // A missing manager instance or SocialManager counts as not authenticated.
            if (MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance && MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.SocialManager != null)
            {
                authenticated = MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.SocialManager.IsUserAuthenticated;
            }

            return authenticated;
        }
    }
}

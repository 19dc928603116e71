/*
 * Shows one achievement's localized title and description and greys it out until its progress
 * reaches 100. The data is re-read from CYVATRAAchievementsManager by id when the item is enabled
 * or assigned through SetAchievement. It is also re-read when an AchievementEvent with the same id
 * arrives while the item is enabled.
 */
using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;
using elbeRo.Legacy.NGUIExtensions.UI;
using elbeRo.Localization;
using elbeRo.Platform.Social.Achievements;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using CYVATRA.UI;
using UnityEngine;

namespace CYVATRA.Social
{
    public class UIAchievementsItem : UIBase
    {
		[SerializeField]
        private SerializedAchievement m_achievement;
		
		[SerializeField]
		private UILabel title;
		[SerializeField]
		private UILabel description;

        public SerializedAchievement Achievement
        {
            get { return m_achievement; }
            private set { m_achievement = value; }
        }

        #region Life Cycle

        protected override void OnEnable()
        {
            base.OnEnable();
            
            // The listener is added on enable and removed on disable, so hidden items do not
            // refresh; the UpdateData call here catches changes made while the item was disabled.
            AbstractSingleton<EventSystem>.Instance.AddListener<AchievementEvent>(HandleAchievementEvent);

            UpdateData();
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            AbstractSingleton<EventSystem>.Instance.RemoveListener<AchievementEvent>(HandleAchievementEvent);
        }

        #endregion
        
        private void HandleAchievementEvent(AchievementEvent ev)
        {
            // Ignores events for other achievements, as well as events that arrive before an
            // achievement is assigned.
            if (Achievement != null && ev.AchievementId == Achievement.AchievementsId)
            {
                UpdateData();
            }
        }

        public void UpdateData()
        {
            if (CYVATRAAchievementsManager.Instance && Achievement != null)
            {
                // Looks up the manager's entry by id instead of reading m_achievement, so the
                // progress shown is the manager's current value. If no entry matches, nothing on
                // screen changes.
                var storedAchievement = (SerializedAchievement)CYVATRAAchievementsManager.Instance.GetAchievement(achievement => achievement.AchievementsId == Achievement.AchievementsId);
                if (storedAchievement != null)
                {
                    if (title)
                    {
                        title.text = Localizer.Get(storedAchievement.Title);
                    }

                    if (description)
                    {
                        description.text = Localizer.Get(storedAchievement.Description);                
                    }

                    // grey-out locked ones
                    gameObject.SetSaturation(storedAchievement.Progress < 100 ? 0f : 1f);
                }
            }
        }

        /// <summary>
        /// The grid calls this when it creates the item. It refreshes at once because the item may
        /// already be enabled.
        /// </summary>
        public void SetAchievement(SerializedAchievement a)
        {
            Achievement = a;
            UpdateData();
        }
    }
}

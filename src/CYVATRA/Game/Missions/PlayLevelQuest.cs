using elbeRo.EventSystems;
using CYVATRA.Events.Level;
using CYVATRA.Level;

namespace CYVATRA.Game.Missions
{
    /// <summary>
    /// An implementation of <see cref="CYVATRA.Game.Missions.AbstractQuestSettings"/> that tracks a player's progress by the levels he completes successfully.
    /// </summary>
    public class PlayLevelQuest : AbstractQuestSettings
    {
        System.Action eventHandler;

        /// <summary>
        /// Registers the handler for this quest.
        /// </summary>
        /// <param name="eventHandler">Event handler.</param>
        public override void AddQuestProgressHandler(System.Action eventHandler)
        {
            // Only one handler is kept, so a later call replaces the earlier one.
            this.eventHandler = eventHandler;
            EventSystem.Instance.AddListener<LevelCompletedEvent<PlayableLevelData>>(QuestEventHandler);
        }

        /// <summary>
        /// Unregisters the active handler for this quest.
        /// </summary>
        public override void RemoveQuestProgressHandler()
        {
            EventSystem.Instance.RemoveListener<LevelCompletedEvent<PlayableLevelData>>(QuestEventHandler);
        }

        void QuestEventHandler(LevelCompletedEvent<PlayableLevelData> e)
        {
            // Progress counts only successful completions of levels eligible for quests. Failed
            // attempts and ineligible levels are ignored.
            if (e.Level.IsEligibleForQuests && e.Succeeded && eventHandler != null)
            {
                eventHandler();
            }
        }
    }
}

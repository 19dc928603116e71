using elbeRo.EventSystems.Events;
using CYVATRA.Game.Missions.Records;

namespace CYVATRA.Game.Missions.Events
{
    /// <summary>
    /// Base class for a game event that is intendet to interact with the <see cref="CYVATRA.Info.MissionManager"/>.
    /// </summary>
    public abstract class AbstractQuestEvent : CYVATRA.Events.GameEvent
    {
        /// <summary>
        /// Gets or sets the quest associated with this event.
        /// </summary>
        public QuestRecord Quest { get; set; }

        /// <summary>
        /// Clears the quest so a pooled event reused later does not carry the previous quest.
        /// </summary>
        public override void OnReturnedToPool()
        {
            base.OnReturnedToPool();
            Quest = null;
        }
    }
}

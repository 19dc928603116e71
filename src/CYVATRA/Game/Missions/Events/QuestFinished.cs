namespace CYVATRA.Game.Missions.Events
{
    /// <summary>
    /// The event that is fired when a quest has been finished.
    /// </summary>
    public sealed class QuestFinished : AbstractQuestEvent
    {
    }
}

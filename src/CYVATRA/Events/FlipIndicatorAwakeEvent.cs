/*
 * Pooled event with no data of its own; its type alone is the message.
 */
namespace CYVATRA.Events
{
    public sealed class FlipIndicatorAwakeEvent : GameEvent
    {
        public FlipIndicatorAwakeEvent()
        {
        }
    }
}

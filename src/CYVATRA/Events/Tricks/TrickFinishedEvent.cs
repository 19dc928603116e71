/*
 * Trickset event adding nothing to the inherited Trickset and its reset.
 */
namespace CYVATRA.Events.Tricks
{
    public sealed class TrickFinishedEvent : AbstractTricksetEvent
    {
        public TrickFinishedEvent()
        {
        }
    }
}

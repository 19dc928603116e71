/*
 * Pooled event carrying an AudienceEventType; returning it to the pool resets the type to
 * Initialized.
 */
namespace CYVATRA.Events
{
    public sealed class AudienceEvent : GameEvent
    {
        public AudienceEvent()
        {
        }

        public AudienceEventType Type { get; set; }

        public override void OnReturnedToPool()
        {
            base.OnReturnedToPool();
            this.Type = AudienceEventType.Initialized;
        }
    }
}

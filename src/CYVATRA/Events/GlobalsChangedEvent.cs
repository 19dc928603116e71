/*
 * Pooled event naming which ControlGlobals value changed; the pool reset sets it back to
 * SwipeLength.
 */
namespace CYVATRA.Events
{
    public sealed class GlobalsChangedEvent : GameEvent
    {
        public GlobalsChangedEvent()
        {
        }

        public ControlGlobals Type { get; set; }

        public override void OnReturnedToPool()
        {
            base.OnReturnedToPool();
            this.Type = ControlGlobals.SwipeLength;
        }
    }
}

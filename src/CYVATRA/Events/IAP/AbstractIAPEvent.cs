/*
 * Base for pooled purchase events carrying an IAPItemSettings; the item reference is cleared on
 * return to the pool.
 */
namespace CYVATRA.Events.IAP
{
    using CYVATRA.Platform.IAP;

    public abstract class AbstractIAPEvent : GameEvent
    {
        protected AbstractIAPEvent()
        {
        }

        public IAPItemSettings Item { get; set; }

        public override void OnReturnedToPool()
        {
            this.Item = null;
            base.OnReturnedToPool();
        }
    }
}

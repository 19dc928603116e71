/*
 * Purchase event that also records whether the purchase was a restore; the flag resets to false in
 * the pool.
 */
namespace CYVATRA.Events.IAP
{
    public sealed class PurchaseSucceededEvent : AbstractIAPEvent
    {
        public PurchaseSucceededEvent()
        {
        }

        public bool Restored { get; set; }

        public override void OnReturnedToPool()
        {
            this.Restored = false;
            base.OnReturnedToPool();
        }
    }
}

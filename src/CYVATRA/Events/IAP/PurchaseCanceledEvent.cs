/*
 * Purchase event adding nothing to the inherited item and its reset.
 */
namespace CYVATRA.Events.IAP
{
    public sealed class PurchaseCanceledEvent : AbstractIAPEvent
    {
        public PurchaseCanceledEvent()
        {
        }
    }
}

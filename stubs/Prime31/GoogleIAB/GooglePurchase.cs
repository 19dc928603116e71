// Stands in for Prime31's Google billing data types: a purchase as the store reports it and the
// store's data of one product.
namespace Prime31
{
    public class GooglePurchase
    {
        public enum GooglePurchaseState
        {
            Purchased,
            Canceled,
            Refunded
        }

        public string productId { get; set; }
        public string orderId { get; set; }
        public string purchaseToken { get; set; }

        /// <summary>Milliseconds since 1970-01-01 (UTC).</summary>
        public long purchaseTime { get; set; }

        public GooglePurchaseState purchaseState { get; set; }

        public override string ToString()
        {
            return string.Format("<GooglePurchase> {0} order {1}, {2}", productId, orderId, purchaseState);
        }
    }

    public class GoogleSkuInfo
    {
        public string productId { get; set; }

        /// <summary>The price as the store formats it for the player ("0,99 €").</summary>
        public string price { get; set; }
    }
}

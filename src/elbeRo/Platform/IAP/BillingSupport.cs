/*
 * Billing availability; Unknow is 0, so an unset field reads as Unknow.
 */
namespace elbeRo.Platform.IAP
{
    public enum BillingSupport
    {
        Unknow,
        Pending,
        Yes,
        No
    }
}

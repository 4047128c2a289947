/*
 * Address kinds; Shipping is 0, so an unset field reads as Shipping.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public enum AddressTypes
    {
        Shipping = 0,
        Billing = 1,
    }
}

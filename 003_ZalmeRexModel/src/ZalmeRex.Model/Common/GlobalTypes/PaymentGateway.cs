/*
 * Three gateway values, 1 to 3; the six other names alias them, so ToString may return any alias.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public enum PaymentGateway
    {
        PAYPAL = 1,
        SAGEPAY = 2,
        STRIPE = 3,
        Sagepay_Gateway = SAGEPAY,
        PayPal_Payments_Standard = PAYPAL,
        StripeCards_Gateway = STRIPE,
        OnlineBank = SAGEPAY,
        Paypal = PAYPAL,
        Card = STRIPE
    }
}

namespace ZalmeRex.Model.Common.GlobalTypes
{
    public enum PaymentGateway
    {
        PAYPAL = 1,
        SAGEPAY = 2,
        STRIPE = 3
    }
}

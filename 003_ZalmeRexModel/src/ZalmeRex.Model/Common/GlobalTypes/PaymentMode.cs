namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// How a customer pays for shipments
    /// </summary>
    public enum PaymentMode
    {
        Credit = 0,
        PrePay = 1,
        MixMode = 2
    }
}

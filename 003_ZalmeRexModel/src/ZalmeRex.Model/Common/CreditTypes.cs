namespace ZalmeRex.Model.Common.Constants
{
    /// <summary>
    /// Types of credit given to a customer
    /// </summary>
    public enum CreditTypes
    {
        CreditNote = 1,
        CreditAgainstCustomerOrderNumber = 2,
        EnhancedOrDeliverySuplementRefund = 3,
        LostActualRefund = 4,
        PickupCancelledCredit = 5
    }
}

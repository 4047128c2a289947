/*
 * Numbers ticket transaction kinds from 1 to 7, so zero matches no member and a default value is
 * undefined.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// TicketTransactionType
    /// </summary>
    public enum TicketTransactionType
    {
        GoodWill = 1,
        Temporary_Credit_And_Chase = 2,
        Chase = 3,
        Service_Failure = 4,
        Service_Failure_Sweep = 5,
        Damaged = 6,
        Lost_Item = 7
    }
}

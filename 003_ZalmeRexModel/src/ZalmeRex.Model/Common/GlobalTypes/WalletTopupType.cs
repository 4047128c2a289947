/*
 * Wallet top-up kinds numbered 1 and 2 and shown through LocalizedEnumConverter.
 */
using System.ComponentModel;
    
namespace ZalmeRex.Model.Common.GlobalTypes
{
    [TypeConverter(typeof(LocalizedEnumConverter))]
    public enum WalletTopupType
    {
        ADJUSTMENT = 1,
        REFUND = 2
    }
}

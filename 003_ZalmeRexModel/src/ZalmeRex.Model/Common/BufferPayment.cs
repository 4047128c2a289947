/*
 * Declares the two buffer payment types, numbered from one, so a default (zero) value matches
 * neither.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public enum BufferPaymentType
    {
        Full_Payment = 1,
        Emi = 2
    }
}

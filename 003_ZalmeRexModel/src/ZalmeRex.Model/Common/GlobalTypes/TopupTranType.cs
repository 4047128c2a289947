/*
 * Two-letter codes that mark a top-up entry as a credit or a debit.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// TopupTranType
    /// </summary>
    public struct TopupTranType
    {
        public const string Credit = "Cr";
        public const string Debit = "Dr";
    }
}

/*
 * Two-digit string codes for top-up kinds. They are compared as text, so the leading zero matters.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// TopupType
    /// </summary>
    public struct TopupType
    {
        public const string PAYMENT = "01";
        public const string FUNDS_ADDED = "02";
        public const string ADJUSTMENT = "03";
        public const string REFUND = "04";
    }
}

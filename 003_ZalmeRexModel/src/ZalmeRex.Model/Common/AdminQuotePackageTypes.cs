/*
 * Quote package kinds as two-digit strings that keep their leading zero.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public struct AdminQuotePackageTypes
    {
        public const string Document = "01";
        public const string NonDocument = "02";
    }
}

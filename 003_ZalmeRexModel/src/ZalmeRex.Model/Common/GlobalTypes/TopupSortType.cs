/*
 * Holds an ordering clause that sorts by transaction_date, newest first.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public struct TopupSortType
    {
        public const string TRANS_DATE_DESC = "transaction_date desc";
    }
}

/*
 * Top-up history row wrapping one GetTopUpHistoryResult record; it reports the TYPE_GENERAL code
 * through GetItemType.
 */
using ZalmeRex.Model.DBTables;

namespace ZalmeRex.Model.Utility
{
    public class TopUpHistoryGeneralItem : TopUpHistoryItem
    {
        public GetTopUpHistoryResult TopUpHistoryResult { get; set; }

        public override int GetItemType()
        {
            return TYPE_GENERAL;
        }
    }
}

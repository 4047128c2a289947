/*
 * Top-up history group header carrying a name; it reports the TYPE_GROUP code.
 */
namespace ZalmeRex.Model.Utility
{
    public class TopUpHistoryGroupItem : TopUpHistoryItem
    {
        public string ItemGroupName { get; set; }

        public override int GetItemType()
        {
            return TYPE_GROUP;
        }
    }
}

/*
 * Tracking list group header carrying a name; it reports TYPE_GROUP (0).
 */
namespace ZalmeRex.Model.Utility
{
    public class TrackingGroupItem : TrackingItem
    {
        public string ItemGroupName { get; set; }

        public override int GetTrackingItemType()
        {
            return TYPE_GROUP;
        }
    }
}

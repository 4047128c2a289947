/*
 * Tracking list row wrapping one TrackingsHistoryData entry; it reports TrackingItem's
 * TYPE_GENERAL (1).
 */
using ZalmeRex.Model.Common;

namespace ZalmeRex.Model.Utility
{
    public class TrackingGeneralItem : TrackingItem
    {
        public TrackingsHistoryData TrackingHistory { get; set; }

        public override int GetTrackingItemType()
        {
            return TYPE_GENERAL;
        }
    }
}

/*
 * Tracking list row holding one activity detail; it reports TYPE_GENERAL (1), the same code as
 * TrackingGeneralItem.
 */
namespace ZalmeRex.Model.Utility
{
    public class TrackingStatusGeneralItem : TrackingItem
    {
        public Common.TrackStatusDetail.TrackStatusDetail.ActivityDetail ActivityDetail { get; set; }

        public override int GetTrackingItemType()
        {
            return TYPE_GENERAL;
        }
    }
}

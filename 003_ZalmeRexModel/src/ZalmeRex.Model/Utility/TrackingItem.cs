/*
 * Base for tracking list entries: group headers report 0 and general rows report 1.
 */
namespace ZalmeRex.Model.Utility
{
    public abstract class TrackingItem
    {
        public const int TYPE_GROUP = 0;
        public const int TYPE_GENERAL = 1;

        public abstract int GetTrackingItemType();
    }
}

/*
 * Marks which screen asked for tracking history, with implicit values 0 and 1.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public enum TrackHistorySender
    {
        ShipmentHistory,
        ShipmentWatchList
    }
}

/*
 * Upper-case status strings for shipment tracking. Comparisons are case-sensitive unless the
 * caller chooses otherwise. Several values contain spaces, such as IN TRANSIT and OUT FOR
 * DELIVERY.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// Tracking Status
    /// </summary>
    public struct TrackingStatus
    {
        public const string Voided = "VOIDED";
        public const string Delivered = "DELIVERED";
        public const string Exception = "EXCEPTION";
        public const string InTransit = "IN TRANSIT";
        public const string BookedIn = "BOOKED IN";
        public const string Scheduled = "SCHEDULED";
        public const string OutForDelivery = "OUT FOR DELIVERY";
        public const string PickUp = "PICKED UP";
    }
}

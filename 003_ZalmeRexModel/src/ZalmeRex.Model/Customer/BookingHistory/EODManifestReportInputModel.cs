/*
 * Describes a manifest report request. All fields are strings except the integer CustomerId, which
 * includes TrackingId and ShipmentCompleted.
 */
namespace ZalmeRex.Model.Customer.BookingHistory
{
    public class EODManifestReportInputModel
    {
        public string ServiceName { get; set; }
        public string ServiceDate { get; set; }
        public string TrackingId { get; set; }
        public string ShipmentCompleted { get; set; }
        public int CustomerId { get; set; }
    }
}

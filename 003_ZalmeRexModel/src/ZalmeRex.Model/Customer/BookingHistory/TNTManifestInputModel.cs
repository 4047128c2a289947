/*
 * Identifies one shipment for a manifest by tracking id and tracking number.
 */
namespace ZalmeRex.Model.Customer.BookingHistory
{
    public class TNTManifestInputModel
    {
        public int TrackingId { get; set; }
        public string TrackingNumber { get; set; }
    }
}

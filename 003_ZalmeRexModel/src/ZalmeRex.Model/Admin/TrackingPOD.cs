/*
 * Holds a shipment's tracking id and number, carrier, service id, customer id and shipment type.
 */
namespace DortaRen.Admin
{
    public class TrackingPOD
    {
        public int trackingId { get; set; }
        public string trackingNumber { get; set; }
        public string carrier { get; set; }
        public long serviceId { get; set; }
        public int customerId { get; set; }
        public short shipmentType { get; set; }
    }
}

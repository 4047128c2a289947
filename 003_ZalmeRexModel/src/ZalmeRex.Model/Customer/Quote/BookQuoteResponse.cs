/*
 * Groups the recipient, service type name, shipping detail and shipment type for a booked quote.
 * Nothing is initialised, so each member starts null or at its default.
 */
using ZalmeRex.Model.Common.GlobalTypes;
using ZalmeRex.Model.Common.ShippingDetail;
using ZalmeRex.Model.Customer.Recipient;

namespace ZalmeRex.Model.Customer.Quote
{
    public class BookQuoteResponse
    {
        public RecipientDTO Recipient { get; set; }
        public string FastwayServiceTypeName { get; set; }
        public ShippingDetail ShippingDetail { get; set; }
        public Shipments ShipmentType { get; set; }
    }
}

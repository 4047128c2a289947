/*
 * Pairs a billing detail object with an integer tracking id as one request.
 */
using ZalmeRex.Model.Customer.ShippingOrder;

namespace ZalmeRex.Model.Customer.BookingHistory
{
    public class BookCollectionInputModel
    {
        public BillingDetailDTO BillingDetail { get; set; }
        public int TrackingId { get; set; }
    }
}

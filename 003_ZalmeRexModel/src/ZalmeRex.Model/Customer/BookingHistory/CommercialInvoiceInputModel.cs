/*
 * Requests one tracking id's commercial invoice, with an attachment flag.
 */
namespace ZalmeRex.Model.Customer.BookingHistory
{
    public class CommercialInvoiceInputModel
    {
        public int TrackingId { get; set; }
        public bool IsAttachment { get; set; }
    }
}

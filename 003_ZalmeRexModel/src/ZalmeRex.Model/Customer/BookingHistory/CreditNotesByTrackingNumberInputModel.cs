/*
 * Asks for credit notes matching one tracking number, passed as a string.
 */
namespace ZalmeRex.Model.Customer.BookingHistory
{
    public class CreditNotesByTrackingNumberInputModel
    {
        public string TrackingNumber { get; set; }
    }
}

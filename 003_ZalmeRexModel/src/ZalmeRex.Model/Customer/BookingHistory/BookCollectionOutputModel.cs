/*
 * Carries a single string result, Scheduled, whose format is unchecked here.
 */
namespace ZalmeRex.Model.Customer.BookingHistory
{
    public class BookCollectionOutputModel
    {
        public string Scheduled { get; set; }
    }
}

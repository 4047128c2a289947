/*
 * Passes every requested tracking id packed into a single string.
 */
namespace ZalmeRex.Model.Customer.BookingHistory
{
  public  class GetStatusInputModel
    {
        public string TrackingIds { get; set; }
    }
}

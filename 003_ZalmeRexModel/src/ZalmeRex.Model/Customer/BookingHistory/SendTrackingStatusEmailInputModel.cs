/*
 * Request to email one tracking status with recipient, carrier and ids. HtmlTrackingPOD holds
 * already-built HTML as text.
 */
namespace ZalmeRex.Model.Customer.BookingHistory
{
    public class SendTrackingStatusEmailInputModel
    {
        public string MailTo { get; set; }
        public string TrackingNo { get; set; }
        public int TrackingId { get; set; }
        public string Carrier { get; set; }
        public int ServiceId { get; set; }
        public string HtmlTrackingPOD { get; set; }
    }
}

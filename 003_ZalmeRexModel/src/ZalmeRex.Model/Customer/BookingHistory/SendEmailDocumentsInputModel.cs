/*
 * Request to email documents: document names, file path, recipient, message, carrier, service id,
 * and the tracking number as both a string and an int.
 */
namespace ZalmeRex.Model.Customer.BookingHistory
{
    public class SendEmailDocumentsInputModel
    {
        public string[] DocumentsToSend { get; set; }
        public string FilePath { get; set; }
        public string MailTo { get; set; }
        public string TrackingNo { get; set; }
        public int TrackingID { get; set; }
        public string Carrier { get; set; }
        public int ServiceID { get; set; }
        public string Message { get; set; }
    }
}

/*
 * Returns a top-up payment step's method, custom transaction id and request, plus the next URL, an
 * error message and a status string.
 */
using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Model.NetworkModels
{
    public class TopupSAGEPayResDTO
    {
        public string PaymentMethodUsed { get; set; }
        public string CustomTransactionId { get; set; }
        public PaymentRequestDTO PaymentRequest { get; set; }

        public string NextUrl { get; set; }
        public string ErrMsg { get; set; }
        public string StrStatus { get; set; }
    }
}

/*
 * Carries one payment's transaction id, amount, message, return code, payment type and invoice
 * number. The constructor sets the type to SagePaymentType.Others and the invoice number to empty
 * text; the other strings start null.
 */
using ZalmeRex.Model.Common.GlobalTypes;

namespace ZalmeRex.Model.Customer.Shared
{
    public class PaymentRequestDTO
    {
        public PaymentRequestDTO()
        {
            PaymentType = SagePaymentType.Others;
            InvoiceNumber = string.Empty;
        }
        public string PaymentTransactionId { get; set; }
        public decimal Amount { get; set; }
        public string Message { get; set; }
        public string ReturnCode { get; set; }
        public SagePaymentType PaymentType { get; set; }
        public string InvoiceNumber { get; set; }
    }
}

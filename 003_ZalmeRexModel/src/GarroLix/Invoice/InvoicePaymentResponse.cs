/*
 * Returns a payment request, error message, query time and total payable amount for an invoice
 * payment.
 */
using ZalmeRex.Model.Customer.Shared;

namespace GarroLix.Invoice
{
    public class InvoicePaymentResponse
    {
        public PaymentRequestDTO PaymentRequest { get; set; }
        public string ErrorMsg { get; set; }
        public short ExtendedQueryTime { get; set; }
        public decimal TotalPayableAmont { get; set; }
    }
}

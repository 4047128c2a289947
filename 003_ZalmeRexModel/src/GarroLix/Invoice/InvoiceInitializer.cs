/*
 * Bundles display flags, a payment request, an error message, a query time and a total payable
 * amount for an invoice payment.
 */
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Customer.Shared;

namespace GarroLix.Invoice
{
    public class InvoiceInitializer
    {
        public bool ShowPostcodeFinder { get; set; }
        public bool OrderByTimed { get; set; }
        public PaymentRequestDTO PaymentRequestQuoteVM { get; set; }
        public string ErrorMsg { get; set; }
        public short ExtendedQueryTime { get; set; }
        public decimal totalPayableAmont { get; set; }
    }
}

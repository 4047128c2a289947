/*
 * Returns the first data for the invoice screen: the date range and folder date format as text,
 * the invoice rows, whether the customer is stopped, and a payment response.
 */
using System.Collections.Generic;
using GarroLix.Invoice;

namespace ZalmeRex.Model.NetworkModels
{
    public class InvoiceLoadInitialDataResDTO
    {
        public string ToDate { get; set; }
        public string FromDate { get; set; }
        public string InvoiceFolderDateFormat { get; set; }
        public IList<InvoiceData> InvoiceData { get; set; }
        public bool IsStopCustomer { get; set; }
        public InvoicePaymentResponse InvoicePaymentResponse { get; set; }
    }
}

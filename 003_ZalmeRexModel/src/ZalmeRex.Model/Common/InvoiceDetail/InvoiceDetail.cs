/*
 * Carries one invoice's summary fields: names, country, sent flag, total, billing period and
 * payment term, plus shipment, invoice and due dates. Nothing here derives DueDt from PaymentTerm.
 */
using System;

namespace ZalmeRex.Model.Common.InvoiceDetail
{
    public class InvoiceDetail
    {
        public int Id { get; set; }
        public string CustomerName { get; set; }
        public string CompanyName { get; set; }
        public DateTime ShipmentDate { get; set; }
        public string Country { get; set; }
        public bool IsSent { get; set; }
        public DateTime InvoiceDt { get; set; }
        public DateTime DueDt { get; set; }
        public decimal TotalAmnt { get; set; }
        public string BillingPeriod { get; set; }
        public int PaymentTerm { get; set; }

    }
}

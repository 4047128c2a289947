/*
 * Bundles the shipment rows and charge rows of an invoice report; both lists are null until
 * assigned.
 */
using System.Collections.Generic;

namespace ZalmeRex.Model.Common
{
  public class GenerateInvoiceDetails
    {
        
        public List<GenerateInvoiceReportData> GenerateInvoiceReportData { get; set; }
        public List<GenerateInvoiceChargeReportData> GenerateInvoiceChargeReportData { get; set; }




    }
}

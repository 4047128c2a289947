/*
 * One charge line of an invoice report: billed and adjusted amounts for a charge type on a portal
 * invoice.
 */
namespace ZalmeRex.Model.Common
{
    public class GenerateInvoiceChargeReportData
    {
       
        public long PortalInvoiceId { get; set; }
        public decimal AdjustedAmount { get; set; }
        public short ChargeTypeMasterId { get; set; }
        public string ChargeName { get; set; }
        public decimal BilledAmount { get; set; }
       



    }
}

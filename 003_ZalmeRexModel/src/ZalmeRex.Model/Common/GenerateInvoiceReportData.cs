/*
 * One shipment row of an invoice report, with carrier invoice, tracking and address details.
 */
using System;

namespace ZalmeRex.Model.Common
{
    public class GenerateInvoiceReportData
    {
       
        public long CarrierInvoiceId { get; set; }
        public string InvoiceNumber { get; set; }
        /// <summary>
        /// PortalInvoiceId is the field shared with GenerateInvoiceChargeReportData, so charge rows
        /// can be grouped under shipment rows by it.
        /// </summary>
        public long PortalInvoiceId { get; set; }
        public string TrackingNumber { get; set; }
        /// <summary>
        /// Most weight, quantity, vat and date fields are nullable, with null meaning no value was
        /// supplied; WeightUnit is text.
        /// </summary>
        public DateTime? TransactionDate { get; set; }
        public string Carrier { get; set; }
        public string ServiceType { get; set; }
        public decimal? AdjustedWeight { get; set; }
        public string WeightUnit { get; set; }
        public decimal? ActualWeight { get; set; }
        public int? Quantity { get; set; }
        public string Zone { get; set; }
        public decimal? AdjustedVat { get; set; }
        public string SenderAddress { get; set; }
        public string ReceiverAddress { get; set; }
        public byte ShipmentType { get; set; }
        public long CarrierInvoiceShipmentDetailsId { get; set; }
        public DateTime? InvoiceDate { get; set; }


    }
}

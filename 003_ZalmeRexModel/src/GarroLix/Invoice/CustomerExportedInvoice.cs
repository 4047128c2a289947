/*
 * Carries one exported customer invoice: its identifiers, its dates held as strings, its amounts,
 * customer and franchise contact details, the invoice file and its Xero fields. Unlike
 * InvoiceData, the dates here are text, so they must be parsed before any date arithmetic.
 */
using System;

namespace GarroLix.Invoice
{
   public class CustomerExportedInvoice
    {
        public Int64 Id { get; set; }
        public string DocumentNumber { get; set; }
        public string InvoiceDate { get; set; }
        public string InvoiceDueDate { get; set; }
        public string SettlementDate { get; set; }
        public string TotalShipments { get; set; }
        public Decimal? AdjustedBilledTotal { get; set; }
        public Decimal? AdjustedBilledVat { get; set; }
        public string ReferenceNumber { get; set; }
        public string CustomerName { get; set; }
        public string CustomerEmail { get; set; }
        public string CustomerBillingPhoneDialCode { get; set; }
        public string CustomerBillingPhone { get; set; }
        public string CustomerReferenceId { get; set; }
        public string InvoiceURL { get; set; }        
        /// <summary>
        /// The stream is only referenced here. Nothing in this class opens, rewinds or disposes it,
        /// so whoever sets it manages its lifetime.
        /// </summary>
        public System.IO.Stream FileData { get; set; }
        public int CustomerId { get; set; }
        public Decimal? TotalAmountWithVAT { get; set; }
        public Decimal? TotalAmountWithoutVAT { get; set; }
        public string FranchiseName { get; set; }
        public string FranchiseNumber { get; set; }
        public string XeroInvoiceId { get; set; }
        /// <summary>
        /// This is an int, not a bool, so it is not limited to 0 and 1.
        /// </summary>
        public int IsInvoiceSendToXero { get; set; }
        public Decimal? AmountPaidXero { get; set; }
        public string InvoiceStatusXero { get; set; }
        public bool IsWalletCustomerInvoice { get; set; }
        public byte InvoiceType { get; set; }
        public string XeroAccountCode { get; set; }
    }
}

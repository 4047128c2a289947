/*
 * Holds one invoice row with snake_case names and nullable types, so a missing value stays null
 * instead of becoming 0 or a minimum date. ErrorMsg carries a failure message alongside the data.
 */
using System;

namespace GarroLix.Invoice
{
   public class InvoiceData
    {
        public Int64? id { get; set; }
        public string document_number { get; set; }
        public DateTime? invoice_date { get; set; }
        public DateTime? invoice_due_date { get; set; }
        public Int64? total_shipments { get; set; }
        public decimal? adjusted_billed_total { get; set; }
        public string woref { get; set; }
        public int? is_pdf_generated { get; set; }
        public int? franchise_id { get; set; }
        public DateTime? settlement_date { get; set; }
        public Decimal? adjusted_billed_vat { get; set; }
        public decimal? total_amount_with_vat { get; set; }
        public decimal? total_amount_without_vat { get; set; }
        /// <summary>
        /// invoice_type is the only non-nullable value field, so an unset instance reads 0 here.
        /// </summary>
        public byte invoice_type { get; set; }
        public int? customer_role { get; set; }
        public Int64? franchise_ledger_report_id { get; set; }
        public Int64? exported_multisite_invoice_id { get; set; }
        public string ErrorMsg { get; set; }
    }
}

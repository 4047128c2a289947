/*
 * Represents one invoice line for a shipment. It ties a tracking and a customer to carrier invoice
 * records. It holds measured and adjusted weights; adjusted base, fuel, VAT and total amounts; VAT
 * and markup percentages; and invoicing flags.
 */
using System;

namespace ZalmeRex.Model.DBTables
{
    public class PortalInvoice
    {
        public long id { get; set; }
        /// <summary>
        /// Every link here is nullable, so a line can exist without a tracking, a customer or a
        /// carrier invoice record.
        /// </summary>
        public int? trackingId { get; set; }
        public long? carrier_invoice_id { get; set; }
        public long? carrier_invoice_shipment_details_id { get; set; }
        public int? customer_id { get; set; }
        public string package_dimensions { get; set; }
        public string carrier { get; set; }
        public string zone { get; set; }
        public string sevice_type_code { get; set; }
        public DateTime? transaction_date { get; set; }
        public string tracking_number { get; set; }
        public string shipment_reference_number1 { get; set; }
        public string shipment_reference_number2 { get; set; }
        public string bill_option_code { get; set; }
        public int? quantity { get; set; }
        public string charge_category_detail_code { get; set; }
        /// <summary>
        /// actual_weight can be null, while adjusted_weight is a plain decimal that reads 0 when it
        /// has not been set.
        /// </summary>
        public decimal? actual_weight { get; set; }
        public string actual_weight_unit { get; set; }
        public decimal adjusted_weight { get; set; }
        public string weight_unit { get; set; }
        public string container_type { get; set; }
        public decimal adjusted_base { get; set; }
        public decimal adjusted_fuel { get; set; }
        /// <summary>
        /// IsAdjusted and is_invoiced are plain bools, so both are false on a newly created object.
        /// </summary>
        public bool IsAdjusted { get; set; }
        public decimal adjusted_vat { get; set; }
        public decimal percentage_vat { get; set; }
        public decimal percentage_reseller_markup { get; set; }
        public bool is_invoiced { get; set; }
        public DateTime? last_updated_date { get; set; }
        /// <summary>
        /// shipment_type is a byte, so it can only hold values from 0 to 255.
        /// </summary>
        public byte shipment_type { get; set; }
        public decimal? sk_commission { get; set; }
        public decimal adjusted_total { get; set; }
    }
}

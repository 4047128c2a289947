/*
 * Carries one booked shipment for the booking history as a flat row of auto-properties with no
 * behaviour: ids, carrier and service, package totals, status flags, payment fields, origin and
 * destination addresses, a breakdown of quoted charges and a list of charge detail rows.
 */
using System;
using System.Collections.Generic;
using ZalmeRex.Model.DBTables;

namespace ZalmeRex.Model.Common
{
    /// <summary>
    /// A booked shipment as the booking history lists it
    /// </summary>
    public class TrackingsHistoryData
    {
        public int id { get; set; }
        /// <summary>
        /// customer_id, service_id and importTracking_id are nullable, so a row may lack any of
        /// them; check HasValue first, since reading .Value on null throws
        /// InvalidOperationException.
        /// </summary>
        public int? customer_id { get; set; }
        public int? service_id { get; set; }
        public int? importTracking_id { get; set; }
        public string carrier { get; set; }
        public string service_type { get; set; }
        public string master_tracking_no { get; set; }
        public string shipment_reference { get; set; }
        public string customer_invoice_no { get; set; }
        public int shipment_type { get; set; }
        public string shipment_contents { get; set; }
        public int pieces { get; set; }
        public string package_dimensions { get; set; }
        public decimal total_weight { get; set; }
        public decimal total_dim_weight { get; set; }
        public bool commercial_invoice { get; set; }
        /// <summary>
        /// Not nullable, so an unset row reads DateTime.MinValue instead of null.
        /// </summary>
        public DateTime bookedin_date { get; set; }
        public string scheduled { get; set; }
        /// <summary>
        /// voided, is_shipment_delivered and watch_status are three-state; null must be handled
        /// apart from false.
        /// </summary>
        public bool? voided { get; set; }
        public bool? is_shipment_delivered { get; set; }
        public bool? watch_status { get; set; }
        public string shipment_status { get; set; }
        public string shipment_status_error { get; set; }
        public string paymentmode { get; set; }
        public string payment_method_used { get; set; }
        public string origin_address { get; set; }
        public string origin_address1 { get; set; }
        public string origin_address2 { get; set; }
        public string origin_address3 { get; set; }
        public string origin_city { get; set; }
        public string origin_state { get; set; }
        public string origin_country { get; set; }
        public string origin_phone { get; set; }
        public string origin_email { get; set; }
        public string destination_address { get; set; }
        public string destination_address1 { get; set; }
        public string destination_address2 { get; set; }
        public string destination_address3 { get; set; }
        public string destination_city { get; set; }
        public string destination_state { get; set; }
        public string destination_country { get; set; }
        public string dest_phone { get; set; }
        public string dest_email { get; set; }
        /// <summary>
        /// Every quoted amount is a decimal that defaults to 0, so an absent charge and a zero
        /// charge look the same.
        /// </summary>
        public decimal quoted_base { get; set; }
        public decimal quoted_fuel { get; set; }
        public decimal quoted_insurance { get; set; }
        public decimal quoted_residential_charge { get; set; }
        public decimal quoted_residential_fuel_surcharge { get; set; }
        public decimal quoted_additionalhandlingsurcharge { get; set; }
        public decimal quoted_administrationcharge { get; set; }
        public decimal quoted_extareasurcharge { get; set; }
        public decimal quoted_extarea_fuel_surcharge { get; set; }
        public decimal quoted_largepackagesurcharge { get; set; }
        public decimal quoted_largepackage_fuel_surcharge { get; set; }
        public decimal quoted_premium_timed_charge { get; set; }
        public decimal quoted_misc_charge { get; set; }
        public decimal quoted_vat { get; set; }
        public decimal quoted_total { get; set; }
        /// <summary>
        /// Nothing here creates the list, so it stays null until assigned; check before iterating.
        /// </summary>
        public List<TrackingHistoryChargeDetails> trackingHistoryCharges { get; set; }
        /// <summary>
        /// Not nullable, so a row without a ticket reads 0 unless set.
        /// </summary>
        public int TicketId { get; set; }
        public bool IsHidden { get; set; }
    }
}

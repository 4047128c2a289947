namespace ZalmeRex.Model.Common
{
    public class CreditNoteModelMaster
    {
        /// <summary>
        /// Get some ID of customer portal_invoice_status
        ///  for tracking History and trackingnumber.
        /// </summary>
        public long portalInvoiceId { get; set; }

        public long rowIndex { get; set; }
        public int totalRows { get; set; }
        public int TrackingHistoryId { get; set; }
        public bool isinvoiced { get; set; }
        public byte shipment_type { get; set; }
        public string PackageType { get; set; }
        public string ShipperCompany { get; set; }
        public string ShipperContact { get; set; }
        public byte Pieces { get; set; }
        public decimal  TotalWeight { get; set; }
        public decimal TotalDimWeight { get; set; }
        public string TrackingNumber { get; set; }
        public string Carrier { get; set; }
        public string Destination { get; set; }
        public string Origin { get; set; }

        /// <summary>
        /// Adjusted Base 
        /// </summary>
        public decimal adjusted_base { get; set; }
        /// <summary>
        /// Adjusted Fuel.
        /// </summary>
        public decimal adjusted_fuel { get; set; }
        /// <summary>
        /// Adjusted Insurance.
        /// </summary>
        public decimal adjusted_insurance { get; set; }
        /// <summary>
        /// Adjusted AdditionalHandlingSurcharge.
        /// </summary>
        public decimal adjusted_additionalhandlingsurcharge { get; set; }
        /// <summary>
        /// Adjusted ExtAreaSurcharge.
        /// </summary>
        public decimal adjusted_extareasurcharge { get; set; }
        /// <summary>
        /// Adjusted ResidentialCharge.
        /// </summary>
        public decimal adjusted_residentialcharge { get; set; }
        /// <summary>
        /// Adjusted AdministrationCharge.
        /// </summary>
        public decimal adjusted_administrationcharge { get; set; }
        /// <summary>
        /// Adjusted SatDelivery.
        /// </summary>
        public decimal adjusted_sat_delivery { get; set; }
        /// <summary>
        /// Adjusted OvermaxSize.
        /// </summary>
        public decimal adjusted_overmax_size { get; set; }
        /// <summary>
        /// Adjusted OvermaxWeight.
        /// </summary>
        public decimal adjusted_overmax_weight { get; set; }
        /// <summary>
        /// Adjusted OvermaxLength.
        /// </summary>
        public decimal adjusted_overmax_length { get; set; }
        /// <summary>
        /// Adjusted PremiumTimedCharge.
        /// </summary>
        public decimal adjusted_premium_timed_charge { get; set; }
        /// <summary>
        /// Adjusted AddressCorrection.
        /// </summary>
        public decimal adjusted_address_correction { get; set; }
        /// <summary>
        /// Adjusted LPS.
        /// </summary>
        public decimal adjusted_large_package_surcharge { get; set; }
        /// <summary>
        /// Adjusted carbon neutral charge.
        /// </summary>
        public decimal adjusted_carbon_neutral_surcharge { get; set; }
        /// <summary>
        /// Adjusted Custom charge.
        /// </summary>
        public decimal adjusted_custom_charge { get; set; }
        /// <summary>
        /// Adjusted VAT.
        /// </summary>
        public decimal adjusted_vat { get; set; }
        /// <summary>
        /// Adjusted Total.
        /// </summary>
        public decimal? adjusted_total { get; set; }
        /// <summary>
        /// Adjusted ChargebackFees
        /// </summary>
        public decimal adjusted_chargeback_fees { get; set; }
        /// <summary>
        /// Adjusted FourthPartyCollection
        /// </summary>
        public decimal adjusted_fourth_party_collection { get; set; }
        /// <summary>
        /// Adjusted CongestionCharge
        /// </summary>
        public decimal adjusted_congestion_charge { get; set; }
        /// <summary>
        /// Adjusted ManualEntry
        /// </summary>
        public decimal adjusted_manual_entry { get; set; }
        /// <summary>
        /// Adjusted BulkBreakB2B
        /// </summary>
        public decimal adjusted_bulk_break_b2b { get; set; }
        /// <summary>
        /// Adjusted RestrictedDestination
        /// </summary>
        public decimal adjusted_restricted_destination { get; set; }
        /// <summary>
        /// Adjusted ExporterValidation
        /// </summary>
        public decimal adjusted_exporter_validation { get; set; }
        /// <summary>
        /// Adjusted ElevatedRisk
        /// </summary>
        public decimal adjusted_elevated_risk { get; set; }
        /// <summary>
        /// Adjusted ThirdPartyCollection
        /// </summary>
        public decimal adjusted_third_party_collection { get; set; }
        /// <summary>
        /// Adjusted ImportService
        /// </summary>
        public decimal adjusted_import_service_charge { get; set; }
        /// <summary>
        /// Portal invoice MiscCharge
        /// </summary>
        public decimal portal_invoice_miscCharge { get; set; }
        /// <summary>
        /// WeightUnit
        /// 1-Lbs
        /// 2-Kgs
        /// </summary>
        public int weight_unit { get; set; }
    }
}

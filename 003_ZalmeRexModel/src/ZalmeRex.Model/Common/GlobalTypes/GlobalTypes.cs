/*
 * Holds shared value types: shipment tracking rows, quote markup results, DPD dispatch rows,
 * imported quotes and small name/code option lists. It also holds fixed tracking event codes and a
 * fixed EEI filing charge. Nearly everything is plain property storage. The one piece of logic is
 * the name setter of ServicesForDisplay, which swaps the given name for a fixed carrier label
 * chosen by code. Most types are structs, so each assignment, method argument or list read hands
 * over a copy, and changing that copy never reaches the original.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    using ZalmeRex.Model.Common.QuoteDetail;
    using System;
    using System.ComponentModel.DataAnnotations;
    /// <summary>
    /// Result of a markup lookup: a QuoteDetail, the markup amount, a flag for whether a rule was
    /// available, and an error message. As a struct, default(QuoteMarkUp) gives Markup 0,
    /// IsRuleAvailable false and a null ErrorMsg. A caller must therefore read the flag, not a zero
    /// markup, to tell "no rule" from "rule with zero markup".
    /// </summary>
    public struct QuoteMarkUp
    {
        public QuoteDetail quoteDetail { get; set; }
        public decimal Markup { get; set; }
        /// <summary>
        /// Boolean is the same type as bool; nothing links this flag to ErrorMsg, so a caller can
        /// set either without the other.
        /// </summary>
        public Boolean IsRuleAvailable { get; set; }
        public string ErrorMsg { get; set; }
    }
    /// <summary>
    /// One shipment's tracking record: sender and receiver details, weights, and charge figures
    /// kept side by side for the audited, quoted, carrier, admin and partner views. With this many
    /// properties, every copy of the struct moves all of them. In default(StTracking), strings and
    /// object fields are null, numbers are zero, bools are false and BookedinDate is
    /// DateTime.MinValue.
    /// </summary>
    public struct StTracking
    {
        /// <summary>
        /// Nullable, so a record can carry no import tracking link at all, which differs from an id
        /// of 0.
        /// </summary>
        public int? ImportTrackingId{ get; set; }
        public string id { get; set; }
        public string loginId { get; set; }
        /// <summary>
        /// A plain int, unlike customerId below, so an unset reseller reads as 0 rather than null.
        /// </summary>
        public int reseller_id { get; set; }
        public int? customerId { get; set; }
        public string carrier { get; set; }
        public string accountNo { get; set; }
        public string franchiseNo { get; set; }
        public bool voided { get; set; }
        public string masterTrNo { get; set; }
        public string paymentTransactionId { get; set; }
        public string paymentMethodUsed { get; set; }
        public string paymentMode { get; set; }
        /// <summary>
        /// Not nullable; an unset value reads as DateTime.MinValue, not as missing.
        /// </summary>
        public DateTime BookedinDate { get; set; }
        public string type { get; set; }
        public string pieces { get; set; }
        public string dimensions { get; set; }
        public string shipperContact { get; set; }
        public string ShipperCompany { get; set; }
        public string ShipperPostCode { get; set; }
        public string receiverContact { get; set; }
        /// <summary>
        /// Single-string origin and destination sit beside the split address fields further down.
        /// They are independent properties, and nothing here builds one from the other.
        /// </summary>
        public string origin { get; set; }
        public string originCountry { get; set; }
        public string originPhone { get; set; }
        public string originEmail { get; set; }
        public string destination { get; set; }
        public string destinationPhone { get; set; }
        public string destinationEmail { get; set; }
        public string origin_address1 { get; set; }
        public string origin_address2 { get; set; }
        public string origin_state { get; set; }
        public string origin_city { get; set; }
        public string origin_address3 { get; set; }
        public string origin_postalcode { get; set; }
        /// <summary>
        /// shipper_company and shipper_contact are separate properties from ShipperCompany and
        /// shipperContact above. Setting one form leaves the other unchanged, so a reader must use
        /// the form its source filled.
        /// </summary>
        public string shipper_company { get; set; }
        public string shipper_contact { get; set; }
        public string origin_country { get; set; }
        public string destination_address3 { get; set; }
        public string destination_address1 { get; set; }
        public string destination_address2 { get; set; }
        public string destination_state { get; set; }
        public string destination_city { get; set; }
        public string destination_postalcode { get; set; }
        public string receiver_company { get; set; }
        public string receiver_contact { get; set; }
        /// <summary>
        /// Separate from destinationCountry further down; the two are not kept in step.
        /// </summary>
        public string destination_country { get; set; }
        public string scheduled { get; set; }
        public string insurance { get; set; }
        public bool commercialInvoice { get; set; }
        public string WORef { get; set; }
        public string CustomerRef { get; set; }
        public int? ServiceId { get; set; }
        public bool IsNotesAvailable { get; set; }
        /// <summary>
        /// Weights are decimals, while the unit travels only as text in WeightUnit. No conversion
        /// happens here, so compare weights only when their units match.
        /// </summary>
        public decimal DimWeight { get; set; }
        public decimal Weight { get; set; }
        public string WeightUnit { get; set; }
        public bool is_thermal_print { get; set; }
        public int? transportation_payer { get; set; }
        /// <summary>
        /// Audited figures are strings, while the quoted, carrier, admin and partner figures are
        /// decimals. Comparing them therefore needs parsing, and a null or empty audited string is
        /// not the same as zero.
        /// </summary>
        public string audited_weight { get; set; }
        public string audited_base { get; set; }
        public string audited_vat { get; set; }
        public string audited_fuel { get; set; }

        /// <summary>
        /// Typed as object, so any value can be stored. Readers must cast or check the runtime
        /// type, since no element type is enforced.
        /// </summary>
        public object audited_charges_list { get; set; }
        public object quoted_charges_list { get; set; }
        public object carrier_charges_list { get; set; }
        public object admin_charges_list { get; set; }
        public object partner_charges_list { get; set; }
        public string audited_additional_franchise_markup { get; set; }
        public string audited_additional_franchise_fuel_markup { get; set; }
        public string audited { get; set; }
        public string customer_invoice_no { get; set; }
        public string carrier_invoice_no { get; set; }
        /// <summary>
        /// Quoted breakdown as decimals. quoted_total is stored on its own and is not computed from
        /// the parts here, so changing a part does not change the total.
        /// </summary>
        public decimal quoted_base { get; set; }
        public decimal quoted_vat { get; set; }
        public decimal quoted_fuel { get; set; }
        public decimal quoted_additional_franchise_markup { get; set; }
        public decimal quoted_additional_franchise_fuel_markup { get; set; }
        public decimal quoted_markup { get; set; }
        public decimal quoted_reseller_markup { get; set; }
        public decimal quoted_reseller_markup_percentage { get; set; }
        public decimal quoted_total { get; set; }
        /// <summary>
        /// A separate string from quoted_total; setting one leaves the other unchanged.
        /// </summary>
        public string quoted { get; set; }
        /// <summary>
        /// Carrier cost figures; carrier_total is stored, not summed from base, vat and fuel.
        /// </summary>
        public decimal carrier_base { get; set; }
        public decimal carrier_vat { get; set; }
        public decimal carrier_fuel { get; set; }
        public decimal carrier_total { get; set; }
        public bool invoice_uploaded { get; set; }
        /// <summary>
        /// Kept as text, so it must be parsed before use in arithmetic.
        /// </summary>
        public string fuelPercentage { get; set; }
        public string receiverCompany { get; set; }
        public string destinationCountry { get; set; }
        public string serviceType { get; set; }
        public string ShipmentStatus { get; set; }
        public string ShipmentStatusError { get; set; }
        public bool IsShipmentDelivered { get; set; }
        public string shipmentContents { get; set; }
        public decimal totalCustomValue { get; set; }
        public string destinationOriginal { get; set; }

        /// <summary>
        /// Admin and partner figures follow the same base, vat, fuel and total pattern as carrier,
        /// each total stored independently.
        /// </summary>
        public decimal admin_base { get; set; }
        public decimal admin_vat { get; set; }
        public decimal admin_fuel { get; set; }
        public decimal admin_total { get; set; }
        public decimal partner_base { get; set; }
        public decimal partner_vat { get; set; }
        public decimal partner_fuel { get; set; }
        public decimal partner_total { get; set; }
        public string franchise_name { get; set; }
        public string multisite_name { get; set; }
        /// <summary>
        /// Nullable, so "no credit" (null) stays distinct from a credit of 0.
        /// </summary>
        public decimal? credit_amount { get; set; }
        public decimal? credit_franchisee_amount { get; set; }
    }

    /// <summary>
    /// Wider, flat form of the tracking record, with one column per charge type for each of the
    /// audited, quoted, carrier, admin and partner groups. It shares most of StTracking's field
    /// names but lacks the split address fields. Structs cannot inherit, so it is a separate type,
    /// and moving data between the two means copying property by property.
    /// </summary>
    public struct StTrackingCSV
    {
        public int? ImportTrackingId { get; set; }
        public string id { get; set; }
        public string loginId { get; set; }
        public int reseller_id { get; set; }
        public int? customerId { get; set; }
        public string carrier { get; set; }
        public string accountNo { get; set; }
        public string franchiseNo { get; set; }
        public bool voided { get; set; }
        public string masterTrNo { get; set; }
        public string paymentTransactionId { get; set; }
        public string paymentMethodUsed { get; set; }
        public string paymentMode { get; set; }
        public DateTime BookedinDate { get; set; }
        public string type { get; set; }
        public string pieces { get; set; }
        public string dimensions { get; set; }
        public string shipperContact { get; set; }
        public string ShipperCompany { get; set; }
        public string ShipperPostCode { get; set; }
        public string receiverContact { get; set; }
        public string origin { get; set; }
        public string originCountry { get; set; }
        public string originPhone { get; set; }
        public string originEmail { get; set; }
        public string destination { get; set; }
        public string destinationPhone { get; set; }
        public string destinationEmail { get; set; }
        public string scheduled { get; set; }
        public string insurance { get; set; }
        public bool commercialInvoice { get; set; }
        public string WORef { get; set; }
        public string CustomerRef { get; set; }
        public int? ServiceId { get; set; }
        public bool IsNotesAvailable { get; set; }
        public decimal DimWeight { get; set; }
        public decimal Weight { get; set; }
        public string WeightUnit { get; set; }
        public bool is_thermal_print { get; set; }
        public int? transportation_payer { get; set; }
        public string audited_weight { get; set; }
        public string audited_base { get; set; }
        public string audited_vat { get; set; }
        public string audited_fuel { get; set; }
        /// <summary>
        /// Same object-typed lists as in StTracking; readers must cast before use.
        /// </summary>
        public object audited_charges_list { get; set; }
        public object quoted_charges_list { get; set; }
        public object carrier_charges_list { get; set; }
        public object admin_charges_list { get; set; }
        public object partner_charges_list { get; set; }
        /// <summary>
        /// Per-charge audited amounts, all strings like the other audited fields, so each needs
        /// parsing before it can be added to a decimal.
        /// </summary>
        public string audited_insurance { get; set; }
        public string audited_extareasurcharge { get; set; }
        public string audited_residential_charge { get; set; }
        public string audited_additionalhandlingsurcharge { get; set; }
        public string audited_administrationcharge { get; set; }
        public string audited_largepackagesurcharge { get; set; }
        public string audited_sat_delivery { get; set; }
        public string audited_overmax_size { get; set; }
        public string audited_overmax_weight { get; set; }
        public string audited_overmax_length { get; set; }
        public string audited_address_correction { get; set; }
        public string audited_premium_timed_charge { get; set; }
        public string audited_restricted_destination { get; set; }
        public string audited_exporter_validation { get; set; }
        public string audited_elevated_risk { get; set; }
        public string audited_additional_franchise_markup { get; set; }
        public string audited_additional_franchise_fuel_markup { get; set; }
        public string audited_import_service_charge { get; set; }
        public string audited_chargeback_fees { get; set; }
        public string audited_fourth_party_collection { get; set; }
        public string audited_third_party_collection { get; set; }
        public string audited_congestion_charge { get; set; }
        public string audited_custom_charge { get; set; }
        public string audited_manual_entry { get; set; }
        public string audited_bulk_break_b2b { get; set; }
        public string audited_miscl { get; set; }
        public string audited { get; set; }
        public string customer_invoice_no { get; set; }
        public string carrier_invoice_no { get; set; }
        /// <summary>
        /// Quoted per-charge decimals. This group has fewer columns than the carrier one; for
        /// example, there is no quoted_sat_delivery or quoted_overmax_length, so those charges
        /// cannot be carried in the quoted view.
        /// </summary>
        public decimal quoted_base { get; set; }
        public decimal quoted_vat { get; set; }
        public decimal quoted_fuel { get; set; }
        public decimal quoted_insurance { get; set; }
        public decimal quoted_extareasurcharge { get; set; }
        public decimal quoted_residential_charge { get; set; }
        public decimal quoted_additionalhandlingsurcharge { get; set; }
        public decimal quoted_administrationcharge { get; set; }
        public decimal quoted_largepackagesurcharge { get; set; }
        public decimal quoted_overmax_size { get; set; }
        public decimal quoted_overmax_weight { get; set; }
        public decimal quoted_premium_timed_charge { get; set; }
        public decimal quoted_restricted_destination { get; set; }
        public decimal quoted_exporter_validation { get; set; }
        public decimal quoted_elevated_risk { get; set; }
        public decimal quoted_additional_franchise_markup { get; set; }
        public decimal quoted_additional_franchise_fuel_markup { get; set; }
        public decimal quoted_markup { get; set; }
        public decimal quoted_reseller_markup { get; set; }
        public decimal quoted_reseller_markup_percentage { get; set; }
        public decimal quoted_misc_charge { get; set; }
        /// <summary>
        /// Stored value; nothing in this type sums the quoted columns into it.
        /// </summary>
        public decimal quoted_total { get; set; }
        public string quoted { get; set; }
        public decimal carrier_base { get; set; }
        public decimal carrier_vat { get; set; }
        public decimal carrier_fuel { get; set; }
        public decimal carrier_insurance { get; set; }
        public decimal carrier_extareasurcharge { get; set; }
        public decimal carrier_residential_charge { get; set; }
        public decimal carrier_additionalhandlingsurcharge { get; set; }
        public decimal carrier_administrationcharge { get; set; }
        public decimal carrier_largepackagesurcharge { get; set; }
        public decimal carrier_sat_delivery { get; set; }
        public decimal carrier_overmax_size { get; set; }
        public decimal carrier_overmax_weight { get; set; }
        public decimal carrier_overmax_length { get; set; }
        public decimal carrier_address_correction { get; set; }
        public decimal carrier_premium_timed_charge { get; set; }
        public decimal carrier_restricted_destination { get; set; }
        public decimal carrier_exporter_validation { get; set; }
        public decimal carrier_elevated_risk { get; set; }
        public decimal carrier_import_service_charge { get; set; }
        public decimal carrier_chargeback_fees { get; set; }
        public decimal carrier_fourth_party_collection { get; set; }
        /// <summary>
        /// Another stored decimal among the per-charge columns; carrier_total below is likewise
        /// stored and not derived from it or from the others.
        /// </summary>
        public decimal carrier_misc_charges_total { get; set; }
        public decimal carrier_third_party_collection { get; set; }
        public decimal carrier_congestion_charge { get; set; }
        public decimal carrier_custom_charge { get; set; }
        public decimal carrier_manual_entry { get; set; }
        public decimal carrier_bulk_break_b2b { get; set; }
        public decimal carrier_total { get; set; }
        public bool invoice_uploaded { get; set; }
        public string fuelPercentage { get; set; }
        public string receiverCompany { get; set; }
        public string destinationCountry { get; set; }
        public string serviceType { get; set; }
        public string ShipmentStatus { get; set; }
        public string ShipmentStatusError { get; set; }
        public bool IsShipmentDelivered { get; set; }
        public string shipmentContents { get; set; }
        public decimal totalCustomValue { get; set; }
        public string destinationOriginal { get; set; }
        /// <summary>
        /// Admin per-charge columns. Like the partner ones, they carry more charge types than the
        /// quoted group, including chargeback, collection and manual-entry amounts.
        /// </summary>
        public decimal admin_misc_charge { get; set; }
        public decimal admin_chargeback_fees { get; set; }
        public decimal admin_third_party_collection { get; set; }
        public decimal admin_fourth_party_collection { get; set; }
        public decimal admin_import_service_charge { get; set; }
        public decimal admin_congestion_charge { get; set; }
        public decimal admin_custom_charge { get; set; }
        public decimal admin_manual_entry { get; set; }
        public decimal admin_bulk_break_b2b { get; set; }
        public decimal admin_overmax_length { get; set; }
        public decimal admin_address_correction { get; set; }

        public decimal admin_base { get; set; }
        public decimal admin_vat { get; set; }
        public decimal admin_fuel { get; set; }
        public decimal admin_insurance { get; set; }
        public decimal admin_extareasurcharge { get; set; }
        public decimal admin_residential_charge { get; set; }
        public decimal admin_additionalhandlingsurcharge { get; set; }
        public decimal admin_administrationcharge { get; set; }
        public decimal admin_largepackagesurcharge { get; set; }
        public decimal admin_overmax_size { get; set; }
        public decimal admin_overmax_weight { get; set; }
        public decimal admin_premium_timed_charge { get; set; }
        public decimal admin_restricted_destination { get; set; }
        public decimal admin_exporter_validation { get; set; }
        public decimal admin_elevated_risk { get; set; }
        public decimal admin_total { get; set; }
        public decimal partner_base { get; set; }
        public decimal partner_vat { get; set; }
        public decimal partner_fuel { get; set; }
        public decimal partner_insurance { get; set; }
        public decimal partner_extareasurcharge { get; set; }
        public decimal partner_residential_charge { get; set; }
        public decimal partner_additionalhandlingsurcharge { get; set; }
        public decimal partner_administrationcharge { get; set; }
        public decimal partner_largepackagesurcharge { get; set; }
        public decimal partner_overmax_size { get; set; }
        public decimal partner_overmax_weight { get; set; }
        public decimal partner_premium_timed_charge { get; set; }
        public decimal partner_restricted_destination { get; set; }
        public decimal partner_exporter_validation { get; set; }
        public decimal partner_elevated_risk { get; set; }
        /// <summary>
        /// partner_import_service and partner_import_service_charge further down are two separate
        /// properties; setting one does not set the other.
        /// </summary>
        public decimal partner_import_service { get; set; }
        public decimal partner_misc_charge { get; set; }
        public decimal partner_chargeback_fees { get; set; }
        public decimal partner_fourth_party_collection { get; set; }
        public decimal partner_third_party_collection { get; set; }
        public decimal partner_import_service_charge { get; set; }
        public decimal partner_congestion_charge { get; set; }
        public decimal partner_custom_charge { get; set; }
        public decimal partner_manual_entry { get; set; }
        public decimal partner_bulk_break_b2b { get; set; }
        public decimal partner_overmax_length { get; set; }
        public decimal partner_address_correction { get; set; }
        public decimal partner_total { get; set; }
        public string franchise_name { get; set; }
        public string multisite_name { get; set; }
        /// <summary>
        /// Nullable like in StTracking, keeping "no credit" apart from 0.
        /// </summary>
        public decimal? credit_amount { get; set; }
        public decimal? credit_franchisee_amount { get; set; }
    }

    /// <summary>
    /// Row shape for DPD dispatch listings. Here BookedinDate and Pieces are strings, unlike the
    /// DateTime BookedinDate in StTracking, so moving a date between them needs formatting or
    /// parsing.
    /// </summary>
    public struct StDPDDispatch
    {
        public int Id { get; set; }
        public string MasterTrackingNo { get; set; }
        public string Origin { get; set; }
        public string Destination { get; set; }
        public string BookedinDate { get; set; }
        public string Pieces { get; set; }
        public decimal DimWeight { get; set; }
        public decimal Weight { get; set; }
        public string WeightUnit { get; set; }
        public string ShipperCompany { get; set; }
        public string ShipperContact  { get; set; }
        public string DestinationCountry { get; set; }
        public string ReceiverCompany { get; set; }
        public string ReceiverContact { get; set; }
    }

    /// <summary>
    /// Event and status codes matched against carrier tracking data. These are public static string
    /// fields, not const or readonly, so any code in the process can reassign them, and the new
    /// value is seen everywhere.
    /// </summary>
    public static class TrackingEventCodes
    {
        public static string FedExDelivered = "DL";
        public static string FedExOutForDelivery = "OD";
        public static string FedExPickedUp = "PU";
        /// <summary>
        /// TNT has two values: a status text and a separate status code, for matching against
        /// whichever one the data carries.
        /// </summary>
        public static string TNTDelivered = "Delivered";
        public static string TNTDeliveredStatusCode = "DD";
    }

    /// <summary>
    /// Imported quote line with every value as a string, including Rate. A caller must parse Rate
    /// itself, and no numeric check happens here.
    /// </summary>
    public struct ImportQuote
    {
        public string ServiceName { get; set; }
         public string ServiceTypeName { get; set; }
        /// <summary>
        /// Service id and service type code travel together in one string; nothing here splits
        /// them.
        /// </summary>
        public string ServiceId_ServiceTypeCode { get; set; }
        public string PackageType { get; set; }
        public string Rate { get; set; }

    }
    /// <summary>
    /// Service entry for display whose name is forced to a fixed carrier label for known codes.
    /// Because the name setter reads code at the moment of assignment, code must be set before
    /// name. If name is set first, code is still null, so the given value is kept, and setting code
    /// later does not recompute it.
    /// </summary>
    public struct ServicesForDisplay {
        public string code { get; set; }
        public int id { get; set; }
        public string actual_name { get; set; }
        /// <summary>
        /// Public backing field; writing it directly skips the code mapping in the setter below.
        /// </summary>
        public string _name;
        /// <summary>
        /// The getter only returns what the setter or a direct write to _name stored; it never
        /// looks at code.
        /// </summary>
        public string name {
            get
            {
                return _name;
            }
            // Maps code to a label and ignores value for listed codes. Example: code "7" with
            // value "Express" stores "UPS", and code "20" stores "DHL PARCEL". Code "99" or a null
            // code falls to default and stores the value as given.
            set
            {  switch (code)
                {
                    case "2":
                    case "7":
                        _name = "ups".ToUpper();
                        break;
                    case "3":
                    case "6":
                        _name = "dhl".ToUpper();
                        break;
                    case "8":
                    case "5":
                        _name = "tnt".ToUpper();
                        break;
                    case "1":
                        _name = "fedex".ToUpper();
                        break;
                    case "11":
                        _name = "dpd".ToUpper();
                        break;
                    case "20":
                    case "17":
                        _name = "dhl parcel".ToUpper();
                        break;
                    case "25":
                        _name = "ups freight".ToUpper();
                        break;
                    case "27":
                    case "28":
                        _name = "sf express".ToUpper();
                        break;
                    case "29":
                        _name = "dxexpress".ToUpper();
                        break;
                    // Unlisted codes keep the caller's value unchanged, including null.
                    default:
                        _name = value;
                        break;
                }
            } }
    }
    /// <summary>
    /// Name/code pair for a transportation payer choice. It has the same shape as CollectionOption
    /// and LocationPickUp, but being distinct types, values must be copied field by field between
    /// them.
    /// </summary>
    public struct TransportationPayor
    {
       
        public string name { get; set; }
        public string code { get; set; }
    }
    public struct CollectionOption
    {
       
        public string name { get; set; }
        public string code { get; set; }
    }
    public struct LocationPickUp
    {
    
        public string name { get; set; }
        public string code { get; set; }
    }

    /// <summary>
    /// Holds the EEI filing charge as a compile-time constant.
    /// </summary>
    public struct EEIFiling
    {
        /// <summary>
        /// Being const, any other assembly that uses this keeps the value it was built with until
        /// rebuilt. The M suffix makes the literal a decimal.
        /// </summary>
        public const decimal EEIFilingCharge = 10M;
    }
}

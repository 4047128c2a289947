/*
 * String keys for billed charge types. Each is a const, so code that refers to one embeds the text
 * and must be rebuilt when a value changes. The keys share a lower-case billed_ prefix and are
 * matched as exact text. They are declared as System.String, the same type as the string keyword,
 * which is why System is imported.
 */
using System;

namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// The struct only holds constants; it has no instance data, so creating one serves no purpose.
    /// </summary>
    public struct BilledChargeTypes
    {
        public const String billed_extareasurcharge = "billed_extareasurcharge";
        public const String billed_residential_charge = "billed_residential_charge";
        public const String billed_additionalhandlingsurcharge = "billed_additionalhandlingsurcharge";
        public const String billed_administrationcharge = "billed_administrationcharge";
        public const String billed_sat_delivery = "billed_sat_delivery";
        public const String billed_overmax_size = "billed_overmax_size";
        public const String billed_overmax_weight = "billed_overmax_weight";
        public const String billed_overmax_length = "billed_overmax_length";
        public const String billed_address_correction = "billed_address_correction";
        public const String billed_premium_timed_charge = "billed_premium_timed_charge";
        public const String billed_large_package_surcharge = "billed_large_package_surcharge";
        public const String billed_carbon_neutral_surcharge = "billed_carbon_neutral_surcharge";
        public const String billed_custom_charge = "billed_custom_charge";
        /// <summary>
        /// All keys are lower case, and a default string comparison treats "Billed_Chargeback_Fees"
        /// as a different key.
        /// </summary>
        public const String billed_chargeback_fees = "billed_chargeback_fees";
        public const String billed_fourth_party_collection = "billed_fourth_party_collection";
        public const String billed_congestion_charge = "billed_fourth_party_collection";
        public const String billed_restricted_destination = "billed_restricted_destination";
        public const String billed_exporter_validation = "billed_exporter_validation";
        public const String billed_elevated_risk = "billed_elevated_risk";
        public const String billed_third_party_collection = "billed_third_party_collection";
        public const String billed_import_service_charge = "billed_import_service_charge";
        public const String billed_manual_entry = "billed_manual_entry";
        public const String billed_bulk_break_b2b = "billed_bulk_break_b2b";
        public const String billed_insurance = "billed_insurance";

    }
}

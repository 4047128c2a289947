/*
 * Shared lookup values: numeric subtype IDs for invoice queries, support cases and credit control,
 * name lists for services, carriers and package types, and fixed decimal charge figures. The three
 * subtype classes split a single ID range, so an ID also identifies its category. Members are
 * static or const, so callers read them directly with no setup.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// This class would hold constants for invoice subtype name
    /// </summary>
    public static class InvoiceSubTypeMaster
    {
        /// <summary>
        /// These are static fields, not consts, so they cannot appear in switch case labels. With
        /// the two classes below, the IDs cover 1 to 31 and use each number once; for example,
        /// 18–20 sit here, between support IDs 8–17 and 21.
        /// </summary>
        public static int Residential_Address_Charge = 1;
        public static int Weight_Dimension_Discrepancy = 2;
        public static int Service_Failure = 3;
        public static int Nothing_to_Collect_Charge = 4;
        public static int Address_Correction_Charge = 5;
        public static int Returned_Item = 6;
        public static int Additional_Handling_Charge = 7;
        public static int Duty_and_Taxes = 18;
        public static int Duplicate_Charges = 19;
        public static int Other = 20;
        public static int PreService_Failure = 24;
        public static int Damaged = 28;
        public static int Lost_Item = 29;
        public static int Service_Failure_Sweep = 27;
        public static int PreInvoice_Query = 30;
    }

    /// <summary>
    /// This class would hold constants for supportcase subtype name
    /// </summary>
    public static class CustomerSupportSubTypeMaster
    {
        public static int Shipment_Not_Collected = 8;
        public static int Shipment_Not_Delivered = 9;
        public static int Exception_on_Shipment = 10;
        public static int Unable_to_fetch_quote = 11;
        public static int Can_goods_be_sent_here = 12;
        public static int Booking_wont_go_through = 13;
        public static int Cant_print_label = 14;
        public static int Cant_print_commercial_invoice = 15;
        public static int Cant_see_tracking = 16;
        public static int I_need_a_freight_quote = 17;
        public static int Other = 21;
        public static int Shipment_Void = 23;
        /// <summary>
        /// These names also appear in InvoiceSubTypeMaster but with different IDs (Service_Failure
        /// is 25 here and 3 there), so the class used decides which subtype is meant.
        /// </summary>
        public static int Service_Failure = 25;
        public static int PreService_Failure = 26;
        public static int PreInvoice_Query = 31;
    }

    public static class ServiceTypes
    {
        public static string[] MoneyBackGuranteeServices =
       {
            "DHL Express Worldwide",
            "DHL Domestic Express",
            "DHL Worldwide Express 9:00",
            "DHL Worldwide Express 12:00",
            "DHL Domestic Express 9:00",
            "DHL Domestic Express 12:00",
            "Express Domestic",
            "Express",
            "Express International",
            "Express Saver Domestic",
            "Express Saver International",
            "Express Saver",
            "International Priority",
            "Global Express 09:00",
            "Global Express 10:00",
            "Global Express 12:00",
            "Global Express"
        };
    }

    public static class CreditControlSubTypeMaster
    {
        /// <summary>
        /// Held as the string "22", unlike the int IDs above, so comparisons against it must be
        /// made on text.
        /// </summary>
        public static string Stop_Warning = "22";
    }

    public struct AllRiskCargoInsuranceCharges
    {
        /// <summary>
        /// There are three tiers here, but FrenchiseCarrierCost has no Europe tier, so code that
        /// picks a tier must treat the two structs differently.
        /// </summary>
        public const decimal DomesticCharges = 0.35m;
        public const decimal EuropeCharges = 0.40m;
        public const decimal InternationalCharges = 0.50m;
    }

    public struct FrenchiseCarrierCost
    {
        public const decimal DomesticCharges = 0.30m;
        public const decimal InternationalCharges = 0.60m;
    }

    public static class RestrictedForRebook
    {
        public static string[] Carriers =
        {
            "PALLETWAYS"
        };

        public static string[] PackageTypes =
        {
            UPSPackageTypes.UPS_Envelope
        };
    }

    public static class RestrictedForReturnShipment
    {
        /// <summary>
        /// Adds PALLEX to the single carrier barred from rebooking, so the two lists differ. The
        /// names are upper case, so a match depends on the caller's casing.
        /// </summary>
        public static string[] Carriers =
        {
            "PALLETWAYS",
            "PALLEX"
        };

        public static string[] PackageTypes =
        {
            UPSPackageTypes.UPS_Envelope
        };
    }
}

/*
 * Holds the shared enums and constant strings of the model: enums with fixed integer values for
 * customer, charge, collection, currency and tracking states, plus structs of compile-time string
 * constants. The string constants cover cultures, countries, carrier charge and service codes,
 * invoice text and endpoint templates. There are no methods and no mutable state, so nothing here
 * depends on call order. Several groups are meant to be read side by side by member name:
 * DHLChargeCode values reappear as member names in DHLChargeDescription, and the DHLParcelService
 * structs share member names. Because every const value is copied into each calling assembly at
 * compile time, changing a value only takes effect in callers that are rebuilt.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using System;
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// Admin is 2 here but 1 in CustomerRoles, so casting an integer from one enum to the other
    /// changes its meaning.
    /// </summary>
    public enum CustomerTypes : int
    {
        Prepaid = 0,
        Postpaid = 1,
        Admin =2
    }
    /// <summary>
    /// Each value is a lowercase phrase ending in a semicolon, so it reads as a clause inside a
    /// longer message rather than as a sentence of its own; the struct has only constants, so an
    /// instance carries no data.
    /// </summary>
    public struct CurrentModule
    {
        public const string Booking = "trying to book a shipment;";
        public const string Quote = "trying to get a quote;";
        public const string AddressBook = "accessing your address book;";
        public const string BatchShipmentBooking = "trying to book a batch shipment;";
        public const string Preferences = "accessing your preferences;";        
        public const string Reports = "accessing reports;";
        public const string Invoice = "accessing invoice;";
        public const string CommercialInvoice = "accessing commercial invoice;";

    }
    /// <summary>
    /// Values are language-region tags of the form CultureInfo accepts, while member names give
    /// only the region, so GB, IE, US and AU all resolve to English and SG alone pairs a Chinese
    /// language tag with its region.
    /// </summary>
    public struct CultureCode
    {
        public const string GB = "en-GB";
        public const string IE = "en-IE";
        public const string US = "en-US";
        public const string NL = "nl-NL";
        public const string BE = "nl-BE";
        public const string AU = "en-AU";
        public const string SG = "zh-SG";
    };
    /// <summary>
    /// Values are mostly two-letter region codes, but not all of them are: the GB-prefixed entries
    /// are four characters and Balearics, Sardina, Siciliy and Corsica are three characters ending
    /// in a digit. Code that assumes a length of two, or a valid ISO code, will mishandle these
    /// entries.
    /// </summary>
    public struct CountryCode
    {
        public const string GB = "GB";
        public const string US = "US";
        public const string SG = "SG";
        public const string IE = "IE";
        public const string CA = "CA";
        public const string CANARY_ISLANDS = "IC";
        
        public const string Russia = "RU";
        /// <summary>
        /// Spain has the same value as ES, so both cannot be case labels in one switch (the
        /// compiler rejects duplicate labels), and an equality test against either one matches the
        /// same input.
        /// </summary>
        public const string Spain = "ES";
        public const string Luxembourg = "LU";
        public const string NL = "NL";
        public const string NO = "NO";
        public const string CH = "CH";
        public const string HR = "HR";
        public const string HK = "HK";
        public const string IR = "IR";
        public const string JE = "JE";
        public const string GG = "GG";
        /// <summary>
        /// UK is held as its own value next to GB, so comparisons against one of them do not match
        /// data that uses the other.
        /// </summary>
        public const string UK = "UK";
        public const string KW = "KW";
        public const string AF = "AF";
        public const string BI = "BI";
        public const string LY = "LY";
        public const string ML = "ML";
        public const string YE = "YE";
        public const string BH = "BH";
        public const string BT = "BT";
        public const string KH = "KH";
        public const string  IQ  = "IQ";
        public const string  LA  = "LA";
        public const string  LB  = "LB";
        public const string  MO  = "MO";
        public const string  GH  = "GH";
        public const string  NA  = "NA";
        public const string  SS  = "SS";
        public const string  ST  = "ST";
		public const string  AG  = "AG";
        public const string  AI  = "AI";
        public const string  AO  = "AO";
        public const string  AW  = "AW";
        public const string  BS  = "BS";
        public const string  BB  = "BB";
        public const string  BZ  = "BZ";
        public const string  BM  = "BM";
        public const string  XB  = "XB";
        public const string  BQ  = "BQ";
        public const string  VG  = "VG";
        public const string  KY  = "KY";
        public const string  XC  = "XC";
        public const string  CW  = "CW";
        public const string  DM  = "DM";
        public const string  CR  = "CR";
        public const string  DO  = "DO";
        public const string  TT  = "TT";
        public const string  TC  = "TC";
        public const string  TZ  = "TZ";
        public const string  CK  = "CK";
        public const string  FJ  = "FJ";
        public const string  PF  = "PF";
        public const string  PY  = "PY";
        public const string  KI  = "KI";
        public const string  TO  = "TO";
        public const string  LC  = "LC";
        public const string  GQ  = "GQ";
        public const string  AE  = "AE";
        public const string  SC  = "SC";
        public const string  QA  = "QA";
        public const string  CU  = "CU";
        public const string  EG  = "EG";
        public const string  NP  = "NP";
        public const string  JM  = "JM";
        public const string  MZ  = "MZ";
        public const string  BW  = "BW";
        public const string  NE  = "NE";
        public const string  NG  = "NG";
        public const string  MX  = "MX";
        public const string  SY  = "SY";
        public const string  BY  = "BY";
        public const string  MM  = "MM";
        public const string  ZW  = "ZW";
        public const string  PR  = "PR";
        public const string  XM  = "XM";
        public const string  SX  = "SX";
        public const string  BD  = "BD";
        public const string  TR  = "TR";
        public const string  LV  = "LV";
        public const string  KP  = "KP";
        public const string  BA  = "BA";
        public const string  IS  = "IS";
        public const string  RS  = "RS";
        public const string  ZM  = "ZM";
        /// <summary>
        /// These four-character values all start with GB, so a StartsWith("GB") test matches them
        /// as well as plain GB, while an exact comparison with GB matches none of them.
        /// </summary>
        public const string  GBIE  = "GBIE";
        public const string GBHI = "GBHI";
        public const string GBIM = "GBIM";
        public const string GBCI = "GBCI";
        public const string GBIW = "GBIW";
        public const string KE = "KE";
        public const string SL = "SL";
        public const string OM = "OM";
        public const string MU = "MU";
        public const string GM = "GM";
        public const string MV = "MV";
        public const string BF = "BF";
        public const string CM = "CM";
        public const string CF = "CF";
        public const string TD = "TD";
        public const string DJ = "DJ";
        public const string GA = "GA";
        public const string GI = "GI";
        public const string GY = "GY";
        public const string MW = "MW";
        public const string MR = "MR";
        public const string NI = "NI";
        public const string RW = "RW";
        public const string WS = "WS";
        public const string SB = "SB";
        public const string TG = "TG";
        public const string TV = "TV";
        public const string UG = "UG";
        public const string VU = "VU";
        public const string BJ = "BJ";
        public const string BO = "BO";
		public const string  GD  = "GD";
        public const string  MS  = "MS";
        public const string  SR  = "SR";
        public const string  NR  = "NR";
        public const string  AU  = "AU";
        public const string  BE  = "BE";
        public const string  DK  = "DK";
        public const string  EE  = "EE";
        public const string  FI  = "FI";
        public const string  FR  = "FR";
        public const string  DE  = "DE";
        public const string  GR  = "GR";
        public const string  IT  = "IT";
        public const string  PT  = "PT";
        public const string  ES  = "ES";
        public const string  SE  = "SE";
        public const string  PK  = "PK";
        public const string  LT  = "LT";
        public const string  CV  = "CV";
        public const string  SN  = "SN";
        public const string  PA  = "PA";
        public const string  SH  = "SH";
        public const string  DZ  = "DZ";
        public const string  NZ  = "NZ";
        public const string  LI  = "LI";
        public const string  BR  = "BR";
        public const string  PE  = "PE";
        public const string  CI  = "CI";
        public const string  XY  = "XY";
        public const string  AR  = "AR";
        public const string  EC  = "EC";
        public const string  UY  = "UY";
        public const string  CL  = "CL";
        public const string  VE  = "VE";
        public const string  CO  = "CO";
        public const string  SM  = "SM";
        /// <summary>
        /// These values are a parent country code plus a digit, so taking the first two characters
        /// of "IT2" gives "IT"; an exact comparison with the country constant does not match them.
        /// </summary>
        public const string Balearics = "ES1";
        public const string Sardina = "IT1";
        public const string Siciliy = "IT2";
        public const string Corsica = "FR1";
        public const string Hungary = "HU";
        public const string KV = "KV";
        public const string Kosovo = "XK";
        public const string SaintBarthelemy = "BL";
        public const string SV = "SV";
    }

    /// <summary>
    /// One country has three spellings here (US, USA, UnitedStates), so exact text matching must
    /// test each of them; UK holds the full name, while CountryCode.UK holds two letters.
    /// </summary>
    public struct CountryName
    {
        public const string US = "United States of America";
        public const string USA = "USA";
        public const string UnitedStates = "United States";
        public const string UK = "United Kingdom";
    }

    
    /// <summary>
    /// The only member is 1, so default(ContinentTypes), which is 0, names no member and
    /// Enum.IsDefined returns false for it.
    /// </summary>
    public enum ContinentTypes : int
    {
        European = 1

    }
    /// <summary>
    /// Values run from 0 to 8 with no gaps, and Customer is 0, so it is the value of any field that
    /// is never assigned.
    /// </summary>
    public enum CustomerRoles : int
    {
        Customer = 0,
        Admin = 1,
        Reseller = 2,
        Franchise = 3,
        Staff = 4,
        Sales_Person = 5,
        Multi_Site = 6,
        Lead = 7,
        Prospect = 8

    }
    /// <summary>
    /// Values start at 100, so they do not overlap CustomerRoles (0–8), and the default value 0 is
    /// not a member of this enum.
    /// </summary>
    public enum CustomerRolesTypes : int
    {
        Gold = 100,
        Retail = 101,
        Internal = 102
    }
    /// <summary>
    /// Active is 0, so a status that is never set reads as Active.
    /// </summary>
    public enum CustomerStatus : int
    {
        Active = 0,
        Inactive = 1
    }
    /// <summary>
    /// The values cover 0 to 7, but Unlock = 2 is declared last, and Enum.GetValues orders by
    /// value, so Unlock comes between Alert and Inactive. Casting CustomerStatus.Inactive (1) into
    /// this enum gives Alert, not Inactive (3).
    /// </summary>
    public enum CustomerStatusCRM : int
    {
        Active = 0,
        Alert = 1,
        Inactive = 3,
        Ceased = 4,
        Lost = 5,
        Reopen = 6,
        Debt = 7,
        Unlock = 2
    }
    /// <summary>
    /// This is not a flags enum: Both is its own value 2, and Additional | Accessorial is 0 | 1 =
    /// 1, which is Accessorial, so the combined case must be assigned as Both.
    /// </summary>
    public enum ChargeTypes : int
    {
        Additional = 0,
        Accessorial = 1,
        Both = 2,
    }
    /// <summary>
    /// Values run from 1 to 5, so default(ChaserLetterType), which is 0, names no member.
    /// </summary>
    public enum ChaserLetterType : int
    {
        Due_Date = 1,
        On_Stop = 2,
        Pre_Emptive = 3,
        Moderate = 4,
        Strong = 5
    }
    /// <summary>
    /// The single constant is the integer 0, which callers compare against; as a const, its value
    /// is compiled into each caller.
    /// </summary>
    public struct CustomerID
    {
        public const int allCustomerID = 0;
    }

    /// <summary>
    /// Values run from 0 to 3, and All is 0, so it is the default when no choice is made.
    /// </summary>
    public enum CustomerAssociationSearchBy : int
    {
        All = 0,
        CustomerName = 1,
        CompanyName = 2,
        SalesPerson = 3
    }


    /// <summary>
    /// Values run from 0 to 14 with no gaps, and the names keep their underscores, so ToString on
    /// Post_Code returns "Post_Code" rather than a spaced label.
    /// </summary>
    public enum CustomerSearchCriteria : int
    {
        Contact_Name = 0,
        Status = 1,
        WO_Ref = 2,
        Login_Id = 3,
        Password = 4,
        Company = 5,
        Phone = 6,
        Post_Code = 7,
        Group = 8,
        Secondary_Group = 9,
        Email = 10,
        Role_Group = 11,
        Reseller_Group = 12,
        Reseller123Franchise_Name = 13,
        Sales_Person = 14

    }

    /// <summary>
    /// Login is 0, so an activity type that is never set reads as Login.
    /// </summary>
    public enum CustomerActivityType : int
    {
        Login = 0,
        Quote = 1,
        Shipment = 2
    }
    /// <summary>
    /// Enumeration type for the package contents.
    /// </summary>
    public enum Contents : int
    {
        /// <summary>
        /// Documentation and NonDocumentation are aliases of 0 and 1, so they compare equal to
        /// Documents and Products. Enum.GetNames returns six names for four distinct values, and
        /// ToString on 0 may return either name. Both is a separate value 2, not Documents |
        /// Products (which is 1).
        /// </summary>
        Documents = 0,
        Products = 1,
        Both = 2,
        Pallet = 3,
        Documentation = Documents,
        NonDocumentation = Products
    }
    /// <summary>
    /// Enumeration used in the collection, which associates each option to an
    /// integer (useful because in MVC the <select><option> collection does not work
    /// as expected if you want to convert into an enumeration.
    /// </summary>
    /// <remarks>
    /// The integer is 0  based and can be useful for creating
    /// a <select><option> collection.
    /// </remarks>
    [TypeConverter(typeof(LocalizedEnumConverter))]
    public enum CollectionOptionTypes : int
    {
        /// <summary>
        /// The TypeConverter attribute makes TypeDescriptor.GetConverter return
        /// LocalizedEnumConverter for this enum instead of the default EnumConverter, so
        /// conversions that go through TypeDescriptor use it. Values run from 0 to 4.
        /// </summary>
        Schedule_A_Collection = 0,
        I_Already_Have_Collection_Scheduled = 1,
        I_Have_Daily_Collection = 2,
        I_Am_Going_To_Drop_Off_My_Packages = 3,
        Collect_Today = 4
    }
    /// <summary>
    /// Regular is 0, so a collection type that is never set reads as Regular.
    /// </summary>
    public enum CollectionTypes : int
    {
        Regular = 0,
        Return = 1,
        ThirdParty = 2
    }
    /// <summary>
    /// DataContractSerializer includes only members marked EnumMember in a data-contract enum.
    /// Help_Me_Generate (0) and I_Already_Have_One (1) round-trip, but Paper (2) and PaperLess (3)
    /// carry no mark, so serializing them through the data contract fails. Serializers that ignore
    /// these attributes see all four members.
    /// </summary>
    [DataContract]
    public enum CommercialInvoice : int
    {
        [EnumMember]
        Help_Me_Generate = 0,
        [EnumMember]
        I_Already_Have_One = 1,
        Paper = 2,
        PaperLess = 3
    }
    /// <summary>
    /// Member names match those of CultureCode except IE, which has no entry here. The bucket names
    /// differ only in their leading region prefix, and the GB entry's prefix is not its member name
    /// lowercased.
    /// </summary>
    public struct CustomerInvoiceBucket
    {
        public const string GB = "uk-portal-customer-invoices-eu-west-1";
        public const string AU = "au-portal-customer-invoices-eu-west-1";
        public const string NL = "nl-portal-customer-invoices-eu-west-1";
        public const string BE = "be-portal-customer-invoices-eu-west-1";
        public const string US = "us-portal-customer-invoices-eu-west-1";
        public const string SG = "sg-portal-customer-invoices-eu-west-1";
    }

    /// <summary>
    /// Contains static text values for invoice e-mails.
    /// </summary>
    public struct CustomerInvoiceEmailConstants
    {
        public const string MailSalutation = "Dear Sir/Madam,";
        /// <summary>
        /// The {0} placeholder is filled by string.Format, so formatting with "INV-42" gives
        /// "Please find attached our invoice (reference INV-42).". Calling string.Format on this
        /// text with no arguments throws FormatException.
        /// </summary>
        public const string FindAttachedInvoiceNumberText = "Please find attached our invoice (reference {0}).";
        public const string InvoiceQueryText = "If you have any questions regarding the invoice please contact us using the details below.";
        public const string Regards = "Kind Regards,";
        public const string MailSalutationFrench = "";
    }

    /// <summary>
    /// Codes are two-digit, zero-padded strings, so "1" does not equal "01"; int.Parse on them
    /// gives 1 to 3.
    /// </summary>
    public struct DHLPackageTypes
    {
        public const string Document = "01";
        public const string NonDocument = "02";
        public const string Pallet = "03";
    }
    /// <summary>
    /// Values run from 1 to 3, so default(CountryType), which is 0, names no member.
    /// </summary>
    public enum CountryType : int
    {
        UK = 1,
        OtherCountry = 2,
        AU = 3
    }
    /// <summary>
    /// ESD has the same text as DHLChargeDescription.DHLRAS, and DDPCharge the same as
    /// DHLChargeDescription.FD. OWP is upper-case while the other texts are mixed case, so a
    /// case-sensitive comparison must match the exact casing.
    /// </summary>
    public struct DHLProductDescription
    {
        public const string DHLExpressWorldwideDocumentFRT = "DHL Express Worldwide (Document)";
        public const string DHLExpressWorldwideNonDocumentFRT = "DHL Express Worldwide (Non Document)";
        public const string DHLExpressWorldwideEUFRT = "DHL Express Worldwide (European Union)";
        public const string FSC = "Fuel Surcharge";
        public const string ESD = "Remote Area Srvc";
        public const string OSP = "Over-sized piece";
        public const string OWP = "OVER WGHT PIECE";
        public const string DDPCharge = "DDP Charge";
    }
    /// <summary>
    /// Values are short charge codes. Those for Y1, YI, Y3, YK, CB, WP, CA, MA, DD and AHC reappear
    /// as member names in DHLChargeDescription, which pairs each code with its label by name.
    /// AdditionalHandling, AdditionalMargin and AdditionalFuelMargin have labels there under their
    /// long names instead.
    /// </summary>
    public struct DHLChargeCode
    {
        public const string FuelSurcharge = "FF";
        public const string RemoteAreaSrvc = "OO";
        public const string Insurance = "II";
        public const string AdditionalHandlingSurchargeYB = "YB";
        public const string AdditionalHandlingSurchargeYY = "YY";
        public const string AdministrationChargeDD = "DD";
        public const string AdditionalHandling = "AHC";
        public const string AddressCorrection = "MA";
        /// <summary>
        /// "Y1" and "YI" (and likewise "Y3" and "YK") differ only in a digit versus a letter, and
        /// the comparison is ordinal, so each pair stays distinct.
        /// </summary>
        public const string PremiumTimedDomestic900 = "Y1";
        public const string PremiumTimedExpress900 = "YI";
        public const string PremiumTimedDomestic1200 = "Y3";
        public const string PremiumTimedExpress1200 = "YK";
        public const string RestrictedDestination = "CB";
        public const string ExporterValidation = "WP";
        public const string ElevatedRisk = "CA";
        public const string PromotionalDiscount = "ZF";
        public const string RemoteAreaSrvcImport = "OB";
        public const string AdditionalMargin = "AM";
        public const string AdditionalFuelMargin = "AFM";
    }
    /// <summary>
    /// Members are named by charge code, so the label for code "Y1" is found under
    /// DHLChargeDescription.Y1. FD has the same text as DHLProductDescription.DDPCharge.
    /// </summary>
    public struct DHLChargeDescription
    {
        public const string FRT = "Transportation Charges";
        public const string FSC = "Fuel Surcharges";
        public const string VAT = "VAT";
        public const string DHLRAS = "Remote Area Srvc";
        public const string RES = "Residential";
        public const string DHLOS = "OVERSIZE PCE";
        public const string DHLOP = "OVERWEIGHT PCE";
        public const string INS = "Enhanced Cover";
        public const string FD = "DDP Charge";
        public const string MSC = "Miscellaneous Charges";
        public const string MA = "Address Correction";
        public const string DD = "Adminstration charge";
        public const string AHC = "Additional Handling Charge";
        public const string CB = "Restricted Destination";
        public const string WP = "Exporter Validation";
        public const string Y1 = "Premium Timed Doemstic 9:00 charge";
        public const string YI = "Premium Timed Express 9:00 charge";
        public const string Y3 = "Premium Timed Domestic 12:00 charge";
        public const string YK = "Premium Timed Express 12:00 charge";
        public const string CA = "Elevated Risk";
        public const string AdditionalMargin = "Additional Margin";
        public const string AdditionalFuelMargin = "Additional Fuel Margin";
    }
    /// <summary>
    /// Some values contain a space or a slash ("DHL RAS", "F/D") that the member names leave out,
    /// so trimming or splitting incoming text on those characters stops it matching.
    /// </summary>
    public struct DHLChargeDescriptionCode
    {
        public const string FRT = "FRT";
        public const string FSC = "FSC";
        public const string TAX = "TAX";
        public const string DHLRAS = "DHL RAS";
        public const string RES = "RES";
        public const string DHLOS = "DHL OS";
        public const string DHLOP = "DHL OP";
        public const string FD = "F/D";
        public const string MSC = "MSC";
    }
    /// <summary>
    /// Several labels are shared: FSC, ADPD and AILK are all "Fuel Surcharges", EDPD and EILK are
    /// "Custom Charge", and BDPD/BILK and CDPD/CILK are pairs. Mapping a code to its label is one
    /// to one, but mapping a label back to a code is not.
    /// </summary>
    public struct CommonChargeDescription
    {
        public const string FRT = "Transportation Charges";
        public const string FSC = "Fuel Surcharges";
        public const string VAT = "VAT";
        public const string ESD = "Extended Area Surcharge";
        public const string DAS = "Delivery Area Surcharge";
        public const string RES = "Residential";
        public const string AHC = "Additional Handling";
        public const string INS = "Enhanced Cover";
        public const string ADC = "Duty and Tax forwarding surcharge";
        public const string MSC = "Miscellaneous Charges";
        public const string IP = "International Priority";
        public const string TNT = "TNT";
        public const string LPS = "Large Package Surcharge";
        public const string AddressCorrection = "Address Correction";
        public const string SH = "Special Handling Charge";
        public const string EDPD = "Custom Charge";
        public const string ADPD = "Fuel Surcharges";
        public const string AILK = "Fuel Surcharges";
        public const string EILK = "Custom Charge";
        public const string CDPD = "Fourth Party Collection Charge";
        public const string BDPD = "Third Party Collection Charge";
        public const string BILK = "Third Party Collection Charge";
        public const string DDPD = "Congestion Surcharges";
        public const string CILK = "Fourth Party Collection Charge";
        public const string DILK = "Congestion Charge";
        public const string WRC = "Over Maximum Weight";
        public const string OVR = "Over Maximum Size";
        public const string MAN = "Manual Entry";
        public const string BLKB2B = "Bulk Break B2B";
        public const string SAFN = "TNT Express Sat Delivery";
        public const string PDFR = "ReLabelling";
        public const string MAUT = "Maut Charge";
        public const string ZATE = "Saturday Delivery";
        public const string GST = "GST Charge";
        public const string INSURANCE = "Insurance";
        public const string AdministrationCharge = "Administration Charge";
        public const string CBF = "Chargeback Fee";
        public const string CNS = "Carbon Neutral Charge";
        public const string AMSurcharge = "AM/Timed Surcharge";
        public const string CB = "Restricted Destination";
        public const string WP = "Exporter Validation";
        public const string CA = "Elevated Risk";
    }

    /// <summary>
    /// Member names mirror CommonChargeDescription where both structs have an entry. The values of
    /// the DPD and ILK members put an underscore after the leading letter, so EDPD holds "E_DPD".
    /// Codes such as ESS, ACC, OA, XBB, NONC, SEC, SAT and GA have no label in
    /// CommonChargeDescription.
    /// </summary>
    public struct CommonChargeDescriptionCode
    {
        public const string FRT = "FRT";
        public const string FSC = "FSC";
        public const string TAX = "TAX";
        public const string ESD = "ESD";
        public const string DAS = "DAS";
        public const string RES = "RES";
        public const string AHC = "AHC";
        public const string ESS = "ESS";
        public const string INS = "INS";
        public const string ADC = "ADC";
        public const string MSC = "MSC";
        public const string IP = "IP";
        public const string TNT = "TNT";
        /// <summary>
        /// This value is the full description text, identical to CommonChargeDescription.SAFN, so
        /// here the code and its label compare equal.
        /// </summary>
        public const string SAFN = "TNT Express Sat Delivery";
        public const string LPS = "LPS";
        public const string ACC = "ACC";
        public const string OA = "OA";
        public const string SH = "SH";
        public const string EDPD = "E_DPD";
        public const string ADPD = "A_DPD";
        public const string AILK = "A_ILK";
        public const string EILK = "E_ILK";
        public const string CDPD = "C_DPD";
        public const string BDPD = "B_DPD";
        public const string BILK = "B_ILK";
        public const string DDPD = "D_DPD";
        public const string CILK = "C_ILK";
        public const string DILK = "D_ILK";
        public const string MAN = "MAN";
        public const string BLKB2B = "BLKB2B";
        public const string XBB = "XBB";
        public const string PDFR = "PDFR";
        public const string NONC = "NONC";
        public const string SEC = "SEC";
        public const string CBF = "CBF";
        public const string SAT = "SAT";
        public const string OVR = "OVR";
        public const string WRC = "WRC";
        /// <summary>
        /// These three values are the same strings as DHLChargeCode.RestrictedDestination,
        /// ExporterValidation and ElevatedRisk, so a code read from either struct matches the same
        /// input.
        /// </summary>
        public const string RestrictedDestination = "CB";
        public const string ExporterValidation = "WP";
        public const string ElevatedRisk = "CA";
        public const string GoodsAmount = "GA";
    }

    /// <summary>
    /// The integer values are this list's own sequence from 0 to 89, not ISO 4217 numeric codes.
    /// Because every value is explicit, where a member is declared does not change its number. Only
    /// GBP, USD, EUR, CAD, AUD and SGD are marked EnumMember, so only those six go through
    /// data-contract serialization.
    /// </summary>
    [DataContract]
    public enum CurrencyTypes : int
    {
        [EnumMember]
        GBP = 0,
        [EnumMember]
        USD = 1,
        [EnumMember]
        EUR = 2,
        [EnumMember]
        CAD = 3,
        AED = 4,
        XCD = 5,
        AMD = 6,
        ARS = 7,
        [EnumMember]
        AUD = 8,
        BAM = 9,
        BDT = 10,
        XOF = 11,
        BHD = 12,
        BND = 13,
        BOB = 14,
        BRL = 15,
        BWP = 16,
        BZD = 17,
        CDF = 18,
        XAF = 19,
        CHF = 20,
        NZD = 21,
        CLP = 22,
        COP = 23,
        CRC = 24,
        CZK = 25,
        DKK = 26,
        DOP = 27,
        DZD = 28,
        EGP = 29,
        ERN = 30,
        ETB = 31,
        GEL = 32,
        GTQ = 33,
        HKD = 34,
        HNL = 35,
        HTG = 36,
        HUF = 37,
        IDR = 38,
        ILS = 39,
        INR = 40,
        ISK = 41,
        JMD = 42,
        JOD = 43,
        JPY = 44,
        KES = 45,
        KGS = 46,
        KHR = 47,
        KRW = 48,
        KWD = 49,
        KZT = 50,
        LAK = 51,
        LKR = 52,
        LYD = 53,
        MAD = 54,
        MDL = 55,
        MNT = 56,
        MOP = 57,
        MVR = 58,
        MXN = 59,
        MYR = 60,
        NGN = 61,
        NIO = 62,
        NOK = 63,
        NPR = 64,
        OMR = 65,
        PEN = 66,
        PHP = 67,
        PKR = 68,
        PLN = 69,
        PYG = 70,
        QAR = 71,
        RUB = 72,
        RWF = 73,
        SAR = 74,
        SEK = 75,
        [EnumMember]
        SGD = 76,
        THB = 77,
        TJS = 78,
        TND = 79,
        TTD = 80,
        TWD = 81,
        UAH = 82,
        UYU = 83,
        UZS = 84,
        VND = 85,
        YER = 86,
        ZAR = 87,
        CNY = 88,
        TRY = 89
    }
    /// <summary>
    /// Symbols are not unique: "$" serves both Australia and the USA, and "€" serves both Belgium
    /// and the Netherlands, so a symbol alone cannot identify a currency.
    /// </summary>
    public struct CurrencySymbols
    {
        public const string AUSTRALIA_CURRENCY_SYMBOL = "$";
        public const string BELGIUM_CURRENCY_SYMBOL = "€";
        public const string NETHERLANDS_CURRENCY_SYMBOL = "€";
        public const string UK_CURRENCY_SYMBOL = "£";
        public const string USA_CURRENCY_SYMBOL = "$";
        public const string SINGAPORE_CURRENCY_SYMBOL = "S$";
    }

    /// <summary>
    /// Codes are single case-sensitive characters. DHLDomesticExpress1200 and DHLExpress1200 are
    /// both "1", so they cannot both be case labels in one switch, and the input "1" does not say
    /// which of them was meant.
    /// </summary>
    public struct DHLProduct
    {
        public const string DHLWorldwideExpressU = "U";
        public const string DHLWorldwideExpressS = "S";
        public const string DHLWorldwideExpressD = "D";
        public const string DHLWorldwideExpressP = "P";
        public const string DHLEconomySelectX = "X";
        public const string DHLEconomySelectI = "I";
        public const string DHLEconomySelectW = "W";
        public const string DHLDomesticExpressC = "C";
        public const string DHLDomesticExpress900O = "O";
        public const string DHLDomesticExpress1200V = "V";
        public const string DHLDomesticExpress1200 = "1";

        public const string DHLExpress900K = "K";
        public const string DHLExpress900J = "J";
        public const string DHLExpress1200T = "T";
        public const string DHLExpress1200Y = "Y";
        public const string DHLExpress1200 = "1";
        
    }

    /// <summary>
    /// The first value is a display label with the number in parentheses, while the second is a
    /// bare digit string, so each must be compared in its own format.
    /// </summary>
    public struct DHLAccounts
    {
        public const string DHL_182317381 = "DHL (182317381)";
		public const string DHL_3_PLUS_PER_DAY_EXPORT = "186141670";
    }
    /// <summary>
    /// The value is a hex colour string with a leading '#', in the form CSS accepts.
    /// </summary>
    public struct CommonValues
    {
        public const string ManagerCreditControllerColor = "#76c2f9";
    }

    /// <summary>
    /// Values run from 1 to 39 with no gaps, so the default value 0 names no member. Names keep
    /// their underscores, so ToString returns, for example, "Sat_Delivery".
    /// </summary>
    public enum ChargeTypeMaster : int
    {
        Base = 1,
        Fuel = 2,
        Vat = 3,
        Insurance = 4,
        Ext_Area_Surcharge = 5,
        Residential_Charge = 6,
        Additional_Handling_Surcharge = 7,
        Administration_Charge = 8,
        Sat_Delivery = 9,
        Overmax_Size = 10,
        Overmax_Weight = 11,
        Overmax_Length = 12,
        Premium_Timed_Charge = 13,
        Address_Correction = 14,
        Large_Package_Surcharge = 15,
        Carbon_Neutral_Surcharge = 16,
        Custom_Charge = 17,
        Fourth_Party_Collection = 18,
        Congestion_Charge = 19,
        Manual_Entry = 20,
        Bulk_Break_B2B = 21,
        Restricted_Destination = 22,
        Exporter_Validation = 23,
        Elevated_Risk = 24,
        Third_Party_Collection = 25,
        Import_Service_Charge = 26,
        Additional_Margin = 27,
        Additional_Fuel_Margin = 28,
        Miscellaneous_Charges = 29,
        Extarea_Fuel_Surcharge = 30,
        Large_Package_Fuel_Surcharge = 31,
        Residential_Fuel_Surcharge = 32,
        Charge_Back_Fees = 33,
        Consumer_Price_Index = 34,
        German_Lkw_Maut_Supplemen = 35,
        Duty = 36,
        Customs_VAT = 37,
        Disbursement_Fee = 38,
        Goods_Amount = 39
    }
    /// <summary>
    /// The Miscellaneous member holds the text "Other", so a lookup by value must use "Other" and
    /// not the member name.
    /// </summary>
    public struct CoriersPleaseChargeDescription
    {
        public const string SRProductAdditionalCharge = "SR Product Additional Charge";
        public const string Miscellaneous = "Other";
        public const string WARRANTY = "Warranty";
    }
    /// <summary>
    /// Values are capitalised words, and comparison is ordinal, so "parcel" does not match Parcel.
    /// </summary>
    public struct CourierPleasePackageTypes
    {
        public const string Parcel = "Parcel";
        public const string Satchel = "Satchel";
    }
    /// <summary>
    /// These are booking codes; CouriersPleaseInvoiceServiceTypeCode uses the same member names
    /// with some different values.
    /// </summary>
    public struct CouriersPleaseServiceTypeCode
    {
        public const string DOMESTICSAVER_ATL = "I66";
        public const string DOMESTICSAVER_SR = "I66SR";
        public const string DOMESTICPRIORITY_ATL = "DAL";
        public const string OFFPEAK_ATL = "RCL";
        public const string DOMESTICPRIORITY_SR = "DSL";
        public const string OFFPEAK_SR = "RSL";
        public const string Satchel_500gm = "X30";
        public const string Satchel_1kg = "X31";
        public const string Satchel_3kg = "X33";
        public const string Satchel_5kg = "X35";
    }
    /// <summary>
    /// For the same member, codes can differ from the booking set: DOMESTICSAVER_ATL is "I55" here
    /// but "I66" there, and "I66" here means DOMESTICSAVER_SR. Translating between the two sets
    /// must therefore go by member name. This set has no DOMESTICPRIORITY_SR or OFFPEAK_SR entry.
    /// </summary>
    public struct CouriersPleaseInvoiceServiceTypeCode
    {
        public const string DOMESTICSAVER_ATL = "I55";
        public const string DOMESTICSAVER_SR = "I66";
        public const string DOMESTICPRIORITY_ATL = "DAL";
        public const string OFFPEAK_ATL = "RCL";
        public const string Satchel_500gm = "X30";
        public const string Satchel_1kg = "X31";
        public const string Satchel_3kg = "X33";
        public const string Satchel_5kg = "X35";
    }

    /// <summary>
    /// Values are upper-case words joined by underscores, and string equality is ordinal and
    /// case-sensitive, so a response field must match exactly.
    /// </summary>
    public struct CourierPleaseResponseCodes
    {
        public const string SUCCESS = "SUCCESS";
        public const string INVALID_INPUT = "INVALID_INPUT";
        public const string UNAUTHORIZED = "UNAUTHORIZED";
        public const string SERVICE_UNAVAILABLE = "SERVICE_UNAVAILABLE";
    }

    /// <summary>
    /// CourierPleaseHostURL holds only the host, while every other entry repeats the full scheme
    /// and host, so a change of host means editing each entry.
    /// </summary>
    public struct CourierPleaseInformation
    {
        public const string QuoteURL = "https://api-test.couriersplease.com.au/v1/domestic/quote";
        public const string CourierPleaseHostURL = "api-test.couriersplease.com.au";
        public const string ValidateShipmentURL = "https://api-test.couriersplease.com.au/v1/domestic/shipment/validate";
        public const string CreateShipmentURL = "https://api-test.couriersplease.com.au/v1/domestic/shipment/create";
        /// <summary>
        /// The @-prefixed token in these templates must be replaced with the tracking code or the
        /// suburb/postcode before the request is sent, and since the value lands in the query
        /// string it should be URL-encoded.
        /// </summary>
        public const string TrackingURL = "https://api-test.couriersplease.com.au/v1/domestic/locateParcel?trackingCode=@TRACKINGCODE";
        public const string ValidateLocationURL = "https://api-test.couriersplease.com.au/v1/locations?suburbOrPostcode=@SUBURBORPOSTCODE";
        public const string DomesticPickupURL = "https://api-test.couriersplease.com.au/v1/domestic/bookPickup";
        /// <summary>
        /// The query string ends with an empty parameter, so the consignment number is appended
        /// directly to this value.
        /// </summary>
        public const string GenerateLabelUrl = "https://api-test.couriersplease.com.au/v1/domestic/shipment/label?consignmentNumber=";



    }
    public struct DHLParcelPackageTypes
    {
        public const string DHLParcel_Pallet = "EFP";
        public const string DHLParcel_Parcel = "CT";
    }

    /// <summary>
    /// Several codes stand for oversize charges. EPP+ and EPP- differ only by their sign character,
    /// so stripping punctuation would merge them. NONC and PDFR also appear as DHLParcelProduct and
    /// CommonChargeDescriptionCode values, so the string alone does not tell a charge from a
    /// product.
    /// </summary>
    public struct DHLParcelChargeCode
    {
        public const string FuelSurcharge = "DIES";
        public const string OverMaxSizeNONC = "NONC";
        public const string OverMaxSizeNOND = "NOND";
        public const string OverMaxSizeOOSP = "OOSP";
        public const string OverMaxSizeLENG = "LENG";
        public const string OverMaxSizeEPPPlus = "EPP+";
        public const string OverMaxSizeEPPMinus = "EPP-";
        public const string OverMaxWeight = "3050";
        public const string Relabeling = "PDFR";
        public const string MAUT = "TOLH";
        public const string RemoteArea = "AFGE";
        public const string CustomClearance = "DOUA";
        public const string SaturdayDelivery = "ZATE";
        public const string MAUTNL = "TOL2";
    }
    public struct DHLParcelChargeDescription
    {
        public const string ReturnSurcharge = "Return Surcharge";
        public const string ReturnTransportationCharge = "DHL Europlus";
    }

    /// <summary>
    /// Many values contain HTML tags (&lt;br/&gt;, &lt;b&gt;), so they must be written into HTML
    /// without encoding, and in plain text the tags show literally. Members suffixed GALTENEX are
    /// alternatives to the unsuffixed members of the same role.
    /// </summary>
    public struct CustomerInvoiceConstants
    {
        public const int DiscTextCurrency = 25;
        /// <summary>
        /// The period in this notice is part of the fixed text, so changing it means editing the
        /// string.
        /// </summary>
        public const string DiscText = "Invoice queries must be submitted within 14 days of date of invoice";
        public const string BankDetailFooterText = "HSBC PLC<br/>Account Name – ZalmeRex<br/>Account Number 00000000<br/>Sort code 00-00-00";
        public const string BankDetailFooterTextGALTENEX = "HSBC Bank<br/>Account Name – SAMPLE TRADE MEMBERS GROUP<br/>Account Number 00000000<br/>Sort code 00-00-00";
        public const string OriginAddressText = "Unit 1, Sample Court<br/>Office Village<br/>Sample Road<br/>Sampletown<br/>AB1 2CD";
        /// <summary>
        /// This verbatim string ends with a trailing &lt;br/&gt;, which OriginAddressText does not,
        /// so when rendered it adds one more line break.
        /// </summary>
        public const string OriginAddressTextGALTENEX = @"3<br/>Example Place<br/>Exampleton<br/>EX1 2YZ<br/>";
        public const string WellFargoBankDetails = "";
        public const string OriginAddressTextAdditionalInfo = "";
        public const string VAT_Liability_Franchise = "20.00 VAT Liability Franchise";
        public const string Email = "invoicequeries@zalmerex.example";
        public const string RegisteredAddressHeading = "<b>Reg. Address:</b>";
        public const string EmailGALTENEX = "invoicequeries@trade-members.example";
        public const string obleRoSupportEmail = "support@dispatchdesk.example";
        public const string obleRoSupportPhone = "1300 000 000";
        public const string obleRoSupportTeam = "Dispatch Desk Support Team";
        public const string WoVATNumber = "000 0000 00";
        public const string PleasePayTo = "";
        public const string ContactInvoice = "";
    }

    /// <summary>
    /// Single-letter identifiers whose comparison is case-sensitive.
    /// </summary>
    public struct DHLParcelEODFileMessageIdentifier
    {
        public const string Actual = "A";
        public const string Test = "T";
    }
    /// <summary>
    /// Fixed header fields for the end-of-day file. MessageVersion, MessageRelease and Combiterms
    /// are digit strings kept as strings so their leading zeros survive.
    /// </summary>
    public struct DHLParcelEODFileOthers
    {
        public const string InterchangeSender = "SIMPLE2SHIP";
        public const string InterchangeReceiver = "NLVGL";
        public const string MessageName = "NDSSUM";
        public const string MessageVersion = "002";
        public const string MessageRelease = "40";
        public const string MessageReceiver = "BE/VGL/TXT";
        public const string Combiterms = "025";
        /// <summary>
        /// A custom DateTime format of two-digit year, month, day, 24-hour hour and minute: ten
        /// characters with no separators. Parse it with ParseExact and the invariant culture; the
        /// century of "yy" comes from the calendar's TwoDigitYearMax.
        /// </summary>
        public const string DateFormat = "yyMMddHHmm";
    }
    public struct DHLParcelEODFileRecordTypes
    {
        public const string InterchangeHeader = "I000";
        public const string InterchangeTrailer = "I990";
        public const string MessageHeader = "M000";
        public const string MessageTrailer = "M990";
        public const string ConsignorInformationHeader = "M100";
        public const string ConsigneeNameHeader = "M200";
        public const string ConsigneeAddressHeader = "M201";
        public const string ConsigneeContactInformationHeader = "M202";
        public const string ConsignorNameHeader = "M240";
        public const string ConsignorAddressHeader = "M241";
        public const string PickupNameHeader = "M250";
        public const string PickupAddressHeader = "M251";
        public const string ConsignmentDetailsHeader = "M300";
        public const string GoodsDetailsHeader = "M400";
    }

    /// <summary>
    /// Single-letter message types whose comparison is case-sensitive.
    /// </summary>
    public struct DHLParcelEODFileMessageType
    {
        public const string Import = "I";
        public const string Dispatch = "D";
        public const string Collect = "C";

    }
    public struct DHLParcelEODFilePackageType
    {
        public const string Parcel = "Parcel";
        public const string Pallet = "Pallet";
    }

    /// <summary>
    /// Yes/No flags written as the single letters Y and N rather than as booleans.
    /// </summary>
    public struct DHLParcelEODFileAcceptTypes
    {
        public const string Yes = "Y";
        public const string No = "N";
    }
    /// <summary>
    /// EUROPLUS_INTERNATIONAL and EUROPACK share their values with
    /// DHLParcelChargeCode.OverMaxSizeNONC and Relabeling.
    /// </summary>
    public struct DHLParcelProduct
    {
        public const string EUROPLUS_BENELUX = "BVRA";
        public const string EUROPLUS_INTERNATIONAL = "NONC";
        public const string EUROPACK = "PDFR";
        public const string Return = "FACT";
    }
    /// <summary>
    /// Member names are lower-case, but the values are upper-case, so comparison must use the
    /// values.
    /// </summary>
    public struct DHLParcelShipmentPackageTypes
    {
        public const string small = "SMALL";
        public const string medium = "MEDIUM";
        public const string large = "LARGE";
        public const string pallet = "PALLET";
    }
    /// <summary>
    /// Display labels keyed by the same member names as DHLParcelServiceTypes and
    /// DHLParcelServiceTypeNames; there is no EUROPACK label here.
    /// </summary>
    public struct DHLParcelServiceType
    {
        public const string EUROPLUS_BENELUX = "Europlus Benelux";
        public const string EUROPLUS_INTERNATIONAL = "Europlus Int.";
        public const string DHL_FOR_YOU = "DHL For You";
        public const string DHL_PARCEL_CONNECT = "DHL Parcel Connect";
        public const string EUROPLUS_INTERNATIONAL_PALLET = "Europlus Int. (Pallet)";
    }

    /// <summary>
    /// Codes are two-digit, zero-padded strings, so "1" does not equal "01"; 03 to 08 are not used
    /// in this set.
    /// </summary>
    public struct DHLParcelServiceTypes
    {
        public const string EUROPLUS_BENELUX = "01";
        public const string EUROPLUS_INTERNATIONAL = "02";
        public const string EUROPACK = "09";
        public const string DHL_FOR_YOU = "10";
        public const string DHL_PARCEL_CONNECT = "11";
        public const string EUROPLUS_INTERNATIONAL_PALLET = "12";
    }

    public struct DHLParcelServiceTypeNames
    {
        public const string EUROPLUS_BENELUX = "EUROPLUS_BENELUX";
        public const string EUROPLUS_INTERNATIONAL = "EUROPLUS_INTERNATIONAL";
        public const string EUROPACK = "EUROPACK";
        public const string DHL_FOR_YOU = "DHL_FOR_YOU";
        public const string DHL_PARCEL_CONNECT = "DHL_PARCEL_CONNECT";
        /// <summary>
        /// This value is the same string as EUROPLUS_INTERNATIONAL, so the name alone does not
        /// separate the pallet service; the codes in DHLParcelServiceTypes ("02" versus "12") do.
        /// </summary>
        public const string EUROPLUS_INTERNATIONAL_PALLET = "EUROPLUS_INTERNATIONAL";
    }
    /// <summary>
    /// Labels add a B2B or B2C suffix. There is no EUROPACK or pallet entry, so looking those up
    /// here finds nothing.
    /// </summary>
    public struct DHLParcelServiceTypesNL
    {
        public const string EUROPLUS_BENELUX = "Europlus Benelux (B2B)";
        public const string EUROPLUS_INTERNATIONAL = "Europlus Int. (B2B)";
        public const string DHL_FOR_YOU = "DHL For You (B2C)";
        public const string DHL_PARCEL_CONNECT = "DHL Parcel Connect (B2C)";
    }
    /// <summary>
    /// URL is the base address, and each other entry repeats it in full rather than being built
    /// from it.
    /// </summary>
    public struct DHLParcelURLInformation
    {
        public const string URL = "https://api-gw.dhlparcel.nl";
        public const string addressValidateURL = "https://api-gw.dhlparcel.nl/v2/postal-codes/nl/@URPOSTCODE";
        public const string GenerateAccessTockenUrl = "https://api-gw.dhlparcel.nl/authenticate/api-key";
        public const string PickupRequestlUrl = "https://api-gw.dhlparcel.nl/pickup-requests";
        public const string GenerateLabelUrl = "https://api-gw.dhlparcel.nl/labels";
        /// <summary>
        /// The trailing slash means an identifier or path segment is appended directly to this
        /// value.
        /// </summary>
        public const string GenerateParcelShopIDURL = "https://api-gw.dhlparcel.nl/parcel-shop-locations/";
    }
    /// <summary>
    /// Values run from 1 to 4, so default(DHLParcelTrackingStatus), which is 0, names no member.
    /// </summary>
    public enum DHLParcelTrackingStatus : int
    {
        BookedIn = 1,
        InTransit = 2,
        Delivered = 3,
        Exception = 4
    }
}

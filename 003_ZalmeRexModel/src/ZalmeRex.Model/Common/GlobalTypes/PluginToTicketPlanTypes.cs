/*
 * Holds shared lookup values for the shipping model. Enums cover modes, criteria, plan and ticket
 * states, and const-only structs carry the exact string or integer codes that the rest of the
 * program compares against. Nothing here runs: callers match incoming text or stored numbers
 * against these members, so every value must match the other side exactly, including case and
 * spacing. Const fields are copied into each assembly that compiles against them, so a changed
 * value reaches callers only after they are rebuilt. Enums without explicit numbers count up from
 * zero in declaration order, so inserting or reordering a member changes the stored number of
 * every member after it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace ZalmeRex.Model.Common.GlobalTypes
{

    // Plugin Webservice Type list

    [DataContract]
    public enum PluginWebServiceCode
    {
        /// <summary>
        /// Members marked EnumMember are written by name under the data contract serializer, so
        /// renaming one changes what is sent or stored. Only Web_Service keeps the same number as
        /// in SubscriptionTypes. Every other name the two enums share has a different number there,
        /// so converting between them by casting the integer lands on the wrong member; convert by
        /// name instead.
        /// </summary>
        [EnumMember]
        Web_Service = 0,
        [EnumMember]
        Magento = 1,
        [EnumMember]
        WooCommerce_2_1_12 = 2,
        [EnumMember]
        WooCommerce_2_2_2 = 3,
        [EnumMember]
        CS_Kart = 4,
        [EnumMember]
        Open_Cart = 5,
        Linnworks = 6,
        [EnumMember]
        Shopify = 7
    }

    /// <summary>
    /// Single-letter codes. The letter W also appears in PriceVarianceFactor with another meaning,
    /// so a stored letter only means something together with the field it came from.
    /// </summary>
    public struct PluginWebserviceTypeCode
    {
        public const string Plugin = "P";
        public const string Webservice = "W";
        public const string EcommerceService = "E";
    }
    /// <summary>
    /// Each dead-letter name is the matching PortalQueueName value with "-dead-letter" appended.
    /// Both structs and RedisConnectionList list the same six region members, so a new region needs
    /// a field in all three.
    /// </summary>
    public struct PortalDeadQueueName
    {
        /// <summary>
        /// The GB member maps to names containing uk, not gb, so a queue name cannot be built from
        /// the member name.
        /// </summary>
        public const string GB = "wo-uk-sage-invoices-dead-letter";
        public const string AU = "wo-au-sage-invoices-dead-letter";
        public const string NL = "wo-nl-sage-invoices-dead-letter";
        public const string BE = "wo-be-sage-invoices-dead-letter";
        public const string US = "wo-us-sage-invoices-dead-letter";
        public const string SG = "wo-sg-sage-invoices-dead-letter";
    }

    public struct PortalQueueName
    {
        public const string GB = "wo-uk-sage-invoices";
        public const string AU = "wo-au-sage-invoices";
        public const string NL = "wo-nl-sage-invoices";
        public const string BE = "wo-be-sage-invoices";
        public const string US = "wo-us-sage-invoices";
        public const string SG = "wo-sg-sage-invoices";
    }

    /// <summary>
    /// Two-letter upper-case postcode prefixes. The value GY also appears in
    /// SouthAmericanCountryCode, so a bare string does not tell which list it came from.
    /// </summary>
    public struct PostCodePrefix
    {
        public const string NORTHERN_IRELAND = "BT";
        public const string ISLE_OF_MAN = "IM";
        public const string CHANNEL_ISLANDS_GY = "GY";
        public const string CHANNEL_ISLANDS_JE = "JE";
        public const string ISLE_OF_WIGHT = "PO";
    }

    /// <summary>
    /// Numbering starts at 1, so default(PreferenceCode), which is 0, matches no member; an unset
    /// field read as 0 equals none of these.
    /// </summary>
    public enum PreferenceCode
    {
        Enable_Express_Plus   = 1,
        Enable_Expedited = 2,
        Enable_International_Priority_Freight = 3,
        Enable_International_First = 4
    }

    /// <summary>
    /// A is 0 and F is 5. ToString yields the letter name, not the number, so stored text and
    /// stored numbers are not interchangeable.
    /// </summary>
    public enum PreferenceCriteria
    {
        A,
        B,
        C,
        D,
        E,
        F
    }

    /// <summary>
    /// Single-letter codes compared as strings, so case matters; W here differs in meaning from the
    /// W in PluginWebserviceTypeCode.
    /// </summary>
    public struct PriceVarianceFactor
    {
        public const string Straight = "S";
        public const string Quantity = "Q";
        public const string Weight = "W";
    }

    /// <summary>
    /// Yes is 0, so a default or uninitialised Producer reads as Yes rather than any of the NO
    /// members.
    /// </summary>
    public enum Producer
    {
        Yes, 
        NO1, 
        NO2, 
        NO3
    }

    /// <summary>
    /// Lower-case extensions with no leading dot; a file name built from them needs the dot added.
    /// </summary>
    public struct QZThermalLabelType
    {
        public const string TextLabel = "txt";
        public const string PDFLabel = "pdf";
        public const string PNGLabel = "png";
    }

    /// <summary>
    /// Numbers are fixed and not in declaration order: Ext_Area_Charge is 5 but listed after 8, and
    /// values such as 3 and 4 have no member. Enum.GetValues returns members sorted by value, not
    /// in this listing order, and casting 3 gives a value that Enum.IsDefined rejects.
    /// </summary>
    public enum QuoteChargeList
    {
        Base_Charge = 1,
        Fuel_Charge = 2,
        Residential_Charge = 6,
        Addl_Handling_Charge = 7,
        Administration_Charge = 8,
        Ext_Area_Charge = 5,
        Large_Package_Surcharge = 15,
        Overmax_Size_Surcharge = 10,
        Rest_Dest_Charge = 22,
        Exporter_Validation_Charge = 23,
        Elevated_Risk_Charge = 24,
        Saturday_Delivery = 9,
        Misc_Charge = 29,
        Duty = 36,
        Customs_VAT = 37,
        Disbursement_Fee = 38
    }

    /// <summary>
    /// Fastest is 0, so an unset QuoteOption means Fastest.
    /// </summary>
    public enum QuoteOption
    {
        Fastest,
        Cheapest,
        CarrierSpecific
    }

    /// <summary>
    /// Starts at 1, so the default 0 is neither Duration nor Weight.
    /// </summary>
    public enum RadioType
    {
        Duration = 1, 
        Weight = 2
    }

    /// <summary>
    /// Rate is 0 and Shop is 1; the default is Rate.
    /// </summary>
    public enum RateRequestOptions
    {
        Rate,
        Shop
    }

    /// <summary>
    /// Platinum is 0 and Red is 4, following declaration order; the default is Platinum.
    /// </summary>
    public enum Ratings
    {
        Platinum, 
        Gold, 
        Silver, 
        Bronze, 
        Red
    }

    [DataContract]
    public enum ReasonForExportTypes
    {
        /// <summary>
        /// Exchanged by name under the data contract serializer, so renaming a member such as
        /// Personal_Effects changes the stored or sent value. Appending after Other keeps the
        /// existing numbers 0 to 7 intact.
        /// </summary>
        [EnumMember]
        Sale,
        [EnumMember]
        Sample,
        [EnumMember]
        Gift,
        [EnumMember]
        Repair,
        [EnumMember]
        Exhibition,
        [EnumMember]
        Personal_Effects,
        [EnumMember]
        Return,
        [EnumMember]
        Other
    }

    /// <summary>
    /// Plain strings, so the telephone and registration numbers keep their spacing and leading
    /// zeros exactly as written.
    /// </summary>
    public struct ReceiptConstants
    {
        public const string WO_Company_Name             = "Example Logistics Ltd";
        public const string WO_SupportEmailAddress      = "support@examplelogistics.example";
        public const string WO_ContactNumber            = "0000 000 0000";
        public const string WO_VatNumber                = "000000000";
    }

    /// <summary>
    /// Same six regions as the queue structs. Each value is ClientList followed by the member name,
    /// so GB gives ClientListGB, unlike the queue names, which use uk.
    /// </summary>
    public struct RedisConnectionList
    {
        public const string GB = "ClientListGB";
        public const string AU = "ClientListAU";
        public const string NL = "ClientListNL";
        public const string BE = "ClientListBE";
        public const string US = "ClientListUS";
        public const string SG = "ClientListSG";
    }

    /// <summary>
    /// Starts at 1; default 0 is not a member.
    /// </summary>
    public enum ReportType
    {
        FranchiseCompetition = 1,
        SalesCompetition = 2
    }

    /// <summary>
    /// Lower-case member names, so ToString gives "admin" or "customer" and matches lower-case text
    /// without a case change.
    /// </summary>
    public enum RequestFrom
    {
        admin,
        customer
    }

    /// <summary>
    /// Starts at 1. The trailing comma after MVC is allowed by C# and adds no member.
    /// </summary>
    public enum RequestFromType
    {
        API = 1,
        MVC = 2,
    }
    /// <summary>
    /// Plain int constants rather than an enum, so any int is accepted where these are expected and
    /// the compiler cannot flag an out-of-range value.
    /// </summary>
    public struct RequestOrigin
    {
        public const int ClientSide = 0;
        public const int ServerSide = 1;
    }

    /// <summary>
    /// Upper-case method names; comparisons against request methods need the same case.
    /// </summary>
    public struct RequestTypes
    {
        public const string Get = "GET";
        public const string Post = "POST";
    }

    /// <summary>
    /// None is 0 and so is the default.
    /// </summary>
    public enum ResidentialCharge
    {
        None,
        Add,
        Subtract
    }

    /// <summary>
    /// Digit strings "1" to "4" compared as text, so a numeric page code must be converted with
    /// ToString before comparing.
    /// </summary>
    public struct ResponseRedirectPageCode
    {
        public const string ShippingOrderPage = "1";
        public const string AddlShipmentDetailPage = "2";
        public const string BillingDetailPage = "3";
        public const string ShipmentSummary = "4";
    }

    /// <summary>
    /// Each value equals its member name, so nameof on the member gives the same string.
    /// </summary>
    public struct ReturnTransactionPage
    {
        public const string TopUpCreditSystem = "TopUpCreditSystem";
        public const string Palletways = "Palletways";
        public const string Invoice = "Invoice";
    }

    /// <summary>
    /// Display labels for count bands: none, 1 to 5, 6 to 10, 11 to 20, 21 to 30, and 31 upward,
    /// with no overlap. Recovering a number from one needs parsing.
    /// </summary>
    public struct RoadServiceIntoEurope
    {
        public const string None               = "None";
        public const string Up_To_5            = "Up to 5";
        public const string Six_To_Ten         = "6-10";
        public const string Eleven_To_Twenty   = "11-20";
        public const string Twentyone_To_Thirty = "21-30";
        public const string More_then_Thirty   = "31+";
    }

    /// <summary>
    /// Two-digit service codes kept as strings; the names struct that follows lists the matching
    /// display text in the same order.
    /// </summary>
    public struct SFExpressServiceTypes
    {
        public const string StandardExpress = "13";
        public const string EconomyExpress = "14";
    }

    public struct SFExpressServiceTypesNames
    {
        public const string SF_Express_Standard_Express = "SF Express Standard Express";
        public const string SF_Express_Economy_Express = "SF Express Economy Express";
    }

    /// <summary>
    /// Normal is 0 and is the default.
    /// </summary>
    public enum SMTPSettings
    {
        Normal,
        Franchise
    }

    /// <summary>
    /// Starts at 1, so default 0 is neither payment type.
    /// </summary>
    public enum SagePaymentType
    {
        Others = 1,
        Invoice = 2
    }

    /// <summary>
    /// Previous 0, Current 1, Future 2, in time order, so comparing members with less-than follows
    /// earlier to later.
    /// </summary>
    public enum SalesLogTaskState {
        Previous,
        Current,
        Future
    }

    /// <summary>
    /// Counts from Reference at 0 to Postal_Code at 6.
    /// </summary>
    public enum SearchCriteria
    {
        Reference,
        Contact_Name,
        Company,
        Address,
        City,
        Country,
        Postal_Code
    }

    /// <summary>
    /// Starts at 1; default 0 is not a member.
    /// </summary>
    public enum SearchType
    {
        InvoiceNo = 1,
        Status = 2
    }

    /// <summary>
    /// Starts at 1; default 0 is neither area.
    /// </summary>
    public enum ServiceAreas
    {
        Domestic = 1,
        International = 2
    }

    /// <summary>
    /// Matched as exact strings, so case, spaces and the parenthesised import suffix all count. The
    /// last two fields hold one name written with and without a space, so both need checking.
    /// </summary>
    public struct ServiceCompanyTypes
    {
        public const string DHL = "dhl";
        public const string Fedex = "fedex";
        public const string UPS = "ups";
        public const string UPS_Freight = "ups freight";
        public const string UPS_Freight_Import = "ups freight(import)";
        public const string TNT = "tnt";
        public const string PalletWays = "palletways";
        public const string DPD = "dpd";
        public const string DHL_Import = "dhl(import)";
        public const string TNT_Import = "tnt(import)";
        public const string UPS_Import = "ups(import)";
        public const string Yodel = "yodel";
        public const string Pallex = "pallex";
        public const string UPSG = "upsg";
        public const string Interlink = "interlink express";
        public const string DXFreight = "dxfreight";
        public const string CouriersPlease = "couriers please";
        public const string DHLParcel = "dhl parcel";
        public const string StarTrack = "startrack";
        public const string DHLParcel_Import = "dhl Parcel(import)";
        public const string UKMail = "ukmail";
        public const string Whistl = "whistl";
        public const string Freight = "freight";
        public const string UKMail_DHL = "ukmail dhl";
        public const string Fastway = "fastway";
        public const string ARAMEX = "aramex";
        public const string SFExpress = "sf express";
        public const string SFExpress_Import = "sf express(import)";
        public const string EXFreight = "exfreight";
        public const string DHLFreight = "dhl freight";
        public const string DHLFreight_Import = "dhl freight (import)";
        public const string DXExpress = "dxexpress";
        public const string Hermes = "hermes";
        public const string HITrans = "hitrans";
        public const string DSV = "dsv";
        public const string CitySprint = "city sprint";
        public const string CitySprint1 = "citysprint";
    }

    /// <summary>
    /// Each value joins a carrier label and a service label with a hyphen, sometimes with a
    /// parenthesised qualifier after the carrier part. Splitting at the first hyphen gives the
    /// carrier part, so "A(Import)-B C" splits into "A(Import)" and "B C".
    /// </summary>
    public struct ServiceProvider
    {
        public const string TNTGLOBALEXPRESS = "TNT-GLOBAL EXPRESS";
        public const string TNTECONOMYEXPRESS = "TNT-ECONOMY EXPRESS";
        public const string DHLIMPORTEXPRESSWORLDWIDE = "DHL(Import)-DHL EXPRESS WORLDWIDE";
        public const string DHLEXPORTEXPRESSWORLDWIDE = "DHL(Export)-DHL EXPRESS WORLDWIDE";
        public const string UPSExpressSaver = "UPS-Express Saver";
        public const string UPSExpress = "UPS-Express";
        public const string UPSTBStandard = "UPS(TB)-Standard";
        public const string UPSUKStandard = "UPS(UK)-Standard";
        public const string UPSExpedited = "UPS-Expedited";
        public const string FEDEXInternationalPriority = "FEDEX-International Priority";
    }

    /// <summary>
    /// Numbered 1 to 6; default 0 is not a member.
    /// </summary>
    public enum ServiceTypeMode{
        D2D = 1,
        D2P = 2,
        D2A = 3,
        P2P = 4,
        P2D = 5,
        A2D = 6
    }

    /// <summary>
    /// Economy 0, Express 1, Standard 2, and Featured jumps to 99. Featured sorts after the others,
    /// and a member appended after Standard would take 3.
    /// </summary>
    public enum ServiceTypesCategory
    {
        Economy,
        Express,
        Standard,
        Featured = 99
    }

    /// <summary>
    /// Numeric strings with no member for "9" or "21". Compared as text, "10" sorts before "2"
    /// under ordinal ordering.
    /// </summary>
    public struct ServicesCode
    {        
        public const string Fedex = "1";
        public const string UPS = "2";
        public const string DHL_Import = "3";
        public const string UPS_Freight = "4";
        public const string TNT = "5";
        public const string DHL_Export = "6";
        public const string UPS_Import = "7";
        public const string TNT_Import = "8";
        public const string PalletWays = "10";
        public const string DPD = "11";
        public const string Yodel = "12";
        public const string Pallex = "13";
        public const string Interlink = "14";
        public const string DXFreight = "15";
        public const string UPSG = "16";
        public const string DHL_Parcel = "17";
        public const string StarTrack = "18";
        public const string CouriersPlease = "19";
        public const string DHL_Parcel_Import = "20";
        public const string TNT_Domestic = "22";
        public const string Freight = "23";
        public const string Whistl = "24";
        public const string UPS_Freight_Import = "25";
        public const string ARAMEX = "26";
        public const string SFExpress = "27";
        public const string SFExpress_Import = "28";
        public const string DXExpress = "29";
        public const string Fastway = "30";
    }
    
    /// <summary>
    /// Key strings, mostly two-digit and zero-padded from "01" to "26", with two extra keys at "99"
    /// and "100"; every value here is distinct. Ordinal string sorting puts "100" between "10" and
    /// "11", so sorting keys as text does not give numeric order. A new key needs a value not yet
    /// used.
    /// </summary>
    public struct Settings
    {
        public const string DefaultGroupForPrepaid = "01";
        public const string EmailAddressesForImportBooking = "02";
        public const string MessageBoard = "03";
        public const string TelephoneForImportBooking = "04";

        public const string PDFInvoiceSupportPerson = "05";
        public const string PDFInvoiceSupportEmail = "06";
        public const string PDFInvoiceSupportTelephoneNumber = "07";
        public const string PDFInvoiceCCMailList = "08";

        public const string HubspotRequestFrequency = "09";
        public const string HubspotRequestStartTime = "10";
        public const string HubspotRequestEndTime = "11";
        public const string HubspotShowSelfTransfer = "12";
	    public const string LastUpdateInvoicesFromXero = "13";
        public const string ApplyAccessorialMarkup = "14";
        public const string EnableAccessorialMarkupForFranchise = "99";
	    public const string TurnOffServices = "15";
        public const string DebtReportQuery = "16";
        public const string DebtReportCall = "17";
        public const string DebtReportStop = "18";
        public const string DebtReportPaymentDays = "19";
        public const string DebtReportPromiseToPay = "20";
        public const string ApplyVanillaQuote = "21";
		public const string SKLastInvoiceGenerationDate = "100";
        public const string EnableTicketing = "22";
        public const string SupportRequestFrequency = "23";
        public const string SupportRequestStartTime = "24";
        public const string SupportRequestEndTime = "25";
        public const string IsSequentialRateAllowed = "26";
    }

    /// <summary>
    /// Letter is 0 and so is the default.
    /// </summary>
    public enum ShipManagerShipmentPackageType
    {
        Letter=0,
        NonDocument=1,
        Document=2   
    }
    /// <summary>
    /// CSV is 0 and so is the default.
    /// </summary>
    public enum ShipManagerSourceType
    {
        CSV=0,
        Normal=1,
        Ebay=2,
        Amazon=3
    }
    /// <summary>
    /// Fixed day counts; MonthlyDays is 31 whatever the month.
    /// </summary>
    public struct ShipingDays
    {
        public const int WeeklyDays = 7;
        public const int MonthlyDays = 31;
    }

    [DataContract]
    public enum ShipmentMode
    {
        /// <summary>
        /// The first seven members count 0 to 6; the last three members reuse existing numbers.
        /// </summary>
        [EnumMember]
        Export,
        [EnumMember]
        Import,
        [EnumMember]
        Domestic,
        [EnumMember]
        Pallet,
        PalletwaysDirect,
        Palletways3Party,
        MailsPackets,
        /// <summary>
        /// LTL equals Pallet (3), Express equals MailsPackets (6) and Collection equals Import (1).
        /// A switch cannot have case labels for both names of a pair, and ToString on such a value
        /// may return either name.
        /// </summary>
        LTL = Pallet,
        Express = MailsPackets,
        Collection = Import
    }

    /// <summary>
    /// Export 0 and Import 1 match the same names in ShipmentMode, so a cast between the two enums
    /// is correct only for these two values.
    /// </summary>
    public enum ShipmentModeType
    {
        Export,
        Import
    }

    /// <summary>
    /// Month abbreviations of three letters each, except September, which is four ("Sept").
    /// </summary>
    public struct ShipmentMonths
    {
        public const string January = "Jan";
        public const string February = "Feb";
        public const string March = "Mar";
        public const string April = "Apr";
        public const string May = "May";
        public const string June = "Jun";
        public const string July = "Jul";
        public const string August = "Aug";
        public const string September = "Sept";
        public const string October = "Oct";
        public const string November = "Nov";
        public const string December = "Dec";
    }

    /// <summary>
    /// Counts from 0 up to Customer_Reference at 13. Alternate_Tracking_No is set to 15, so 14 is
    /// not a member and Enum.IsDefined returns false for it.
    /// </summary>
    public enum ShipmentSearchCriteria
    {
        Tracking_No,
        Reference,
        Carrier,
        Destination_Postcode,
        Tracking_Status,
        Receiver_Company,
        Shipper_Company,
        Receiver_Contact,
        Shipper_Contact,
        Status,
        Account_No,
        Origin_Country,
        Destination_Country,
        Customer_Reference,
        Alternate_Tracking_No = 15

    }

    /// <summary>
    /// NextDay is 0 and so is the default.
    /// </summary>
    public enum ShipmentTypeMode
    {
        NextDay = 0,
        Timed = 1
    }

    /// <summary>
    /// None is declared last and is 6, so the default Shipments value is Ship (0), not None.
    /// </summary>
    public enum Shipments
    {
        Ship, 
        Import, 
        Pallet, 
        QuickShip, 
        Freight,
        Batch, 
        None
    }

    /// <summary>
    /// Manual is 0 and so is the default.
    /// </summary>
    public enum ShippingCompletedShipmentType
    {
        Manual,
        BatchOrPrepay
    }

    /// <summary>
    /// "2" means Pallet here, while ShipmentMode numbers Pallet 3 and Domestic 2. The text of a
    /// ShipmentMode number does not map onto these codes: ((int)ShipmentMode.Pallet).ToString()
    /// gives "3".
    /// </summary>
    public struct ShippingOrderTypes
    {
        public const string Export = "0";
        public const string Import = "1";
        public const string Pallet = "2";
    }

    /// <summary>
    /// Fixed contact-name texts, each a carrier label followed by " Shipment Void"; matching is
    /// exact, case included.
    /// </summary>
    public struct ShippingVoidContactname
    {
        public const string PalletwaysVoid = "Palletways Shipment Void";
        public const string TNTVoid = "TNT Shipment Void";
        public const string PallexVoid = "Pallex Shipment Void";
    }

    /// <summary>
    /// Carrier is 0 and so is the default.
    /// </summary>
    public enum SortCriteria
    {
        Carrier,
        Customer,
        Ship_Date,
        Reference_Code
    }

    /// <summary>
    /// Each member name equals its value, a two-letter upper-case country code. GY is also a value
    /// in PostCodePrefix.
    /// </summary>
    public struct SouthAmericanCountryCode
    {
        public const string AR = "AR";
        public const string EC = "EC";
        public const string BO = "BO";
        public const string GY = "GY";
        public const string UY = "UY";
        public const string BR = "BR";
        public const string CL = "CL";
        public const string PY = "PY";
        public const string VE = "VE";
        public const string CO = "CO";
        public const string PE = "PE";
        public const string SR = "SR";
    }

    /// <summary>
    /// Role names compared as exact strings, spaces and case included.
    /// </summary>
    public struct SpecialRole
    {
        public const string Manager = "Manager";
        public const string ObleRoHOManager = "ObleRo HO Manager";
    }

    /// <summary>
    /// Document and Non_Document are two-digit numeric strings, while Pallet is a word, so this
    /// field cannot be parsed as a number for every value.
    /// </summary>
    public struct StPackageType
    {
        public const string Document="01";
        public const string Non_Document="02";
        public const string Pallet = "Pallet";
    }

    /// <summary>
    /// Numbered 0 to 4 in declaration order. Placing a new stage between existing ones shifts the
    /// number of every later stage stored as int.
    /// </summary>
    public enum Stage
    {
        Prospect,
        Call_Back,
        Quoted_Email_Sent,
        Set_Up_On_Portal,
        Using_Portal
    }
    /// <summary>
    /// Error codes as strings, five digits except ADDRESS_INVALID_ERROR, which is three ("400"). A
    /// numeric code must be converted to text before comparing.
    /// </summary>
    public struct StarTrackErrorCodes
    {
        public const string SHIPMENT_IN_PROGRESS = "44017";
        public const string SHIPMENT_INITIATED = "44016";
        public const string NO_SHIPMENT_TO_DELETE = "44023";
        public const string SHIPMENT_NOT_FOUND_ERROR = "44013";
        public const string SHIPMENT_NOT_WITH_CONTRACT_ERROR = "44038";
        public const string ADDRESS_INVALID_ERROR = "400";
        public const string SHIPMENT_INCOMPLETE_TO_DISPATCH = "44044";
    }
    public struct StarTrackInformation
    {
        public const string CreateShipmentUrl = "https://digitalapi.auspost.com.au/testbedbeta/shipping/v1/shipments";
        public const string CreateOrderFromShipmentUrl = "https://digitalapi.auspost.com.au/testbedbeta/shipping/v1/orders";
        public const string CreateLabelUrl = "https://digitalapi.auspost.com.au/testbedbeta/shipping/v1/labels";
        public const string GetLabelUrl = "https://digitalapi.auspost.com.au/testbedbeta/shipping/v1/labels/{0}";
        public const string DeleteShipmentURL = "https://digitalapi.auspost.com.au/testbed/shipping/v1/shipments?shipment_ids=@SHIPMENTID";
        public const string GetRateUrl = "https://digitalapi.auspost.com.au/shipping/v1/prices/shipments";
        public const string GenerateOrderSummary = "https://digitalapi.auspost.com.au/testbedbeta/shipping/v1/accounts/@ACCOUNT/orders/@ORDERID/summary";
        public const string PickupUrl = "https://digitalapi.auspost.com.au/test/shipping/v1/pickups/adhoc";
        public const string GetTransitTimeUrl = "https://digitalapi.auspost.com.au/shipping/v1/estimated_time_arrival";
    }
    /// <summary>
    /// Upper-case charge type codes compared as exact text.
    /// </summary>
    public struct StarTrackInvoiceChargeTypes
    {        
        public const string MISC = "MISC";
        public const string FUEL = "FUEL";
        public const string AHC = "AHC";
    }
    /// <summary>
    /// Three-letter upper-case package codes.
    /// </summary>
    public struct StarTrackPackageTypes
    {
        public const string Carton = "CTN";
        public const string Pallet = "PAL";
        public const string Satchel = "SAT";
        public const string Bag = "BAG";
        public const string Envelope = "ENV";
    }
    /// <summary>
    /// The first three members share names with the names struct that follows. LOC and ITL have no
    /// entry there, so a lookup by member name finds display text only for the first three.
    /// </summary>
    public struct StarTrackServiceTypes
    {
        public const string Road_Express = "EXP";
        public const string Premium_Air_Freight = "PRM";
        public const string Fixed_Price_Premium = "FPP";
        public const string LOC = "LOC";
        public const string ITL = "ITL";
    }
    public struct StarTrackServiceTypesNames
    {
        public const string Road_Express = "RoadExpress";
        public const string Premium_Air_Freight = "PremiumAirFreight";
        public const string Fixed_Price_Premium = "FixedPricePremium";
    }

    /// <summary>
    /// The Australian values are plain state abbreviations, while Dublin uses a country-prefixed
    /// code with a hyphen, so a field holding these can carry both forms.
    /// </summary>
    public struct StateCode
    {
        public const string Dublin = "IE-D";
        public const string Australia_New_South_Wales = "NSW";
        public const string Australia_Queensland = "QLD";
        public const string Australia_South_Australia = "SA";
        public const string Australia_Tasmania = "TAS";
        public const string Australia_Victoria = "VIC";
        public const string Australia_Western_Australia = "WA";
        public const string Australia_Australian_Capital_Territory = "ACT";
        public const string Australia_Northern_Territory = "NT";
    }

    /// <summary>
    /// Holds region-specific wording chosen by member name; only Collection, collection and
    /// Postalcode exist in both this struct and the US one.
    /// </summary>
    public struct StringConstUK
    {
        /// <summary>
        /// Capitalised and lower-case spellings are separate fields, so callers pick the casing
        /// rather than converting it.
        /// </summary>
        public const string Collection = "Collection";
        public const string collection = "collection";
        public const string postalcode = "postal code";
        public const string Postalcode = "Postal code";
        public const string Postcode = "Post code";
        public const string postcode = "postcode";
        public const string ResellerFranchise = "Reseller/Franchise";
    }
    /// <summary>
    /// Franchise here and ResellerFranchise in the UK struct are different names, so these two are
    /// not interchangeable by member name.
    /// </summary>
    public struct StringConstUS
    {
        public const string Collection = "Pickup";
        public const string collection = "pickup";
        public const string Postalcode = "ZIP";
        public const string Franchise = "Franchise";
    }
    /// <summary>
    /// Web_Service is 0 and so is the default. Numbers for the names shared with
    /// PluginWebServiceCode differ from that enum, apart from Web_Service.
    /// </summary>
    public enum SubscriptionTypes
    {
        Web_Service = 0,
        Plugin = 1,
        Portal = 2,
        Ecommerce_Service = 3,
        Off_Portal = 4,
        Magento  = 5,
        Shopify = 6,
        Open_Cart = 7,
        CS_Kart = 8
    }

    /// <summary>
    /// Numbered 1 to 4, with display text for the same names in TicketPlanTypes. Replacing the
    /// underscore with a space turns Pro_Starter and Always_There into their display strings.
    /// Pro_Active becomes "Pro Active", while its display string is "Pro-Active", so that mapping
    /// needs its own case.
    /// </summary>
    public enum SupportPlanMasterTypes
    {
        Essentials = 1,
        Pro_Starter = 2,
        Always_There = 3,
        Pro_Active = 4
    }
    /// <summary>
    /// A single member at 1; default 0 is not a member.
    /// </summary>
    public enum SupportPlanTypes
    {
        Ticket_Support = 1,
    }

    /// <summary>
    /// Numbered 1 and 2; default 0 is neither.
    /// </summary>
    public enum SupportSubPlanTypes
    {
        HolidayPlan = 1,
        IndividualPlan = 2
    }
    /// <summary>
    /// Codes as strings, mixing digits and letters; P13 also appears in TNTErrorMessage under the
    /// same member name.
    /// </summary>
    public struct TNTAUSDomesticErrorMessage
    {
        public const string INVALIDDIMENSION = "5";
        public const string STANDARDRATES = "P13";
        public const string SERVICENOTALLOWED = "478";
        public const string SERVICENOTAVAILABLE = "478";
        public const string PRICENOTAVAILABLE = "353";
        public const string INVALIDADDRESS = "591";
    }
   
    public struct TNTAccounts
    {
        public const string TNTNonMachineableAccount = "300310595";
    }
    
    
    /// <summary>
    /// Two groups: short codes, and upper-case descriptive texts. Several texts are cut to 25
    /// characters, such as "FUEL SUPPLEMENT INDEX (EU", so they must be matched exactly as written
    /// rather than by whole words.
    /// </summary>
    public struct TNTChargeCode
    {
        public const string FRT = "FRT";
        public const string EnhancedSecuritySurcharge = "ESS00";
        public const string EnhancedSecuritySurcharge62 = "ESS62";
        public const string EnhancedSecuritySurcharge01 = "ESS01";
        public const string FuelSurchargeNew = "FIRAA";
        public const string FuelSurcharge = "FIR00";
        public const string FuelSurchargeEUCode = "FIE00";
        public const string FuelSurchargeBECode = "FSIZZ";
        public const string VAT02 = "VAT02";
        public const string VAT305 = "VT305";
        /// <summary>
        /// OA is contained in OOA, so a substring test for OA also matches OOA.
        /// </summary>
        public const string OOA = "OOA";
        public const string OA = "OA";

        public const string FREIGHT = "FREIGHT";
        /// <summary>
        /// FuelSupplement is a prefix of FuelSurchargeEU and FuelSurchargeRO, and
        /// CustomerPriceIndex is a prefix of CustomerPriceIndex2008. A StartsWith or Contains test
        /// must check the longer values first or it will take the shorter one.
        /// </summary>
        public const string FuelSupplement = "FUEL SUPPLEMENT";
        public const string FuelSurchargeEU = "FUEL SUPPLEMENT INDEX (EU";
        public const string FuelSurchargeRO = "FUEL SUPPLEMENT INDEX (RO";
        public const string AdditionalHandlingSurcharge = "ENHANCED SECURITY SUPPLEM";
        public const string AdministrationCharge = "IMPORT ADMINISTRATION FEE";
        public const string CustomerPriceIndex = "CONSUMER PRICE INDEX";
        public const string CustomerPriceIndex2008 = "CONSUMER PRICE INDEX 2008";
        public const string GermanLkwMautSupplement = "GERMAN LKW MAUT SUPPLEMEN";
        /// <summary>
        /// VAT is also the start of the VAT02 code, so a prefix test for VATCharges matches that
        /// code too.
        /// </summary>
        public const string VATCharges = "VAT";
        public const string OuterAreas = "OUTER AREAS";
        public const string ResdentialCharge = "RESIDENTIAL ADDRESS";
        public const string SpecialHandlingNS = "SPECIAL HANDLING (NS)";
        public const string SpecialHandlingNC = "SPECIAL HANDLING (NC)";
        public const string ExceedsDimension = "EXCEEDS DIMENSION";
        public const string SNC = "SNC";
        public const string CSArrangedImportService = "CS ARRANGED IMPORT SERVIC";
        public const string FuelSurchargeIndex = "FSI00";
        
        //For netherland charges
        public const string FuelSurchargeNL = "FSI";
        public const string DiscountedFuelSurchargeNL = "DFS";
        public const string VATChargesNL = "BTW";
        public const string ResdentialChargesNL = "RES";
        public const string MC = "MC";
        public const string RMP = "RMP";
        public const string OS = "OS";
        public const string MHP = "MHP";
        public const string RSP = "RSP";
        public const string CTR = "CTR";
        public const string ITO = "ITO2";
        public const string RPF = "RPF";
        public const string NonStackableCharges = "SNS";

        public const string INSURANCE = "INSURANCE";
        public const string RESOLVEDWRONGADDRESS = "RESOLVED WRONG ADDRESS";
        public const string CPI = "CPI";
        public const string GLMS = "GLMS";
    }
    
    
    /// <summary>
    /// Delivery status codes of two or three upper-case letters.
    /// </summary>
    public struct TNTDeliverySummaryCodes
    {
        public const string Exception = "EXC";
        public const string InTransit = "INT";
        public const string Delivered = "DEL";
        public const string ConsignmentNotFound = "CNF";
        public const string OutForDelivery = "OD";
        public const string PickUp = "PU";
    }
    /// <summary>
    /// Two-letter package codes, distinct from the "01T" and "02T" values in TNTPackageTypes.
    /// </summary>
    public struct TNTDomesticPackageTypes
    {
        public const string Document = "EN";
        public const string NonDocument = "BX";
    }
    /// <summary>
    /// Short P-prefixed codes plus one full message text, which is matched as a whole sentence.
    /// </summary>
    public struct TNTErrorMessage
    {
        public const string STANDARDRATES = "P13";
        public const string SERVICENOTALLOWED = "P18";
        public const string SERVICENOTAVAILABLE = "P7";
        public const string DAYSERVICENOTALLOWED = "P64";
        public const string PRICECHECKINTERGATEFAILURE = "RATEID: RATE1 - PRICE CHECK INTERGATE FAILURE : NO RATES RETURNED";
    }
    /// <summary>
    /// The GlobalExpress and NextDay members hold the same label codes (EX, EX12, EX10, EX09), so
    /// the code alone does not tell which service was chosen.
    /// </summary>
    public struct TNTExpressLabelServiceTypes
    {
        public const string NextDayDelivery = "EX";
        public const string NextDay1200 = "EX12";
        public const string NextDay1000 = "EX10";
        public const string NextDay0900 = "EX09";
        public const string SaturdayDelivery = "";
        public const string Saturday1200 = "";
        public const string Saturday1000 = "";
        public const string Saturday0900 = "";
        public const string GlobalExpress = "EX";
        public const string GlobalExpress1200 = "EX12";
        public const string GlobalExpress1000 = "EX10";
        public const string GlobalExpress0900 = "EX09";
        public const string EconomyExpress = "EC";
        public const string EconomyExpress1200 = "EC12";
    }
    /// <summary>
    /// Three-character codes ending in T.
    /// </summary>
    public struct TNTPackageTypes
    {
        public const string Document = "01T";
        public const string NonDocument = "02T";
    }
    /// <summary>
    /// The next-day and Saturday codes are identical to those in TNTServiceTypesInInvoice. The
    /// global express codes differ, for example 12TNT here against 12N or 12D on invoices.
    /// </summary>
    public struct TNTServiceTypes
    {
        public const string GlobalExpress = "15TNT";
        public const string EconomyExpress = "48TNT";
        public const string EconomyExpress1200 = "412";
        public const string NextDayDelivery2Days = "2";
        public const string SaturdayDelivery = "S";
        public const string Saturday1200 = "SA";
        public const string Saturday1000 = "ST";
        public const string Saturday0900 = "SN";
        public const string GlobalExpress1200 = "12TNT";
        public const string GlobalExpress1000 = "10TNT";
        public const string GlobalExpress0900 = "09TNT";
        public const string EconAirFrightD2D = "87";
        public const string EconAirFrightD2A = "88";
        public const string DomesticSameday = "";
        public const string DomesticRoadExpress = "";
        
        public const string NextDayDelivery = "1";
        public const string NextDay1200 = "AM";
        public const string NextDay1000 = "BT";
        public const string NextDay0900 = "BN";
    }

    /// <summary>
    /// Invoice codes pair N and D suffixes for one timed service (12N and 12D, 09N and 09D), so
    /// mapping back to a booking code has to accept both.
    /// </summary>
    public struct TNTServiceTypesInInvoice
    {
        public const string TNTExpressN = "15N";
        public const string TNTExpressD = "15D";
        public const string TNTEconomyExpress = "48N";        
        public const string TNT1000Express = "10N";

        public const string NextDayDelivery = "1";
        public const string NextDay1200 = "AM";
        public const string NextDay1000 = "BT";
        public const string NextDay0900 = "BN";

        public const string SaturdayDelivery = "S";
        public const string Saturday1200 = "SA";
        public const string Saturday1000 = "ST";
        public const string Saturday0900 = "SN";

        public const string EconomyExpress1200 = "412";
        public const string GlobalExpress1200N = "12N";
        public const string GlobalExpress1000D = "10D";
        public const string GlobalExpress0900N = "09N";
        public const string GlobalExpress1200D = "12D";
        public const string GlobalExpress0900D = "09D";
        public const string DomesticRoadExpress = "76";
        public const string OvernightExpress = "75";

        public const string DomesticSameday = "701";
    }
    /// <summary>
    /// DDP 0, DDU 1, DAP 2. The member names are the Incoterms abbreviations themselves, so
    /// ToString yields the term.
    /// </summary>
    public enum TNTTermsTrade
    {
        DDP,
        DDU,
        DAP
    }

    /// <summary>
    /// Domestic limits: package 360 by 180 by 210, package weight 1000 whether palletised or not,
    /// and 2000 for the whole shipment. Every TNTValidation struct declares the same six field
    /// names. Constants on separate types cannot be reached through a shared interface, so choosing
    /// a limit set means naming the struct explicitly.
    /// </summary>
    public struct TNTValidation_Domestic
    {
        public const int PackageLength = 360;
        public const int PackageWidth = 180;
        public const int PackageHeight = 210;
        public const int PackageWeightNonPalletised = 1000;
        public const int PackageWeightPalletised = 1000;
        public const int ShipmentWeight = 2000;        
    }

    /// <summary>
    /// Only this set allows package height 180 and shipment weight 7000; the other non-domestic
    /// sets use height 150.
    /// </summary>
    public struct TNTValidation_European_EconomyExpress
    {
        public const int PackageLength = 240;
        public const int PackageWidth = 120;
        public const int PackageHeight = 180;
        public const int PackageWeightNonPalletised = 70;
        public const int PackageWeightPalletised = 1000;
        public const int ShipmentWeight = 7000;
    }

    /// <summary>
    /// Same values as TNTValidation_European_GlobalExpress and both GlobalExpress1200 sets:
    /// palletised 500, shipment 500.
    /// </summary>
    public struct TNTValidation_European_EconomyExpress1200
    {
        public const int PackageLength = 240;
        public const int PackageWidth = 120;
        public const int PackageHeight = 150;
        public const int PackageWeightNonPalletised = 70;
        public const int PackageWeightPalletised = 500;
        public const int ShipmentWeight = 500;
    }

    public struct TNTValidation_European_GlobalExpress
    {
        public const int PackageLength = 240;
        public const int PackageWidth = 120;
        public const int PackageHeight = 150;
        public const int PackageWeightNonPalletised = 70;
        public const int PackageWeightPalletised = 500;
        public const int ShipmentWeight = 500;
    }

    /// <summary>
    /// The 0900 and 1000 sets in both regions are identical (package 30, palletised 0, shipment
    /// 210), so a change meant for all of them must be made in four structs.
    /// </summary>
    public struct TNTValidation_European_GlobalExpress0900
    {
        public const int PackageLength = 240;
        public const int PackageWidth = 120;
        public const int PackageHeight = 150;
        public const int PackageWeightNonPalletised = 30;
        public const int PackageWeightPalletised = 0;
        public const int ShipmentWeight = 210;
    }

    public struct TNTValidation_European_GlobalExpress1000
    {
        public const int PackageLength = 240;
        public const int PackageWidth = 120;
        public const int PackageHeight = 150;
        public const int PackageWeightNonPalletised = 30;
        public const int PackageWeightPalletised = 0;
        public const int ShipmentWeight = 210;
    }

    public struct TNTValidation_European_GlobalExpress1200
    {
        public const int PackageLength = 240;
        public const int PackageWidth = 120;
        public const int PackageHeight = 150;
        public const int PackageWeightNonPalletised = 70;
        public const int PackageWeightPalletised = 500;
        public const int ShipmentWeight = 500;
    }

    /// <summary>
    /// Shipment weight 1500 here, against 7000 for the European economy set; the palletised limit
    /// is 1000 in both.
    /// </summary>
    public struct TNTValidation_NonEuropean_EconomyExpress
    {
        public const int PackageLength = 240;
        public const int PackageWidth = 120;
        public const int PackageHeight = 150;
        public const int PackageWeightNonPalletised = 70;
        public const int PackageWeightPalletised = 1000;
        public const int ShipmentWeight = 1500;
    }

    /// <summary>
    /// Matches the non-European economy set, not the European EconomyExpress1200 set, which has
    /// palletised 500 and shipment 500.
    /// </summary>
    public struct TNTValidation_NonEuropean_EconomyExpress1200
    {
        public const int PackageLength = 240;
        public const int PackageWidth = 120;
        public const int PackageHeight = 150;
        public const int PackageWeightNonPalletised = 70;
        public const int PackageWeightPalletised = 1000;
        public const int ShipmentWeight = 1500;
    }

    public struct TNTValidation_NonEuropean_GlobalExpress
    {
        public const int PackageLength = 240;
        public const int PackageWidth = 120;
        public const int PackageHeight = 150;
        public const int PackageWeightNonPalletised = 70;
        public const int PackageWeightPalletised = 500;
        public const int ShipmentWeight = 500;
    }

    public struct TNTValidation_NonEuropean_GlobalExpress0900
    {
        public const int PackageLength = 240;
        public const int PackageWidth = 120;
        public const int PackageHeight = 150;
        public const int PackageWeightNonPalletised = 30;
        public const int PackageWeightPalletised = 0;
        public const int ShipmentWeight = 210;
    }

    public struct TNTValidation_NonEuropean_GlobalExpress1000
    {
        public const int PackageLength = 240;
        public const int PackageWidth = 120;
        public const int PackageHeight = 150;
        public const int PackageWeightNonPalletised = 30;
        public const int PackageWeightPalletised = 0;
        public const int ShipmentWeight = 210;
    }

    public struct TNTValidation_NonEuropean_GlobalExpress1200
    {
        public const int PackageLength = 240;
        public const int PackageWidth = 120;
        public const int PackageHeight = 150;
        public const int PackageWeightNonPalletised = 70;
        public const int PackageWeightPalletised = 500;
        public const int ShipmentWeight = 500;
    }

    /// <summary>
    /// Shares its name with System.Threading.Tasks.TaskStatus, so a file importing both namespaces
    /// must qualify it. Pending is 0 and so is the default.
    /// </summary>
    public enum TaskStatus
    {
        Pending,
        Completed
    }

    /// <summary>
    /// Numbered from 1, so default 0 matches no member.
    /// </summary>
    public enum TicketAssigendType {
        Assigned_To = 1, 
        Followers = 2, 
        Mentioned = 3 
    }
    /// <summary>
    /// A single member at 1; default 0 is not a member.
    /// </summary>
    public enum TicketDetailDateType {
        Reminder = 1,
    }

    /// <summary>
    /// Normal is 0 and so is the default.
    /// </summary>
    public enum TicketDraftMessageType {
        Normal = 0,
        Quote = 1,
        Edit = 2
    }

    /// <summary>
    /// Numbered 1 to 3; default 0 is none of them.
    /// </summary>
    public enum TicketMasterUpdateType {
        Insert = 1,
        Subject = 2,
        InvoiceType = 3
    }

    /// <summary>
    /// Display strings for the SupportPlanMasterTypes names. They contain spaces and a hyphen, so
    /// comparisons with stored plan names must match them exactly.
    /// </summary>
    public struct TicketPlanTypes
    {
        public const string Essentials = "Essentials";
        public const string Pro_Starter = "Pro Starter";
        public const string Always_There = "Always There";
        public const string Pro_Active = "Pro-Active";
    }

}

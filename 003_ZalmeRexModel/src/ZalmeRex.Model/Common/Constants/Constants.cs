/*
 * Holds the model layer's fixed values as members of one class. These include tab positions,
 * numeric ids, setting-key and tag names, and the literal column headers or column positions of
 * many carriers' invoice and tariff files. It also holds tracking-status code sets, country-code
 * lists, enhanced-cover amount lists and limit values. Most members are const, so each caller
 * compiles the value into itself; the static readonly and plain static fields are read at run time
 * instead. The static constructor builds EnhancedCoverRangeMessage once, from GlobalSettings and
 * the two cover arrays. The nested TNT_INVOICE_HEADER struct returns header names chosen by
 * invoice file type, and several of its answers reuse other groups' constants.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZalmeRex.Model.Common.Constants
{
    /// <summary>
    /// Class for storing all hard coded values
    /// </summary>
    public class Constants
    {
        #region public vraiables

        /// <summary>
        /// An int const: any assembly comparing against it keeps the value it was built with, so a
        /// change takes effect only after every caller is rebuilt.
        /// </summary>
        public const int adminId = 2;
        /// <summary>
        /// The first tab set runs 0 to 10, then 12 and 13. Position 11 has no name in this set.
        /// </summary>
        public const int shippingOrderTabIndex = 0;
        /// <summary>
        /// Positions here are plain ints with no enum behind them, so nothing stops two names from
        /// sharing a value by mistake. Check the whole list before adding one.
        /// </summary>
        public const int addressBookTabIndex = 1;
        public const int trackingHistoryTabIndex = 2;
        public const int preferencesTabIndex = 3;
        public const int suppliesTabIndex = 4;
        public const int helpTabIndex = 5;
        /// <summary>
        /// Logout is numbered among the ordinary tabs, so moving it shifts nothing else, but its
        /// number must stay distinct from every other tab in this first set.
        /// </summary>
        public const int logoutTabIndex = 6;
        public const int importTabIndex = 7;
        public const int quoteTabIndex = 8;
        public const int batchShippingTabIndex = 9;
        public const int reportTabIndex = 10;
        /// <summary>
        /// Jumps from 10 to 12. A new tab given 11 would fill the gap without renumbering any
        /// existing one.
        /// </summary>
        public const int palletShippingOrderTabIndex = 12;
        /// <summary>
        /// The highest position in the first set. Values 0 to 13 are used except 11.
        /// </summary>
        public const int quickShipTabIndex = 13;

        /// <summary>
        /// Fixed numeric ids kept as int consts. Nothing in this class states what records they
        /// point at, so they should change only together with whatever data they were taken from.
        /// </summary>
        public const int USADBCUSTOMERID = 3791;
        public const int USADBGROUPID = 623;
        /// <summary>
        /// The identifier begins USDAS while the two above begin USADB. Use each name exactly as
        /// written.
        /// </summary>
        public const int USDASCUSTOMERID = 2923;

        /// <summary>
        /// Each of these four strings is the same text as its identifier. The text, not the
        /// identifier, is what any comparison or lookup sees.
        /// </summary>
        public const string ApplicationCulture = "ApplicationCulture";
        public const string Carrier = "Carrier";
        public const string ServiceCode = "ServiceCode";
        /// <summary>
        /// Separate from ServiceCode, so an import flow and a normal flow can hold different values
        /// under different names.
        /// </summary>
        public const string ImportServiceCode = "ImportServiceCode";

        /// <summary>
        /// Phone text kept as a string so the leading zero and the inner space survive exactly as
        /// displayed.
        /// </summary>
        public const string WOCustomerSupportPhone = "0330 0000000";
        /// <summary>
        /// The stored text is written in a different style from the identifier, so any lookup must
        /// use the constant itself rather than retyping the identifier's spelling.
        /// </summary>
        public const string GHOST_LOGIN_ID = "GhostLoginId";
        /// <summary>
        /// A relative folder prefix ending in a slash, so a file name can be appended directly:
        /// logo.png becomes CustomerLogos/logo.png. The identifier's spelling is kept as it stands.
        /// </summary>
        public const string CUSROMER_LOGO_PATH = "CustomerLogos/";

        #region CityLink Specific
        /// <summary>
        /// A path segment with no trailing slash, unlike CUSROMER_LOGO_PATH, so a separator must be
        /// added before appending a file name.
        /// </summary>
        public const string CITYLINK_EOD_PATH = "CityLink-EndOfDay";
        #endregion
        #region DHL SpecificMessageCatch
        /// <summary>
        /// Error codes are kept as strings, so a code received as the number 1003 must be turned
        /// into text before it can equal this constant.
        /// </summary>
        public const string DHLPickupServiceNotProvidedErrorCode = "1003";
        /// <summary>
        /// The two codes name different missing items, service versus service type, so a check for
        /// one does not cover the other.
        /// </summary>
        public const string DHLPickupServiceTypeNotProvidedErrorCode = "1000";
        #endregion

        #region Customer documents
        /// <summary>
        /// A file-name prefix ending in an underscore so an identifier can follow it directly:
        /// appending 42 gives POA_42.
        /// </summary>
        public const string POAFileStartName = "POA_";
        /// <summary>
        /// A relative folder ending in a slash. Joined with a name built from POAFileStartName it
        /// gives CustomerDocuments/POA/POA_42.
        /// </summary>
        public const string POAFilePath = "CustomerDocuments/POA/";
        /// <summary>
        /// The same prefix-plus-identifier pattern as POAFileStartName: appending 42 gives
        /// AccountForm_42.
        /// </summary>
        public const string AccountFormFileStartName = "AccountForm_";
        /// <summary>
        /// Ends in a slash like POAFilePath, so CustomerDocuments/AccountForm/AccountForm_42 is a
        /// straight concatenation.
        /// </summary>
        public const string AccountFormFilePath = "CustomerDocuments/AccountForm/";
        /// <summary>
        /// Unlike the prefix-and-folder pairs above, this is a complete relative file path with
        /// both folder and file name.
        /// </summary>
        public const string LetterOfIndemnity = "Indemnity/letterOfIndemnity.pdf";
        #endregion

        /// <summary>
        /// A second tab numbering, starting at 1, that overlaps the first set: both sets contain 1
        /// to 10. A bare number therefore does not tell which set it came from.
        /// </summary>
        public const int DashboardTabIndex = 1;
        public const int CRMTabIndex = 2;
        /// <summary>
        /// The value 3 here and preferencesTabIndex share a number, so they cannot sit as cases of
        /// one switch over both sets.
        /// </summary>
        public const int VaultTabIndex = 3;
        public const int AccountTabIndex = 4;
        public const int ZonesTabIndex = 5;
        public const int ResellerGroupTabIndex = 6;
        /// <summary>
        /// The value 7 here and importTabIndex share a number, so code that mixes both tab sets
        /// must keep them apart by context.
        /// </summary>
        public const int BookingTabIndex = 7;
        public const int SalesTabIndex = 8;
        public const int ManageTabIndex = 9;
        public const int InvoiceTabIndex = 10;
        /// <summary>
        /// The highest value in the second set, which runs 1 to 11 with no gaps.
        /// </summary>
        public const int ReportsTabIndex = 11;

        #region Webservice Plugins API Tags

        /// <summary>
        /// Tag names for plugin settings, in PascalCase, with each text being the word shown. Under
        /// a case-sensitive comparison, "vendorname" would not match.
        /// </summary>
        public const string VENDOR_NAME = "VendorName";
        public const string CONNECT_TO = "ConnectTo";
        public const string CURRENCY = "Currency";
        public const string TRANSACTION_TYPE = "TransactionType";
        /// <summary>
        /// The stored text ends in upper-case ID, so it differs from a PascalCase spelling ending
        /// in Id.
        /// </summary>
        public const string PARTNER_ID = "PartnerID";
        public const string PROTOCOL = "Protocol";
        /// <summary>
        /// URL in the stored text is all capitals, so a lookup for "SystemUrl" under a
        /// case-sensitive match would miss it.
        /// </summary>
        public const string SYSTEM_URL = "SystemURL";
        /// <summary>
        /// There are four notification tag names: a plain one, an AnyToAny one, and an import
        /// counterpart for each. Every one is distinct text, so reading one never returns another's
        /// value.
        /// </summary>
        public const string NOTIFICATION_URL = "NotificationURL";
        public const string ANYTOANY_NOTIFICATION_URL = "AnyToAnyNotificationURL";
        public const string IMPORT_NOTIFICATION_URL = "ImportNotificationURL";
        /// <summary>
        /// The longest of the four notification tags. It combines both the AnyToAny and the Import
        /// qualifiers.
        /// </summary>
        public const string ANYTOANY_IMPORT_NOTIFICATION_URL = "AnyToAnyImportNotificationURL";

        /// <summary>
        /// From here the names switch to lower camel or lower-case text, unlike the PascalCase tags
        /// above. The two groups cannot be mixed under a case-sensitive lookup.
        /// </summary>
        public const string loginUserId = "userId";
        /// <summary>
        /// A short abbreviated key rather than a full word. Callers must send or read exactly this
        /// text.
        /// </summary>
        public const string loginPassword = "pwd";
        /// <summary>
        /// Lower camel case, so sourceCountryCode and SourceCountryCode are different keys to an
        /// ordinal comparison.
        /// </summary>
        public const string SOURCE_COUNTRY_CODE = "sourceCountryCode";
        public const string WEIGHT = "weight";
        /// <summary>
        /// PackageType is PascalCase although it sits among lower camel keys. Its case must be
        /// matched as written.
        /// </summary>
        public const string PACKAGE_TYPE = "PackageType";
        public const string DEST_COUNTRY_CODE = "destCountryCode";
        /// <summary>
        /// The value is all lower case, unlike both its identifier and the camel-case keys beside
        /// it.
        /// </summary>
        public const string CustomerPrice = "customerprice";

        /// <summary>
        /// The three dimension keys are lower case. A request carrying all three needs each name
        /// spelled exactly as stored here.
        /// </summary>
        public const string LENGTH = "length";
        /// <summary>
        /// The stored text differs from the identifier. Any match has to use this exact text, not a
        /// spelling taken from the name.
        /// </summary>
        public const string BREADTH = "breath";
        public const string HEIGHT = "height";
        /// <summary>
        /// The collection and delivery postcode keys differ only in their first word, so swapping
        /// them would silently exchange the two postcodes.
        /// </summary>
        public const string COLLECTION_POST_CODE = "collectionPostCode";
        public const string DELIVERY_POST_CODE = "deliveryPostCode";

        #endregion

        /// <summary>
        /// The C# escape \\ produces one backslash, so the stored separator is six characters long.
        /// Splitting on it needs the whole string as one separator, for example String.Split with a
        /// string array, because splitting on a character array would cut at each symbol
        /// separately.
        /// </summary>
        public const string DelimiterOfAddress = "/\\@$~^";
        /// <summary>
        /// An HTML line-break tag. Text joined with it shows as separate lines only where it is
        /// written out as HTML.
        /// </summary>
        public const string LineBreak = "<br/>";
        /// <summary>
        /// A comma followed by one space: joining A and B gives "A, B", with no trailing separator
        /// if only the join places it between items.
        /// </summary>
        public const string Comma = ", ";

        /// <summary>
        /// The query-string start marker. Base plus ? plus a=1 gives base?a=1.
        /// </summary>
        public const string DelimeterOfURL = "?";
        /// <summary>
        /// The pair separator. Continuing the example, base?a=1 plus &amp; plus b=2 gives
        /// base?a=1&amp;b=2. The name differs from the one above only by its s.
        /// </summary>
        public const string DelimetersOfURL = "&";

        #region UPS Standard Box

        /// <summary>
        /// A display name with spaces and capitals. Comparisons against it must include both.
        /// </summary>
        public const string UPSStandardBox = "UPS Standard Box";
        /// <summary>
        /// An account identifier held as text, because it mixes digits and letters and so cannot be
        /// a numeric type.
        /// </summary>
        public const string UPSStandardBox_ACCOUNT_NO = "64873y";
        /// <summary>
        /// Lower-case action words. Activation and deactivation are two separate constants, so a
        /// check for one never matches the other.
        /// </summary>
        public const string ActivateUPSStandardBox = "activation";
        public const string DeActivateUPSStandardBox = "deactivation";
        /// <summary>
        /// These are complete user-facing sentences that differ only in the words activation and
        /// deactivation.
        /// </summary>
        public const string UPSStandardBoxActivationMail = "Your request for activation of UPS Standard Box has been sent to administrator.";
        public const string UPSStandardBoxDeActivationMail = "Your request for deactivation of UPS Standard Box has been sent to administrator.";

        #endregion

        #region UPS

        /// <summary>
        /// Account identifiers are held as strings. Four of the names below carry their value in
        /// the identifier, so a changed value would leave the name disagreeing with it.
        /// </summary>
        public const string UPS_INDIVIDUAL_ACCOUNT_NO = "290v56";
        public const string UPS_290v55_ACCOUNT_NO = "290v55";
        public const string UPS_E9926W_ACCOUNT_NO = "E9926W";
        public const string UPS_2X107F_ACCOUNT_NO = "2X107F";
        /// <summary>
        /// The stored value's letter case differs from the identifier's. An == comparison is
        /// case-sensitive, so match the stored text.
        /// </summary>
        public const string UPS_14X5A4_ACCOUNT_NO = "14x5a4";

        #endregion

        #region DHL

        /// <summary>
        /// Digit-only account numbers are still stored as strings, so exact width and any leading
        /// zeros are kept, and comparisons are text comparisons.
        /// </summary>
        public const string DHL_EXPORT_BT_ACCOUNT_NO = "417416171";
        public const string DHL_EXPORT_3PLUS_ACCOUNT_NO = "186141670";
        /// <summary>
        /// Export and import accounts are separate constants. Using the wrong direction's constant
        /// would still compile and simply compare against another account.
        /// </summary>
        public const string DHL_IMPORT_BT_ACCOUNT_NO = "957377824";

        #endregion

        #region I2I

        /// <summary>
        /// A digit-only account number kept as text, like the other carrier accounts.
        /// </summary>
        public const string I2I_ACCOUNT_NO = "321258077";

        #endregion

        #region TNT

        /// <summary>
        /// The same storage choice as the accounts above: text, compared exactly.
        /// </summary>
        public const string TNT_DOMESTIC_ACCOUNT_NO = "300310595";
        public const string TNT_300555776_ACCOUNT_NO = "300555776";
        /// <summary>
        /// A service display name that includes the parenthesised qualifier. A match must include
        /// the brackets and the space before them.
        /// </summary>
        public const string TNT_DOMESTIC_AUSTRALIA_SERVICE_NAME = "TNT (Domestic)";

        #endregion

        #region Extra markup

        /// <summary>
        /// An integer amount. When added to a decimal price, C# converts the int implicitly and
        /// exactly.
        /// </summary>
        public const int I2I_EXTRA_MARKUP = 5;

        #endregion

        /// <summary>
        /// Another integer amount that sits outside the region above but is used the same way, as a
        /// plain int.
        /// </summary>
        public const int Allport_Import_EXTRA_MARKUP = 10;

        /// <summary>
        /// A base address ending in a slash, so a relative page path can be appended without adding
        /// a separator.
        /// </summary>
        public const string HOME_PAGE_URL = "http://www.company.example/";

        /// <summary>
        /// Country type constants
        /// </summary>
        public const string UK = "UK";

        /// <summary>
        /// International constants
        /// </summary>
        public const string International = "Int.";

        /// <summary>
        /// Ireland constants 
        /// </summary>
        public const string IE = "IRELAND";

        /// <summary>
        /// Import start characters
        /// </summary>
        public const string ImportStartChar = "WO";

        /// <summary>
        /// Default value of Skip records
        /// </summary>
        public const int SKIP_RECORD_DEFAULT_VALUE = 1;

        /// <summary>
        /// Default page size for pagging
        /// </summary>
        public const int DEFAULT_PAGE_SIZE = 15;

        #region Delivery Surcharge constants

        /// <summary>
        /// Delivery surcharge value
        /// </summary>
        public static readonly decimal OUT_OF_AREA_SURCHARGE = 15;

        #endregion

        #region UPS constants

        /// <summary>
        /// A version tag kept as text, so "2.1" compares as a string and is never parsed as a
        /// number here.
        /// </summary>
        public const string UPS_CSV_VERSION = "2.1";

        #endregion


        #region Palletways constants

        /// <summary>
        /// A zone-name prefix ending in an underscore: adding zone code 5 gives UK_EU_5.
        /// </summary>
        public const string PalletwaysCollectionZonePrefix = "UK_EU_";
        /// <summary>
        /// XML Zone prefix for UPS  USA
        /// </summary>
        public const string UPSZonePrefixUSA = "US_";
        #endregion

        #region pallex constants

        /// <summary>
        /// Collection and delivery zones use different prefixes, so the same code yields two
        /// distinct keys: 5 becomes C_5 here and D_5 below.
        /// </summary>
        public const string PallexCollectionZonePrefix = "C_";
        public const string PallexDeliveryZonePrefix = "D_";

        #endregion

        #region CourierPlease constants
        /// <summary>
        /// An account identifier held as text, like the other account constants.
        /// </summary>
        public const string COURIER_PLEASE_ACCOUNT_NO = "113064067";
        #endregion

        #region UPS NL
        /// <summary>
        /// static readonly rather than const, so callers read the value at run time and pick up a
        /// change without being rebuilt. The M suffix makes the literal a decimal.
        /// </summary>
        public static readonly decimal UPS_NL_MinimumEnhancedCover = 85M;
        #endregion

        #endregion

        #region CSV File column init positions

        /* Invoice Version */
        public const int VERSION                                      = 0;

        /* Invoice Account Number */
        public const int ACCOUNT_NUMBER_SAAS                          = 1;
        /// <summary>
        /// These positions are integer column indices and are not contiguous. No constant names
        /// position 3, and the later gaps (6 to 9, 12, 14, 19, 21 to 25, 31, 36 to 42 and others)
        /// are likewise columns with no name here.
        /// </summary>
        public const int ACCOUNT_NUMBER                               = 2;

        /* Invoice Date */
      
        public const int INVOICE_DATE                                 = 4;

        /* Invoice Number */
        public const int INVOICE_NUMBER                               = 5;

        /* Invoice Amount */
        public const int INVOICE_AMOUNT                               = 10;

        /* Transaction Date */
        public const int TRANSACTION_DATE                             = 11;

        /* Lead Shipment Number */
        public const int LEAD_SHIPMENT_NUMBER                         = 13;

        /* Shipment Reference Number 1 */
        public const int SHIPMENT_REFERENCE_NUMBER1                   = 15;

        /* Shipment Reference Number 2 */
        public const int SHIPMENT_REFERENCE_NUMBER2                   = 16;

        /* bill Option Code */
        public const int BILL_OPTION_CODE                             = 17;

        /* package Quantity */
        public const int PACKAGE_QUANTITY                             = 18;

        /* tracking number */
        public const int TRACKING_NUMBER                              = 20;

        /* entered weight */
        public const int ENTERED_WEIGHT                               = 26;

        /* entered weight unit of measure */
        public const int ENTERED_WEIGHT_UNIT_OF_MEASURE               = 27;

        /* billed weight */
        public const int BILLED_WEIGHT                                = 28;

        /* billed weight unit of measure */
        public const int BILLED_WEIGHT_UNIT_OF_MEASURE                = 29;

        /* container Type */
        public const int CONTAINER_TYPE                               = 30;

        /* Package Dimensions */
        public const int PACKAGE_DIMENSIONS                           = 32;

        /* zone */
        public const int ZONE                                         = 33;

        /* charge category code*/
        public const int CHARGE_CATEGORY_CODE                         = 34;

        /* charge category detail code */
        public const int CHARGE_CATEGORY_DETAIL_CODE                  = 35;

        /* charge classification code */
        public const int CHARGE_CLASSIFICATION_CODE                   = 43;

        /* charge description code */
        public const int CHARGE_DESCRIPTION_CODE                      = 44;

        /* charge description */
        public const int CHARGE_DESCRIPTION                           = 45;

        /* tax indicator */
        public const int TAX_INDICATOR                                = 49;

        /* negotiated carrier discount */
        public const int NEGOTIATED_CARRIER_DISCOUNT                  = 51;

        /* net amount */
        public const int NET_AMOUNT                                   = 52;

        /* sender name */
        public const int SENDER_NAME                                  = 66;

        /* sender company name */
        public const int SENDER_COMPANY_NAME                          = 67;

        /* sender ddress line 1 */
        public const int SENDER_ADDRESS_LINE_1                        = 68;

        /* sender ddress line 2 */
        public const int SENDER_ADDRESS_LINE_2                        = 69;

        /* sender city */
        public const int SENDER_CITY                                  = 70;

        /* sender state */
        public const int SENDER_STATE                                 = 71;

        /* sender postal */
        public const int SENDER_POSTAL                                = 72;

        /* sender counntry */
        public const int SENDER_COUNTRY                               = 73;

        /* receiver name */
        public const int RECEIVER_NAME                                = 74;

        /* receiver company name */
        public const int RECEIVER_COMPANY_NAME                        = 75;

        /* receiver ddress line 1 */
        public const int RECEIVER_ADDRESS_LINE_1                      = 76;

        /* receiver ddress line 2 */
        public const int RECEIVER_ADDRESS_LINE_2                      = 77;

        /* receiver city */
        public const int RECEIVER_CITY                                = 78;

        /* receiver state */
        public const int RECEIVER_STATE                               = 79;

        /* receiver postal */
        public const int RECEIVER_POSTAL                              = 80;

        /* receiver counntry */
        public const int RECEIVER_COUNTRY                             = 81;

        #region UPS STANDARD BOX COLUMNS

        /* Invoice Amount - + */
        public const string INVOICE_AMOUNT_UPS_STANDARD_BOX           = "Invoice Amount";

        /* Ship Date */
        public const string SHIP_DATE_UPS_STANDARD_BOX                = "ShipDate";


        /* Customer Reference Numbers */
        public const string CUSTOMER_REFERENCE_NUMBERS_UPS_STANDARD_BOX = "CustRef";

        /* bill Option Code */
        public const string Bill_Option_Code_UPS_STANDARD_BOX        = "Bill Option Code";

        /* package Quantity*/
        public const string PCS_UPS_STANDARD_BOX                      = "Pcs";

        /* tracking number*/
        public const string TRACKING_NO_UPS_STANDARD_BOX              = "TrackingNo";

        /* Weight*/
        public const string WEIGHT_UPS_STANDARD_BOX                   = "Weight";

        /* entered weight unit of measure */
        public const string ENTERED_WEIGHT_UNIT_OF_MEASURE_UPS_STANDARD_BOX = "Entered Weight Unit of Measure";

        /* billed weight */
        public const string BILLED_WEIGHT_UPS_STANDARD_BOX            = "Billed Weight";

        /* billed weight unit of measure */
        public const string BILLED_WEIGHT_UNIT_OF_MEASURE_UPS_STANDARD_BOX = "Billed Weight Unit of Measure";

        /* container Type */
        public const string CONTAINER_TYPE_UPS_STANDARD_BOX           = "Container Type";

        /* zone */
        public const string Zone_UPS_STANDARD_BOX                     = "Zone";

        /* charge classification code */
        public const string CHARGE_CLASSIFICATION_CODE_UPS_STANDARD_BOX = "ChargeCode";

        /* charge description code */
        public const string CHARGE_DESCRIPTION_CODE_UPS_STANDARD_BOX   = "ChargeDesc";

        /* charge description */
        public const string CHARGE_DESCRIPTION_UPS_STANDARD_BOX        = "CustChrg";

        /* tax indicator */
        public const string TAX_INDICATOR_CUSTCHRGVAT_UPS_STANDARD_BOX = "CustChrgVat";        

        /* net Amount */
        public const string ALLPORT_CUSTCHRGVAL_UPS_STANDARD_BOX       = "CustChrgVal";

        /* sender name */
        public const string FROM1_COMPANY_NAME_UPS_STANDARD_BOX        = "From1";

        /* sender ddress line 1 */
        public const string FROM2_UPS_STANDARD_BOX                     = "From2";

        /* sender ddress line 2 */
        public const string FROM3_UPS_STANDARD_BOX                     = "From3";

        /* sender city */
        public const string FROM4_UPS_STANDARD_BOX                     = "From4";

        /* sender state */
        public const string FROM5_UPS_STANDARD_BOX                     = "From5";

        /* sender postal */
        public const string FromPC_UPS_STANDARD_BOX                    = "FromPC";

        /* receiver name */
        public const string To1_COMPANY_NAME_UPS_STANDARD_BOX          = "To1";

        /* receiver ddress line 1 */
        public const string To2_UPS_STANDARD_BOX                       = "To2";

        /* receiver ddress line 2 */
        public const string To3_UPS_STANDARD_BOX                       = "To3";



        /* receiver city */
        public const string To4_UPS_STANDARD_BOX                       = "To4";

        /* receiver state */
        public const string To5_UPS_STANDARD_BOX                       = "To5";

        /* receiver postal */
        public const string ToPC_UPS_STANDARD_BOX                      = "ToPC";

        #endregion

        #region FEDEX COLUMNS

        /* Invoice Number */
        public const string FEDEX_INVOICE_NUMBER                      = "Invoice Number";

        /* Invoice Date */
        public const string FEDEX_INVOICE_DATE                        = "Invoice Date";

        /* Invoice Account Number */
        public const string FEDEX_BILL_TO_ACCOUNT                     = "Bill-to Account Number";

        /* Invoice Amount (INBOUND) Net Charge (OUTBOUND) */
        public const string FEDEX_INV_CHARGE                          = "Total Standard Charges";

        /* Sender Name */
        public const string FEDEX_SHIPPER_NAME                        = "Sender Contact Name";

        /* Sender Company Name */
        public const string FEDEX_SHIPPER_COMPANY                     = "Sender Company Name";

        /* Sender Address Line 1 */
        public const string FEDEX_SHIPPER_ADDRESS_1                   = "Sender Address Line 1";

        /* Sender Address Line 2 */
        public const string FEDEX_SHIPPER_ADDRESS_2                   = "Sender Address Line 2";

        /* Sender Address Line 3 */
        public const string FEDEX_SHIPPER_ADDRESS_3                   = "Sender Address Line 3";

        /* Sender City */
        public const string FEDEX_SHIPPER_CITY                        = "Sender Address City";

        /* Sender State */
        public const string FEDEX_ST                                  = "Sender Address State";

        /* Sender Postcode */
        public const string FEDEX_POSTAL                              = "Sender Address Postal";

        /* Sender Country */
        public const string FEDEX_CNTRY1                              = "Sender Address Country/Territory";

        /* Receiver Name */
        public const string FEDEX_RECIPIENT_NAME                      = "Recipient Contact Name";

        /* Receiver Company Name */
        public const string FEDEX_RECIPIENT_COMPANY                   = "Recipient Company Name";

        /* Receiver Address Line 1 */
        public const string FEDEX_RECIPIENT_ADDRESS_1                 = "Recipient Address Line 1";

        /* Receiver Address Line 2 */
        public const string FEDEX_RECIPIENT_ADDRESS_2                 = "Recipient Address Line 2";

        /* Receiver Address Line 3 */
        public const string FEDEX_RECIPIENT_ADDRESS_3                 = "Recipient Address Line 3";

        /* Receiver City */
        public const string FEDEX_RECIPIENT_CITY                      = "Recipient Address City";

        /* Receiver State */
        public const string FEDEX_ST2                                 = "Recipient Address State";

        /* Receiver Postcode */
        public const string FEDEX_POSTAL2                             = "Recipient Address Postal";

        /* Receiver Country */
        public const string FEDEX_CNTRY2                              = "Recipient Address Country/Territory";

        /* Service description */
        public const string FEDEX_SVC                                 = "Service";

        /* Package Type */
        public const string FEDEX_PKG                                 = "Packaging";

        /* Ship Date */
        public const string FEDEX_SHIP_DATE                           = "Ship Date";

        /* tracking number*/
        public const string FEDEX_TRACKING_NUMBER                     = "Air Waybill Number";

        /* Shipper Reference 1 */
        public const string FEDEX_REF_1                               = "Shipper Reference 1";

        /* Shipper Reference 2 */
        public const string FEDEX_REF_2                               = "Shipper Reference 2";

        /* Shipper Reference 3 */
        public const string FEDEX_REF_3                               = "Shipper Reference 3";

        /* Package Dimensions */
        public const string FEDEX_LENGTH                              = "Length";

        /* Package Dimensions */
        public const string FEDEX_WIDTH                               = "Width";

        /* Package Dimensions */
        public const string FEDEX_HEIGHT                              = "Height";

        /* Package Count */
        public const string FEDEX_PCS                                 = "Pieces";

        /* weight */
        public const string FEDEX_ORIG_WT                             = "Actual Weight";

        /* weight unit */
        public const string FEDEX_WT_UNIT                             = "Weight Unit of Measure";

        /* billing country*/
        public const string FEDEX_BILLING_COUNTRY                     = "Billing Country";

        /* invoice type*/
        public const string FEDEX_INVOICE_TYPE                        = "Invoice Type";

        /* Net charge*/
        public const string FEDEX_NET_CHRG                            = "Air Waybill Total Amount";
        #endregion
        #region Aramex Columns of Csv

        /// <summary>
        /// Each value in this group is the exact column header text. The identifier suffix is only
        /// a label and can differ from the header.
        /// </summary>
        public const string Aramex_Payer = "Payer";
        public const string Aramex_Service_Type = "Service Type";
        public const string Aramex_Shipper_Name = "Shipper Name";
        public const string Aramex_Sender_Address = "Sender Address";
        public const string Aramex_Sender_Postal_code = "Sender Postal code";
        public const string Aramex_Item = "Item";
        /// <summary>
        /// The header includes both inner and trailing periods. Without them the text would not
        /// equal this constant.
        /// </summary>
        public const string Aramex_Bill_Doc = "Bill.Doc.";
        public const string Aramex_Description = "Description";
        public const string Aramex_Origin_Location = "Origin Location";
        public const string Aramex_Receiver_Name = "Receiver Name";
        public const string Aramex_Receiver_Address = "Receiver Address";
        public const string Aramex_Receiver_City = "Receiver City";
        public const string Aramex_Receiver_Postal_code = "Receiver Postal code";
        public const string Aramex_Destination_Location = "Destination Location";
        /// <summary>
        /// The same header text as SFExpress_Chargeable_Weight and COURIER_PLEASE_BILLED_WEIGHT. A
        /// header match alone does not tell those files apart.
        /// </summary>
        public const string Aramex_Chargeable_Weight = "Chargeable Weight";
        public const string Aramex_Base_charge = "Base charge";
        public const string Aramex_Other_charge = "Other charge";
        public const string Aramex_Tax = "Tax";
        /// <summary>
        /// "Net value", with a lower-case v, differs from SFExpress_Net_Amount and similar headers
        /// in other groups.
        /// </summary>
        public const string Aramex_Net_value = "Net value";
        public const string Aramex_Type = "Type";
        /// <summary>
        /// The identifier says pick-up, but the stored header is "Created on". Go by the stored
        /// text when matching.
        /// </summary>
        public const string Aramex_Pick_up = "Created on";
        /// <summary>
        /// A header with embedded spaces and an abbreviation, stored exactly as given.
        /// </summary>
        public const string Aramex_SD_Document_Cur = "SD Document Cur";
        /// <summary>
        /// A header that ends in a digit with no space before it.
        /// </summary>
        public const string Aramex_Name1 = "Name1";

        #endregion
        #region SF Express Columns of Csv

        /* Invoice Number */
        public const string SFExpress_NO = "NO.";

        /*  Invoice Date */
        public const string SFExpress_Invoice_Date = "Invoice Date";

        /* Invoice Number */
        public const string SFExpress_Invoice_NO = "Invoice NO.";

        /* Shipping ID */
        public const string SFExpress_WAYBILL_NO = "WAYBILL NO.";

        /*  Ship Date */
        public const string SFExpress_Billing_Date = "Billing Date";

        /*Pick-up Date*/
        public const string SFExpress_Pick_up_Date = "Pick-up Date";

        /*Delivery Date */
        public const string SFExpress_Delivery_Date = "Delivery Date";

        /// <summary>
        /// Has no block comment of its own. The same text is held by DXExpress_CustomerReference
        /// and UKMAIL_Packet_CUSTOMER_REF, and TNT_CUSTOMER_REFERENCE returns it for non-AU types.
        /// </summary>
        public const string SFExpress_Customer_Reference = "Customer Reference";

        /*Chargeable units */
        public const string SFExpress_Chargeable_unit = "Chargeable unit";

        /*weight */
        public const string SFExpress_Chargeable_Weight = "Chargeable Weight";

        /*Product */
        public const string SFExpress_Product = "Product";

        /// <summary>
        /// The consignee company and contact names are separate headers. Swapping them would
        /// exchange the two values.
        /// </summary>
        public const string SFExpress_Consignee_Company_Name = "Consignee Company Name";

        /// <summary>
        /// The parentheses are part of the header text, as with SFExpress_Shipper_Origin_Country.
        /// </summary>
        public const string SFExpress_Consignee_Destination_Country = "Consignee Destination (Country)";

        /*Consignee Contact Name*/
        public const string SFExpress_Consignee_Contact_Name = "Consignee Contact Name";

        /* Shipper Company Name */
        public const string SFExpress_Shipper_Company_Name = "Shipper Company Name";

        /* Shipper Origin (Country)*/
        public const string SFExpress_Shipper_Origin_Country = "Shipper Origin (Country)";

        /*shipper Contact Name*/
        public const string SFExpress_Shipper_Contact_Name = "Shipper Contact Name";

        /// <summary>
        /// "Currency" is also the text of CURRENCY and DXExpress_Currency, so these constants
        /// compare equal to one another.
        /// </summary>
        public const string SFExpress_Currency = "Currency";

        /* charge type */
        public const string SFExpress_Charge_Type = "Charge Type";

        /* charge amount */
        public const string SFExpress_Charge_Amount = "Charge Amount";

        /* discount amount */
        public const string SFExpress_Discount_Amount = "Discount Amount";

        /* Deduction Amount */
        public const string SFExpress_Deduction_Amount = "Deduction Amount";

        /*GST/VAT AMOUNT */
        public const string SFExpress_GST_VAT_Amount = "GST / VAT Amount";

        /* Net Amount */
        public const string SFExpress_Net_Amount = "Net Amount";

        /// <summary>
        /// The freight and fuel charges are separate headers from Charge Type and Charge Amount
        /// above.
        /// </summary>
        public const string SFExpress_FRT_CRG = "Freight Charges";

        /// <summary>
        /// The same text as COURIER_PLEASE_FUEL_SURCHARGE and Interlink_Fuel_Surcharge, but not the
        /// same as DPD_Fuel_Surcharge, which is longer.
        /// </summary>
        public const string SFExpress_FUEL_CRG = "Fuel Surcharge";

        #endregion
        #region DPD Columns of Csv

        /* EXTRA CHARGE */
        public const string DPD_Toeslag_charge = "Toeslag";

        /* INSURANCE */
        public const string DPD_Insurance = "Higher Insurance";

        /* Toll */
        public const string DPD_Toll_charge = "verzoll_gebuehr";

        /* SatEXPRESS */
        public const string DPD_SatExpress = "Saturday";

        /* COD */
        public const string DPD_COD_charge = "COD Toeslag";

        /* DPD_Maut_Collection */
        public const string DPD_Maut_Collection = "mautpreis";

        /// <summary>
        /// From here to DPD_Delivery_Address the header texts repeat the Interlink group one for
        /// one, except the fuel surcharge. They are still separate constants, so editing one group
        /// leaves the other unchanged.
        /// </summary>
        public const string DPD_Date = "Date";

        /// <summary>
        /// "Consignment" is also UKMAIL_CONSIGNMENT's text.
        /// </summary>
        public const string DPD_Consignment = "Consignment";

        /// <summary>
        /// A header whose text is the word Header itself.
        /// </summary>
        public const string DPD_Header = "Header";

        public const string DPD_Parcel_No = "Parcel No";

        /// <summary>
        /// The product code and description are separate columns, as are the service code and
        /// description below.
        /// </summary>
        public const string DPD_Product_Code = "Product Code";

        public const string DPD_Product_Description = "Product Description";

        public const string DPD_Service_Code = "Service Code";

        public const string DPD_Service_Description = "Service Description";

        /// <summary>
        /// A header text that the Interlink group repeats exactly.
        /// </summary>
        public const string DPD_Depot_No = "Depot No";

        /// <summary>
        /// Collection and Delivery are one-word headers. Within this group they are distinct texts.
        /// </summary>
        public const string DPD_Collection = "Collection";

        public const string DPD_Delivery = "Delivery";

        /// <summary>
        /// The apostrophe-free spelling "Senders" is the exact header text.
        /// </summary>
        public const string DPD_Senders_Ref = "Senders Ref";

        /// <summary>
        /// "Weight" is shared by many groups here, including the pallet, Fastway and UK Mail
        /// headers.
        /// </summary>
        public const string DPD_Weight = "Weight";

        public const string DPD_Items = "Items";

        public const string DPD_VAT_Code = "VAT Code";

        /// <summary>
        /// A one-word header. Revenue and Surcharge below are separate columns.
        /// </summary>
        public const string DPD_Revenue = "Revenue";

        public const string DPD_Surcharge = "Surcharge";

        /// <summary>
        /// This is the one header in the shared block whose text differs from Interlink's version:
        /// it adds "and Exchange Rate".
        /// </summary>
        public const string DPD_Fuel_Surcharge = "Fuel Surcharge and Exchange Rate";

        /// <summary>
        /// Third- and fourth-party collection are two separate charge headers.
        /// </summary>
        public const string DPD_Third_Party_Collection = "Third Party Collection";

        public const string DPD_Fourth_Party_Collection = "Fourth Party Collection";

        public const string DPD_Congestion_Charge = "Congestion Charge";

        public const string DPD_Customs_Charge = "Customs Charge";

        /// <summary>
        /// The charge-type headers from here to DPD_Contractual_Liability are all written with
        /// capitalised words, and each exact spelling is needed to match.
        /// </summary>
        public const string DPD_Return_To_Consignor_Charge = "Return to Consignor Charge";

        public const string DPD_Failed_Collection_Charge = "Failed Collection Charge";

        /// <summary>
        /// A zone name used as a header, not a charge amount heading like the neighbours.
        /// </summary>
        public const string DPD_Scottish_Delivery_Zone = "Scottish Delivery Zone";

        public const string DPD_Duty_Charge = "Duty Charge";

        public const string DPD_Handling_Charge = "Handling Charge";

        public const string DPD_Contractual_Liability = "Contractual Liability";

        /// <summary>
        /// A one-word header, separate from Contractual_Liability above.
        /// </summary>
        public const string DPD_Cover = "Cover";

        /// <summary>
        /// Country Code and Country are separate columns: one holds the code, the other the name.
        /// </summary>
        public const string DPD_Country_Code = "Country Code";

        public const string DPD_Country = "Country";

        /// <summary>
        /// Second and third references, with no first-reference entry in this group. Senders Ref
        /// above plays that role.
        /// </summary>
        public const string DPD_Second_Ref = "Second Ref";

        public const string DPD_Third_Ref = "Third Ref";

        /// <summary>
        /// The last header the DPD and Interlink groups share. Everything below it is DPD-only.
        /// </summary>
        public const string DPD_Delivery_Address = "Delivery Address";
        /// <summary>
        /// A one-word header for the extra-charge code. Its identifier is far longer than its text.
        /// </summary>
        public const string DPD_Extra_Charge_Code = "Extra";
        /// <summary>
        /// Only "City" is stored, without the Delivery qualifier in the identifier.
        /// </summary>
        public const string DPD_Delivery_City = "City";

        /// <summary>
        /// The delivery postcode header uses the word ZIP. Its text differs from Delivery Post Code
        /// used elsewhere.
        /// </summary>
        public const string DPD_Delivery_Post_Code = "ZIP Code";

        /// <summary>
        /// The identifier says delivery company, but the stored header is just "Name".
        /// </summary>
        public const string DPD_Delivery_Company = "Name";

        #endregion
        #region DX Freight  Columns of Csv

        /* Invoice Date */
        public const string DXFrieght_Date = "Date";

        /* Invoice No# */
        public const string DXFrieght_Consignment = "Cons No#";

        /* service used */
        public const string DXFrieght_Service = "Service";

        /* Number of Items */
        public const string DXFrieght_NoOfItems = "Number of Items";

        /* Consignment Weight */
        public const string DXFrieght_Weight = "Weight";

        /* Deliv Coll Name */
        public const string DXFrieght_Deliv_Coll_Name = "Deliv/Coll Name";

        /* Deliv Coll Town */
        public const string DXFrieght_Deliv_Coll_Town = "Deliv Coll Town";

        /* Customer Ref */
        public const string DXFrieght_Customer_Ref = "Customer Ref";

        /* Customer Code */
        public const string DXFrieght_Customer_Code = "Customer Code";

        /* Invoice Number */
        public const string DXFrieght_Invoice_No = "Invoice Number";

        /* Cons Price */
        public const string DXFrieght_Cons_Price = "Cons Price";

        /* Invoice Date */
        public const string DXFrieght_Invoice_Date = "Invoice Date";

        /* Deliv Post Code */
        public const string DXFrieght_Deliv_Post_Code = "Deliv Post Code";

        /* Charge Description */
        public const string DXFrieght_Charge_Description = "Charge Description";

        /* Unit Code/UOM */
        public const string DXFrieght_Unit_Code = "Unit Code/UOM";

        /* Account Number */
        public const string DXFrieght_Account_Number = "Account Number";

        #endregion

        #region DX Express  Columns of Csv

        /* Invoice No*/
        public const string DXExpress_Invoice_No = "Invoice Number";

        /* Invoice Date */
        public const string DXExpress_InvoiceDate = "Invoice Date";

        /* Billing Account Number */
        public const string DXExpress_BillingaccountNo = "Billing Account Number";

        /* Billing Account Name */
        public const string DXExpress_BillingaccountName = "Billing Account Name";

        /* manifest Number */
        public const string DXExpress_ManifestNo = "Manifest Number";

        /* collection date */
        public const string DXExpress_Collectiondate = "Collection Date";

        /* Customer Account Number */
        public const string DXExpress_CustomerAccountNo = "Customer Account Number";

        /* Customer Account Name */
        public const string DXExpress_CustomerAccountName = "Customer Account Name";

        /* Consignment Number */
        public const string DXExpress_ConsignmentNumber = "Consignment Number";

        /* Service description */
        public const string DXExpress_ServiceDescription = "Service Description";

        /* Time Option */
        public const string DXExpress_TimeOption = "Time Option";

        /* Delivery Zone */
        public const string DXExpress_DeliveryZone = "Delivery Zone";

        /* Number of Items */
        public const string DXExpress_NumberOfItems = "Number of Items";

        /* Consignment Weight */
        public const string DXExpress_ConsignmentWeight = "Consignment Weight";

        /* Compensation Level */
        public const string DXExpress_CompensationLevel = "Compensation Level";

        /* Consignment Price */
        public const string DXExpress_ConsignmentPrice = "Consignment Price";

        /* Currency */
        public const string DXExpress_Currency = "Currency";

        /* Customer PO */
        public const string DXExpress_CustomerPO = "Customer PO";

        /* Customer Reference */
        public const string DXExpress_CustomerReference = "Customer Reference";

        /* Consignee Name */
        public const string DXExpress_ConsigneeName = "Consignee Name";

        /* Delivery Town */
        public const string DXExpress_DeliveryTown = "DeliveryTown";

        /* Delivery Post Code */
        public const string DXExpress_DeliveryPostCode = "Delivery Post Code";

        /* Foreign Price */
        public const string DXExpress_ForeignPrice = "Foreign Price";

        /* Foreign Currency */
        public const string DXExpress_ForeignCurrency = "Foreign Currency";

        /* Current Rate */
        public const string DXExpress_ConvRate = "Conv. Rate";
        #endregion

        #region Hermes  Columns of Csv

        /* Invoice Date */
        public const string Hermes_Date = "Date";

        /* Invoice No# */
        public const string Hermes_Consignment = "Cons No#";

        /* service used */
        public const string Hermes_Service = "Service";

        /* Number of Items */
        public const string Hermes_NoOfItems = "Number of Items";

        /* Consignment Weight */
        public const string Hermes_Weight = "Weight";

        /* Deliv Coll Name */
        public const string Hermes_Deliv_Coll_Name = "Deliv/Coll Name";

        /* Deliv Coll Town */
        public const string Hermes_Deliv_Coll_Town = "Deliv Coll Town";

        /* Customer Ref */
        public const string Hermes_Customer_Ref = "Customer Ref";

        /* Customer Code */
        public const string Hermes_Customer_Code = "Customer Code";

        /* Invoice Number */
        public const string Hermes_Invoice_No = "Invoice Number";

        /* Cons Price */
        public const string Hermes_Cons_Price = "Cons Price";

        /* Invoice Date */
        public const string Hermes_Invoice_Date = "Invoice Date";

        /* Deliv Post Code */
        public const string Hermes_Deliv_Post_Code = "Deliv Post Code";

        /* Charge Description */
        public const string Hermes_Charge_Description = "Charge Description";

        /* Unit Code/UOM */
        public const string Hermes_Unit_Code = "Unit Code/UOM";

        /* Account Number */
        public const string Hermes_Account_Number = "Account Number";

        #endregion

        #region Interlink  Columns of Csv

        /// <summary>
        /// The same header texts as the DPD block apart from the fuel surcharge, kept as separate
        /// constants.
        /// </summary>
        public const string Interlink_Date = "Date";

        /// <summary>
        /// "Consignment" also equals DPD_Consignment and UKMAIL_CONSIGNMENT.
        /// </summary>
        public const string Interlink_Consignment = "Consignment";

        public const string Interlink_Header = "Header";

        /// <summary>
        /// "Parcel No" uses an abbreviated No without a period.
        /// </summary>
        public const string Interlink_Parcel_No = "Parcel No";

        public const string Interlink_Product_Code = "Product Code";

        public const string Interlink_Product_Description = "Product Description";

        /// <summary>
        /// Equals DPD_Service_Code and COURIER_PLEASE_SERVICE_CODE, since all three hold "Service
        /// Code".
        /// </summary>
        public const string Interlink_Service_Code = "Service Code";

        public const string Interlink_Service_Description = "Service Description";

        public const string Interlink_Depot_No = "Depot No";

        /// <summary>
        /// One-word header, equal to DPD_Collection.
        /// </summary>
        public const string Interlink_Collection = "Collection";

        public const string Interlink_Delivery = "Delivery";

        public const string Interlink_Senders_Ref = "Senders Ref";

        /// <summary>
        /// Shares "Weight" with DPD_Weight and others.
        /// </summary>
        public const string Interlink_Weight = "Weight";

        public const string Interlink_Items = "Items";

        public const string Interlink_VAT_Code = "VAT Code";

        /// <summary>
        /// One-word header, equal to DPD_Revenue.
        /// </summary>
        public const string Interlink_Revenue = "Revenue";

        public const string Interlink_Surcharge = "Surcharge";

        /// <summary>
        /// Plain "Fuel Surcharge". DPD_Fuel_Surcharge adds "and Exchange Rate", so the two groups
        /// differ in this one header.
        /// </summary>
        public const string Interlink_Fuel_Surcharge = "Fuel Surcharge";

        /// <summary>
        /// Third- and fourth-party collection charges are separate headers, as in the DPD group.
        /// </summary>
        public const string Interlink_Third_Party_Collection = "Third Party Collection";

        public const string Interlink_Fourth_Party_Collection = "Fourth Party Collection";

        public const string Interlink_Congestion_Charge = "Congestion Charge";

        public const string Interlink_Customs_Charge = "Customs Charge";

        /// <summary>
        /// "Return to Consignor Charge" has a lower-case "to", which must be matched exactly.
        /// </summary>
        public const string Interlink_Return_To_Consignor_Charge = "Return to Consignor Charge";

        public const string Interlink_Failed_Collection_Charge = "Failed Collection Charge";

        /// <summary>
        /// Matches DPD_Scottish_Delivery_Zone text for text.
        /// </summary>
        public const string Interlink_Scottish_Delivery_Zone = "Scottish Delivery Zone";

        public const string Interlink_Duty_Charge = "Duty Charge";

        public const string Interlink_Handling_Charge = "Handling Charge";

        public const string Interlink_Contractual_Liability = "Contractual Liability";

        /// <summary>
        /// Matches DPD_Cover.
        /// </summary>
        public const string Interlink_Cover = "Cover";

        /// <summary>
        /// Country Code and Country are separate columns here as well.
        /// </summary>
        public const string Interlink_Country_Code = "Country Code";

        public const string Interlink_Country = "Country";

        /// <summary>
        /// Second and third references, with no first reference in this group.
        /// </summary>
        public const string Interlink_Second_Ref = "Second Ref";

        public const string Interlink_Third_Ref = "Third Ref";

        /// <summary>
        /// The last Interlink header. This group has no DPD-style extras such as City or ZIP Code.
        /// </summary>
        public const string Interlink_Delivery_Address = "Delivery Address";
        #endregion

        #region COURIER PLEASE
        /* Invoice Date */
        public const string COURIER_PLEASE_CONSIGNMENT_DATE = "Consignment Date";

        /* Tracking No */
        public const string COURIER_PLEASE_TRACKING_NUMBER = "Consignment Ref.";

        /* Account No */
        public const string COURIER_PLEASE_ACCOUNT_NUMBER = "Customer";

        /* Invoice No */
        public const string COURIER_PLEASE_INVOICE_NUMBER = "Inv. No.";

        /* Invoice Date */
        public const string COURIER_PLEASE_INVOICE_DATE = "Inv. Date";

        /* Customer Reference*/
        public const string COURIER_PLEASE_CUSTOMER_REFERENCE = "Customer Ref.";

        /* ORIGIN POST CODE */
        public const string COURIER_PLEASE_ORIGIN_POSTCODE = "Origin Postcode";

        /* DESTINATION POST CODE */
        public const string COURIER_PLEASE_DESTINATION_POSTCODE = "Destination Postcode";   

        /* RECEIVER NAME*/
        public const string COURIER_PLEASE_RECEIVER_NAME = "Receiver Name";

        /* TOTAL ITEMS */
        public const string COURIER_PLEASE_TOTAL_ITEMS = "Total Items";

        /* BILLED WEIGHT */
        public const string COURIER_PLEASE_BILLED_WEIGHT = "Chargeable Weight";

        /* CONSIGNMENT NET VALUE (EXCL GST) */
        public const string COURIER_PLEASE_CONSIGNMENT_NET_VALUE_EXCL_GST = "Ex GST";

        /* OTHER */
        public const string COURIER_PLEASE_OTHER = "Other";

        /* GST */
        public const string COURIER_PLEASE_GST = "GST";

        /* FUEL SURCHARGE */
        public const string COURIER_PLEASE_FUEL_SURCHARGE = "Fuel Surcharge";

        /* INSURANCE */
        public const string COURIER_PLEASE_INSURANCE = "Insurance";

        /* SERVICE */
        public const string COURIER_PLEASE_SERVICE_CODE = "Service Code";

        /* ORIGIN CITY */
        public const string COURIER_PLEASE_ORIGIN_CITY = "Origin Locality";

        /* DESTINATION CITY */
        public const string COURIER_PLEASE_DESTINATION_CITY = "Destination Locality";
        #endregion

        #region UK Mail Columns of Csv

        /* Customer for UK Mail */
        public const string UKMAIL_CUSTOMER = "Customer";

        /* Customer Ref */
        public const string UKMAIL_CUSTOMER_REF = "Customer Ref";

        /* CONSIGNMENT */
        public const string UKMAIL_CONSIGNMENT = "Consignment";

        /* Invoice Number */
        public const string UKMAIL_INVOICE_NUMBER = "Invoice";

        /* INVOICE DATE */
        public const string UKMAIL_INVOICE_DATE = "Tax Point";

        /* Invoice Amount */
        public const string UKMAIL_Value = "Value";

        /* Job Date */
        public const string UKMAIL_JOB_DATE = "Job Date";

        /* Service */
        public const string UKMAIL_SERVICE = "Service";

        /* Zone */
        public const string UKMAIL_ZONE = "Zone";

        /* Items */
        public const string UKMAIL_ITEMS = "Items";

        /* Weight */
        public const string UKMAIL_BILLED_WEIGHT= "Weight";

        /* Reference */
        public const string UKMAIL_REFERENCE = "Reference";

        /* Address */
        public const string UKMAIL_ADDRESS = "Address";


        /* OUTER */
        public const string UKMAIL_OUTER = "OUTER";

        /* INNER */
        public const string UKMAIL_INNER = "INNER";

        /* VAT */
        public const string UKMAIL_VAT = "VAT";

        /* SUB TOTAL */
        public const string UKMAIL_SUB_TOTAL = "Sub Total";

        /*VAT AMOUNT  */
        public const string UKMAIL_VAT_AMOUNT = "Vat Amount";

        /* AMOUNT DUE  */
        public const string UKMAIL_AMOUNT_DUE = "Amount Due";

        /* VAT RATE  */
        public const string UKMAIL_VAT_RATE = "Vat Rate";

        /* SERVICE DESC  */
        public const string UKMAIL_SERVICE_DESC = "Service Desc";

        /* PRODUCT DESC  */
        public const string UKMAIL_PRODUCT_DESC = "Product Desc";

        /* BOOK IN CHARGE  */
        public const string UKMAIL_BOOKIN_CHARGE = "Book in Charge";

        /* IOD CHARGE  */
        public const string UKMAIL_IOD_CHARGE = "IOD Charge";

        /* IOW CHARGE  */
        public const string UKMAIL_IOW_CHARGE = "IOW Charge";

        /* LONG LENGTH CHARGE  */
        public const string UKMAIL_LONG_LENGTH_CHARGE = "Long Length Charge";

        /* HEAVY WEIGHT SURCHARGE  */
        public const string UKMAIL_HEAVY_WEIGHT_CHARGE = "Heavy Weight Surcharge";

        /* BACK KILO AMOUNT  */
        public const string UKMAIL_BACK_KILO_AMOUNT = "Back Kilo Amount";

        /*INSURANCE CHARGE  */
        public const string UKMAIL_INSURANCE_CHARGE = "Insurance Charge";

        /* WEIGHT TYPE */
        public const string UKMAIL_WEIGHT_TYPE = "Weight Type";
        #endregion

        #region UKMail Packet Columns of Csv

        /* ADDRESS UKMail-Packet */
        public const string UKMAIL_Packet_ADDRESS = "1st Line of Address";

        /* INVOICE NUMBER UKMail-Packet */
        public const string UKMAIL_Packet_INVOICE_NUMBER = "Invoice Number";

        /*  CUSTOMER_REF UKMail-Packet */
        public const string UKMAIL_Packet_CUSTOMER_REF = "Customer Reference";

        /*  INVOICE DATE UKMail-Packet */
        public const string UKMAIL_Packet_INVOICE_DATE = "Tax Point";

        /*  INV ACCOUNT NUMBER UKMail-Packet */
        public const string UKMAIL_Packet_INV_ACCOUNT_NUMBER = "INV Account Number";

        /*  Account Number UKMail-Packet */
        public const string UKMAIL_Packet_ACCOUNT_NUMBER = "Account Number";

        /*  JOB DATE UKMail-Packet */
        public const string UKMAIL_Packet_DATE = "Date";

        /*  CONSIGNMENT UKMail-Packet */
        public const string UKMAIL_Packet_CONSIGNMENT = "Cons No";

        /*  MAILING ID UKMail-Packet */
        public const string UKMAIL_Packet_MAILING_ID = "Mailing ID";

        /*  VAT UKMail-Packet */
        public const string UKMAIL_Packet_VAT = "VAT";

        /*  ITEMS UKMail-Packet */
        public const string UKMAIL_Packet_ITEMS = "Items";

        /*  WEIGHT UKMail-Packet */
        public const string UKMAIL_Packet_BILLED_WEIGHT = "Weight";

        /*  SERVICE UKMail-Packet */
        public const string UKMAIL_Packet_SERVICE = "Service";

        /*  PRICE UKMail-Packet */
        public const string UKMAIL_Packet_PRICE = "Price";

        /*  VALUE UKMail-Packet */
        public const string UKMAIL_Packet_Value = "Value";

        /*  SUB TOTAL UKMail-Packet */
        public const string UKMAIL_Packet_SUB_TOTAL = "Sub Total";

        /*  VAT AMOUNT UKMail-Packet */
        public const string UKMAIL_Packet_VAT_AMOUNT = "Vat Amount";

        /*  AMOUNT DUE UKMail-Packet */
        public const string UKMAIL_Packet_AMOUNT_DUE = "Amount Due";
        #endregion
        #region Whistle Columns of Csv
        /// <summary>
        /// Each header keeps its trailing period where shown. "Document No." without the period
        /// would be different text.
        /// </summary>
        public const string WHISTL_DOCUMENT_NO = "Document No.";

        /// <summary>
        /// Equal to DHL_PRODUCT_NAME, since both hold "Product Name".
        /// </summary>
        public const string WHISTL_PRODUCT_NAME = "Product Name";

        public const string WHISTL_CLIENT_ID = "Client ID";

        /// <summary>
        /// "Collection Point ID" ends in upper-case ID.
        /// </summary>
        public const string WHISTL_COLLECTIONPOINT_ID = "Collection Point ID";

        /// <summary>
        /// A process-date column, separate from any invoice date header.
        /// </summary>
        public const string WHISTL_PROCESS_DATE = "Process Date";

        /// <summary>
        /// The header ends in "No." with a period, unlike Consignment Number further down.
        /// </summary>
        public const string WHISTL_CUST_REF_NO = "Customer Reference No.";

        /// <summary>
        /// TNT_CONSIGNMENT_NUMBER returns this constant for the "new" file type. Editing it changes
        /// that TNT header too.
        /// </summary>
        public const string WHISTL_CONSIGNMENT_REF = "Consignment Reference";

        /// <summary>
        /// Quantity and Unit Price are separate columns from Total Amount.
        /// </summary>
        public const string WHISTL_QUANTITY = "Quantity";

        public const string WHISTL_UNIT_PRICE = "Unit Price";

        /// <summary>
        /// TNT_TOTAL_CHARGES returns this constant for the "au" file type, so the two share one
        /// text.
        /// </summary>
        public const string WHISTL_TOTAL_AMOUNT = "Total Amount";

        /// <summary>
        /// Consignment Number and Consignment Reference are separate headers with separate
        /// constants.
        /// </summary>
        public const string WHISTL_CONSIGNMENT_NUMBER = "Consignment Number";

        /// <summary>
        /// The bracketed suffix is part of the header text.
        /// </summary>
        public const string WHISTL_CONSIGNMENT_AMT = "Consignment Amount (LCY)";

        /// <summary>
        /// There is no space before the bracket, and Kg uses a capital K. Both must match exactly.
        /// </summary>
        public const string WHISTL_ITEM_WEIGHT = "Item Weight(Kg)";
        #endregion

        #endregion

                   
        /// <summary>
        /// File-type keys for TNT_INVOICE_HEADER. The struct compares them with ==, which is
        /// ordinal and case-sensitive, so "AU" or "New" match none of them and take each property's
        /// final branch.
        /// </summary>
        public const string TNTInvoiceFileTypeNew = "new";
        public const string TNTInvoiceFileTypeOld = "old";
        /// <summary>
        /// The "au" type switches most header properties to their alternative names. The address
        /// and delivery properties test only for "old".
        /// </summary>
        public const string TNTInvoiceFileTypeAU = "au";

        /// <summary>
        /// Answers TNT invoice column names for one file type. Thirty names are the same for every
        /// type and are stored in public fields. The rest are properties that compare headerType_
        /// with the three type keys on every read. A struct is copied on assignment, so changing a
        /// field on a copy leaves the original unchanged.
        /// </summary>
        public struct TNT_INVOICE_HEADER
        {
            /// <summary>
            /// Set only by the constructor. A default(TNT_INVOICE_HEADER) has it null, and then
            /// every property returns its final, non-matching branch.
            /// </summary>
            private string headerType_;

            /// <summary>
            /// Assigns headerType_ and then all thirty fixed names. None of the fixed names depends
            /// on headerType.
            /// </summary>
            public TNT_INVOICE_HEADER(string headerType)
            {
                this.headerType_ = headerType;

                // From here the fixed names are the same for every file type. Only the properties
                // below vary.
                this.TNT_INVOICE_DATE = "Invoice Date";
                this.TNT_PRODUCT_DESCRIPTION = "Product Description";
                // The slash is part of the header text, not a choice between two headers.
                this.TNT_SHIPMENT_MODE = "International/Domestic";
                // Holds "Surcharge", the same text as DPD_Surcharge and Interlink_Surcharge.
                this.TNT_FUEL_CHARGES = "Surcharge";
                // Written with underscores. The AU branch of TNT_NET_AMOUNT_FRT returns the spaced
                // form "Freight Only Charge", so the two are different texts.
                this.TNT_Freight_Only_Charge = "Freight_Only_Charge";
                // The Acc_ names keep mixed case. ACC_MC, ACC_RSP and ACC_RSD below are upper
                // case, and each must be matched as written.
                this.TNT_Acc_RMP = "Acc_RMP";
                this.TNT_Acc_RMD = "Acc_RMD";
                this.TNT_Acc_OS1 = "Acc_OS1";
                this.TNT_Acc_OS2 = "Acc_OS2";
                this.TNT_Acc_OS3 = "Acc_OS3";
                this.TNT_Acc_RED = "Acc_RED";
                this.TNT_Acc_STR = "Acc_STR";
                this.TNT_Acc_RET = "Acc_RET";
                this.TNT_Acc_FUT = "Acc_FUT";
                // One of three fixed names written with the upper-case ACC prefix, unlike the Acc_
                // names around it.
                this.TNT_ACC_MC = "ACC_MC";
                this.TNT_Acc_LR = "Acc_LR";
                this.TNT_ACC_RSP = "ACC_RSP";
                this.TNT_ACC_RSD = "ACC_RSD";
                this.TNT_Acc_OS4 = "Acc_OS4";
                this.TNT_Acc_OS5 = "Acc_OS5";
                this.TNT_Acc_OS0 = "Acc_OS0";
                // The only Acc_ name written as a word rather than a code.
                this.TNT_Acc_Misc = "Acc_Misc";
                this.TNT_Acc_MHP = "Acc_MHP";
                // NetATC and NetRTI have no Acc_ prefix and no underscore.
                this.TNT_NetATC = "NetATC";
                this.TNT_NetRTI = "NetRTI";
                this.TNT_Acc_SNS = "Acc_SNS";
                this.TNT_Acc_SNC = "Acc_SNC";
                this.TNT_Acc_SED = "Acc_SED";
                // Another Net-prefixed name, separate from the "Surcharge" held in
                // TNT_FUEL_CHARGES.
                this.TNT_NetSurcharge = "NetSurcharge";
                // The last fixed assignment. Every public field declared at the end of the struct
                // now holds a value.
                this.TNT_Acc_CTR = "Acc_CTR";
            }

            /// <summary>
            /// Two-way choice: new TNT_INVOICE_HEADER("au") gives "YYYYWW", while "old", "new" or
            /// any other text gives "Invoice Number".
            /// </summary>
            public string TNT_INVOICE_NUMBER
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeAU)
                    {
                        // Returned as a literal header name. Nothing in this class formats a value
                        // with it.
                        return "YYYYWW";
                    }
                    else
                    {
                        return "Invoice Number";
                    }
                }
            }

            /// <summary>
            /// With "au" this returns the GST wording. Every other type gets the VAT wording.
            /// </summary>
            public string TNT_CONSIGNMENT_NET_VALUE_EXCL_VAT
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeAU)
                    {
                        return "Total Charge ex GST";
                    }
                    else
                    {
                        return "Consignment Net Value (excl. VAT)";
                    }
                }
            }

            /// <summary>
            /// For the non-AU branch this reads the field's text through
            /// BILLED_WEIGHT_UPS_STANDARD_BOX.
            /// </summary>
            public string TNT_BILLED_WEIGHT
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeAU)
                    {
                        return "ChargedMass";
                    }
                    else
                    {
                        // Reuses another group's constant, so editing
                        // BILLED_WEIGHT_UPS_STANDARD_BOX also changes this header for every non-AU
                        // type.
                        return BILLED_WEIGHT_UPS_STANDARD_BOX;
                    }
                }
            }

            /// <summary>
            /// The AU names use short joined forms, for example SendPCode for the sender postcode.
            /// </summary>
            public string TNT_SENDER_POSTCODE
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeAU)
                    {
                        return "SendPCode";
                    }
                    else
                    {
                        return "Sender Postcode";
                    }
                }
            }

            /// <summary>
            /// Mirrors TNT_SENDER_POSTCODE: RecvPCode for AU, Receiver Postcode otherwise.
            /// </summary>
            public string TNT_RECEIVER_POSTCODE
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeAU)
                    {
                        return "RecvPCode";
                    }
                    else
                    {
                        return "Receiver Postcode";
                    }
                }
            }

            /// <summary>
            /// AU uses the suburb column. Other types get "Receiver City" through
            /// Aramex_Receiver_City.
            /// </summary>
            public string TNT_RECEIVER_CITY
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeAU)
                    {
                        return "RecvSuburb";
                    }
                    else
                    {
                        // Borrowed from the Aramex group, so renaming that header also renames
                        // this one.
                        return Aramex_Receiver_City;
                    }
                }
            }

            /// <summary>
            /// AU gives "Items". The other types use "Total Pieces".
            /// </summary>
            public string TNT_TOTAL_PIECES
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeAU)
                    {
                        return "Items";
                    }
                    else
                    {
                        return "Total Pieces";
                    }
                }
            }

            /// <summary>
            /// AU uses SendSuburb, the sender counterpart of RecvSuburb above.
            /// </summary>
            public string TNT_SENDER_CITY
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeAU)
                    {
                        return "SendSuburb";
                    }
                    else
                    {
                        return "Sender City";
                    }
                }
            }

            /// <summary>
            /// AU gives "DespatchDt". The other types use "Pick Up Date".
            /// </summary>
            public string TNT_PICK_UP_DATE
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeAU)
                    {
                        return "DespatchDt";
                    }
                    else
                    {
                        return "Pick Up Date";
                    }
                }
            }

            /// <summary>
            /// AU gives "Account". The other types use "Account Number", the same text as
            /// DXFrieght_Account_Number.
            /// </summary>
            public string TNT_ACCOUNT_NUMBER
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeAU)
                    {
                        return "Account";
                    }
                    else
                    {
                        return "Account Number";
                    }
                }
            }

            /// <summary>
            /// Tests only for "au". Both "old" and "new" fall through to "Total Charges".
            /// </summary>
            public string TNT_TOTAL_CHARGES
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeAU)
                    {
                        // The AU header comes from WHISTL_TOTAL_AMOUNT, so the two groups share
                        // "Total Amount".
                        return WHISTL_TOTAL_AMOUNT;
                    }
                    else
                    {
                        return "Total Charges";
                    }
                }
            }

            /// <summary>
            /// AU gives the one-word "Service". The others use a header naming both division and
            /// product codes.
            /// </summary>
            public string TNT_DIVISION_AND_PRODUCT_CODES
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeAU)
                    {
                        return "Service";
                    }
                    else
                    {
                        return "Division and Product codes";
                    }
                }
            }

            /// <summary>
            /// AU gives the spaced "Freight Only Charge", which differs from the underscored
            /// TNT_Freight_Only_Charge field.
            /// </summary>
            public string TNT_NET_AMOUNT_FRT
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeAU)
                    {
                        return "Freight Only Charge";
                    }
                    else
                    {
                        return "Net Amount (FRT)";
                    }
                }
            }

            /// <summary>
            /// AU takes COURIER_PLEASE_GST. The others use "Net Amount (VAT)".
            /// </summary>
            public string TNT_NET_AMOUNT_VAT
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeAU)
                    {
                        // Borrowed from the Courier Please group, so editing COURIER_PLEASE_GST
                        // changes this AU header too.
                        return COURIER_PLEASE_GST;
                    }
                    else
                    {
                        return "Net Amount (VAT)";
                    }
                }
            }

            /// <summary>
            /// AU gives "Sender Company" and the rest give "Company Name". The receiver side is
            /// handled just below.
            /// </summary>
            public string TNT_COMPANY_NAME
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeAU)
                    {
                        return "Sender Company";
                    }
                    else
                    {
                        return "Company Name";
                    }
                }
            }

            /// <summary>
            /// AU gives "Receiver Company", the counterpart of TNT_COMPANY_NAME's AU value.
            /// </summary>
            public string TNT_DELIVERY_COMPANY_NAME
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeAU)
                    {
                        return "Receiver Company";
                    }
                    else
                    {
                        return "Delivery Company Name";
                    }
                }
            }

            /// <summary>
            /// AU reuses the UPS standard box CustRef header. The others use "Customer Reference".
            /// </summary>
            public string TNT_CUSTOMER_REFERENCE
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeAU)
                    {
                        // Shared with CUSTOMER_REFERENCE_NUMBERS_UPS_STANDARD_BOX, so editing that
                        // constant changes this AU header too.
                        return CUSTOMER_REFERENCE_NUMBERS_UPS_STANDARD_BOX;
                    }
                    else
                    {
                        return "Customer Reference";
                    }
                }
            }

            /// <summary>
            /// The only property that gives each of the three known types its own answer plus a
            /// fallback: "au" gives Connote, "old" gives Consignment Number, "new" gives
            /// Consignment Reference, and anything else, including null, gives Consignment No.
            /// </summary>
            public string TNT_CONSIGNMENT_NUMBER
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeAU)
                    {
                        // Borrowed from STARTRACK_CONSIGNMENT.
                        return STARTRACK_CONSIGNMENT;
                    }
                    else if (headerType_ == TNTInvoiceFileTypeOld)
                    {
                        return "Consignment Number";
                    }
                    else if (headerType_ == TNTInvoiceFileTypeNew)
                    {
                        // Borrowed from WHISTL_CONSIGNMENT_REF.
                        return WHISTL_CONSIGNMENT_REF;
                    }
                    else
                    {
                        // Reached only for a type other than the three keys, for example a default
                        // struct with a null headerType_.
                        return "Consignment No";
                    }
                }
            }

          
            /// <summary>
            /// This and the other address properties test only for "old". "au" and "new" both get
            /// the longer "Address Line" wording.
            /// </summary>
            public string TNT_ADDRESS1
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeOld)
                    {
                        return "Address 1";
                    }
                    else
                    {
                        return "Address Line 1";
                    }
                }
            }

            /// <summary>
            /// "old" gives "Country". Every other type, AU included, gives "Address Country".
            /// </summary>
            public string TNT_COUNTRY
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeOld)
                    {
                        return "Country";
                    }
                    else
                    {
                        return "Address Country";
                    }
                }
            }

            /// <summary>
            /// AU is tested first and returns. The second if is therefore reached only for non-AU
            /// types, which behaves the same as an else-if.
            /// </summary>
            public string TNT_DELIVERY_CONTACT1
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeAU)
                    {
                        return "ReceiverName";
                    }
                    // With AU already handled, this picks "old". "new" and unknown types fall to
                    // the last branch.
                    if (headerType_ == TNTInvoiceFileTypeOld)
                    {
                        return "Delivery Contact 1";
                    }
                    else
                    {
                        return "Delivery Contact Name";
                    }
                }
            }

            /// <summary>
            /// There is no AU case here, so AU gets "Delivery Alternative Contact Name" like "new".
            /// </summary>
            public string TNT_DELIVERY_CONTACT2
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeOld)
                    {
                        return "Delivery Contact 2";
                    }
                    else
                    {
                        return "Delivery Alternative Contact Name";
                    }
                }
            }

            public string TNT_DELIVERY_ADDRESS1
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeOld)
                    {
                        return "Delivery Address 1";
                    }
                    else
                    {
                        return "Delivery Address Line 1";
                    }
                }
            }

            /// <summary>
            /// The same old-versus-rest split as TNT_DELIVERY_ADDRESS1.
            /// </summary>
            public string TNT_DELIVERY_ADDRESS2
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeOld)
                    {
                        return "Delivery Address 2";
                    }
                    else
                    {
                        return "Delivery Address Line 2";
                    }
                }
            }

            /// <summary>
            /// For non-old types the third address slot returns the city header, not a third
            /// address line.
            /// </summary>
            public string TNT_DELIVERY_ADDRESS3
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeOld)
                    {
                        return "Delivery Address 3";
                    }
                    else
                    {
                        return "Delivery Address City";
                    }
                }
            }

            /// <summary>
            /// "old" takes DXExpress_DeliveryPostCode, so editing that constant changes this header
            /// as well.
            /// </summary>
            public string TNT_DELIVERY_POST_CODE
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeOld)
                    {
                        // Borrowed from the DX Express group.
                        return DXExpress_DeliveryPostCode;
                    }
                    else
                    {
                        return "Delivery Address ZIP Code";
                    }
                }
            }

            /// <summary>
            /// "old" gives "Delivery Country". The rest give "Delivery Address Country".
            /// </summary>
            public string TNT_DELIVERY_COUNTRY
            {
                get
                {
                    if (headerType_ == TNTInvoiceFileTypeOld)
                    {
                        return "Delivery Country";
                    }
                    else
                    {
                        return "Delivery Address Country";
                    }
                }
            }


            /// <summary>
            /// These fields are public and writable. The constructor fills all thirty, while a
            /// default struct leaves them null.
            /// </summary>
            public string TNT_INVOICE_DATE;
            public string TNT_PRODUCT_DESCRIPTION;
            /// <summary>
            /// Declared before TNT_SHIPMENT_MODE although the constructor assigns them the other
            /// way round. Order here has no effect on the values.
            /// </summary>
            public string TNT_FUEL_CHARGES;
            public string TNT_SHIPMENT_MODE;
            public string TNT_Freight_Only_Charge;
            public string TNT_Acc_RMP;
            public string TNT_Acc_RMD;
            public string TNT_Acc_OS1;
            public string TNT_Acc_OS2;
            public string TNT_Acc_OS3;
            public string TNT_Acc_RED;
            public string TNT_Acc_STR;
            public string TNT_Acc_RET;
            public string TNT_Acc_FUT;
            /// <summary>
            /// Declared with the upper-case ACC prefix to match its stored text.
            /// </summary>
            public string TNT_ACC_MC;
            public string TNT_Acc_LR;
            public string TNT_ACC_RSP;
            public string TNT_ACC_RSD;
            public string TNT_Acc_OS4;
            public string TNT_Acc_OS5;
            public string TNT_Acc_OS0;
            public string TNT_Acc_Misc;
            public string TNT_Acc_MHP;
            public string TNT_NetATC;
            public string TNT_NetRTI;
            public string TNT_Acc_SNS;
            public string TNT_Acc_SNC;
            public string TNT_Acc_SED;
            public string TNT_NetSurcharge;
            /// <summary>
            /// The last field, assigned last in the constructor as well.
            /// </summary>
            public string TNT_Acc_CTR;
        }


        #region Cusomter column init names

        /// <summary>
        /// Every value in this block is PascalCase with no spaces, unlike the carrier headers
        /// above. CUSTOMER_REFERENCE has the same text as PALLEX_CUSTOMERREFERENCE.
        /// </summary>
        public const string CUSTOMER_REFERENCE                        = "CustomerReference";

        /// <summary>
        /// PascalCase column text, matched exactly.
        /// </summary>
        public const string SALES_REP                                 = "SalesRep";

        public const string REGISTRATION_NUMBER                       = "RegistrationNumber";

        /// <summary>
        /// The stored text keeps VAT in capitals.
        /// </summary>
        public const string VAT_NUMBER                                = "VATNumber";

        public const string FRANCHISE_REFERENCE                       = "FranchiseReference";

        /// <summary>
        /// A single-word column.
        /// </summary>
        public const string ROLE                                      = "Role";

        public const string COMPANY_NAME                              = "CompanyName";

        public const string CONTACT_NAME                              = "ContactName";

        public const string BILLING_ADDRESS1                          = "BillingAddress1";

        public const string BILLING_ADDRESS2                          = "BillingAddress2";

        public const string BILLING_ADDRESS3                          = "BillingAddress3";

        public const string BILLING_ADDRESS4                          = "BillingAddress4";

        public const string BILLING_ADDRESS5                          = "BillingAddress5";

        public const string BILLING_CITY                              = "BillingCity";

        public const string BILLING_STATE                             = "BillingState";

        /// <summary>
        /// BillingStateID sits beside BillingState. The collection block below has no StateID
        /// counterpart.
        /// </summary>
        public const string BILLING_STATEID                           = "BillingStateID";

        /// <summary>
        /// Written with a capital C in PostCode. COLLECTION_POSTCODE below uses a lower-case c, so
        /// the two differ beyond their prefix.
        /// </summary>
        public const string BILLING_POSTCODE                          = "BillingPostCode";

        public const string BILLING_COUNTRY                           = "BillingCountry";

        /// <summary>
        /// The only numeric-sounding column in the billing block. The constant itself is still
        /// text.
        /// </summary>
        public const string CREDIT_LIMIT                              = "CreditLimit";

        /// <summary>
        /// Phonenumber with a lower-case n, the same spelling as COLLECTION_PHONENUMBER.
        /// </summary>
        public const string BILLING_PHONENUMBER                       = "BillingPhonenumber";

        public const string BILLING_EMAIL                             = "BillingEmail";

        /// <summary>
        /// The collection address lines mirror the billing ones from 1 to 5.
        /// </summary>
        public const string COLLECTION_ADDRESS1                       = "CollectionAddress1";

        public const string COLLECTION_ADDRESS2                       = "CollectionAddress2";

        public const string COLLECTION_ADDRESS3                       = "CollectionAddress3";

        public const string COLLECTION_ADDRESS4                       = "CollectionAddress4";

        public const string COLLECTION_ADDRESS5                       = "CollectionAddress5";

        public const string COLLECTION_CITY                           = "CollectionCity";

        public const string COLLECTION_STATE                          = "CollectionState";

        /// <summary>
        /// "Postcode" with a lower-case c, unlike BILLING_POSTCODE.
        /// </summary>
        public const string COLLECTION_POSTCODE                       = "CollectionPostcode";

        public const string COLLECTION_COUNTRY                        = "CollectionCountry";

        public const string COLLECTION_PHONENUMBER                    = "CollectionPhonenumber";

        /// <summary>
        /// The last collection column. From here the identifiers carry an NL_ prefix that the
        /// stored text does not.
        /// </summary>
        public const string COLLECTION_EMAIL                          = "CollectionEmail";

        /// <summary>
        /// The identifier has the NL_ prefix, but the stored text is just SecondaryGroupName.
        /// </summary>
        public const string NL_SECONDARY_GROUPNAME                    = "SecondaryGroupName";

        public const string NL_GROUP_NAME                             = "GroupName";

        public const string NL_SPECIAL_GROUP_NAME                     = "SpecialGroupName";

        /// <summary>
        /// A markup group name, separate from the group names above it.
        /// </summary>
        public const string NL_CUSTOMER_MARKUP_GROUP_NAME             = "CustomerMarkupGroupName";

        /// <summary>
        /// The account status column, with text matching the identifier after its prefix.
        /// </summary>
        public const string NL_ACCOUNT_STATUS                         = "AccountStatus";

        public const string NL_LOGIN_ID                               = "LoginID";

        /// <summary>
        /// Holds only a column name, not any password value.
        /// </summary>
        public const string NL_PASSWORD                               = "Password";

        public const string NL_PAYMENT_MODE                           = "PaymentMode";

        public const string NL_RESELLER_NAME                          = "ResellerName";

        /// <summary>
        /// The last NL_-prefixed column.
        /// </summary>
        public const string NL_THERMAL_PRINTER_NAME                   = "ThermalPrinterName";

        /// <summary>
        /// Has no NL_ prefix, and the stored text capitalises the S in Site.
        /// </summary>
        public const string MULTISITE_NAME                            = "MultiSiteName";


        #endregion

        #region Reference
        /// <summary>
        /// Holds only consts, so it is reached as Constants.DefaultLogos.Name and never needs an
        /// instance. The "~/" prefix is the ASP.NET marker for the application root.
        /// </summary>
        public struct DefaultLogos
        {
            /// <summary>
            /// Lives in the CustomerLogos folder also named by CUSROMER_LOGO_PATH, but with the
            /// "~/" root marker that the other constant lacks.
            /// </summary>
            public const string CustomerDefaultLogo = "~/CustomerLogos/logo.png";
            /// <summary>
            /// Large and small customer logos sit under the default theme's images folder.
            /// </summary>
            public const string CustomerLargeLogo = "~/App_Themes/Default/images/zalmerex_logo.png";
            public const string CustomerSmallLogo = "~/App_Themes/Default/images/invoice_logo.jpg";
            public const string CustomerSmallLogoBFA = "~/App_Themes/Default/images/BFALogo.jpg";
            /// <summary>
            /// The same file name as CustomerSmallLogo, but under Content/Images instead of the
            /// theme folder.
            /// </summary>
            public const string CustomerSmallLogoInNewPortal = "~/Content/Images/invoice_logo.jpg";
            /// <summary>
            /// Also in CustomerLogos, like CustomerDefaultLogo.
            /// </summary>
            public const string ResellerSmallLogo = "~/CustomerLogos/NoLogo.jpg";
            /// <summary>
            /// Another theme-folder image, separate from the reseller placeholder above.
            /// </summary>
            public const string NonResellerSmallLogo = "~/App_Themes/Default/images/login_logo_white.jpg";
        }
        /// <summary>
        /// Two base addresses, each ending in a slash so a path can be appended.
        /// </summary>
        public struct WebServicePluginURL
        {
            public const string API_URL_NL = "http://nl-service.company.example/";
            public const string API_URL_BE = "http://be-service.company.example/";
        }
        /// <summary>
        /// The text matches the identifier.
        /// </summary>
        public const string WOREF = "WOREF";
        /// <summary>
        /// Tariff columns. "Country" is also the text of DPD_Country and Interlink_Country.
        /// </summary>
        public const string TARIFF_COUNTRY = "Country";
        public const string TARIFF_COUNTRY_CODE = "CountryCode";
        /// <summary>
        /// The identifier says charge, but the stored column is "Price".
        /// </summary>
        public const string TARIFF_CHARGE = "Price";
        /// <summary>
        /// Price for later parcels, separate from the base price column.
        /// </summary>
        public const string SUBSEQUENT_PARCELS_PRICE = "SubsequentParcelsPrice";
        public const string SERVICE_ACCOUNT = "ServiceAccount";
        public const string SERVICE_TYPE_NAME = "ServiceTypeName";
        /// <summary>
        /// The variance factor and the point it applies at are two separate columns.
        /// </summary>
        public const string PRICE_VARIANCE_FACTOR = "PriceVarianceFactor";
        public const string APPLY_VARIANCE_AT = "ApplyVarianceAt";
        /// <summary>
        /// Holiday columns. "Date" and "Name" are shared with other groups' headers.
        /// </summary>
        public const string HOLIDAY_STATE = "State";
        public const string HOLIDAY_DATE = "Date";
        public const string HOLIDAY_NAME = "Name";
        /// <summary>
        /// Host names with no scheme and no path.
        /// </summary>
        public const string CourierPortalHostUrl = "www.reseller-one.example";
        public const string BelrevelHostUrl = "www.reseller-two.example";
        public const string CityLinkHostUrl = "www.reseller-three.example";
        public const string SytatiaHostUrl = "www.reseller-four.example";
        /// <summary>
        /// Several of the names below are subdomains of ZalmeRexHostUrl. A suffix test such as
        /// EndsWith against that name would therefore match all of them.
        /// </summary>
        public const string PortalZalmeRexHostUrl = "portal.company.example";
        /// <summary>
        /// The admin hosts are split by region, one constant each.
        /// </summary>
        public const string PortalZalmeRexUKAdminHostUrl = "uk-admin.company.example";
        public const string PortalZalmeRexUSAdminHostUrl = "us-admin.company.example";
        public const string PortalZalmeRexNLAdminHostUrl = "nl-admin.company.example";
        public const string PortalZalmeRexBEAdminHostUrl = "be-admin.company.example";
        public const string PortalZalmeRexIEHostUrl = "portal-ie.company.example";
        public const string PortalZalmeRexUSHostUrl = "us.company.example";
        public const string fenritoHostUrl = "www.reseller-five.example";
        /// <summary>
        /// The bare domain. An exact == comparison matches only this value, not its subdomains.
        /// </summary>
        public const string ZalmeRexHostUrl = "company.example";

        /// <summary>
        /// Configuration section and key names.
        /// </summary>
        public const string AppVersion = "AppVersion";
        public const string PathSection = "Paths";
        /// <summary>
        /// The key name. The default value follows on the next line.
        /// </summary>
        public const string PhysicalApplicationPath = "PhysicalApplicationPath";
        /// <summary>
        /// A verbatim string, so the backslashes are literal. It ends in a separator, so a relative
        /// path can follow directly.
        /// </summary>
        public const string DefaultPhysicalApplicationPath = @"E:\WOApplications\WO\";
        /// <summary>
        /// URIScheme and ApplicationHostName hold key-style text. URI and HostName below hold the
        /// literal scheme and host.
        /// </summary>
        public const string URIScheme = "URI";
        public const string ApplicationHostName = "HostName";
        /// <summary>
        /// Starts with a slash, so it can follow a host directly. It is verbatim, but contains no
        /// backslash.
        /// </summary>
        public const string AdminApplicationHostName = @"/WO";
        public const string URI = "http";
        /// <summary>
        /// A literal host value, not a key name.
        /// </summary>
        public const string HostName = "localhost";
        /// <summary>
        /// VersionSection and Version hold the same text, so they compare equal.
        /// </summary>
        public const string VersionSection = "Version";
        public const string Version = "Version";

        /// <summary>
        /// Returns the list of credit type ids
        /// </summary>
        public static List<int> GetAllCreditTypeList()
        {
            // Builds a new list on every call, so a caller that changes the result does not affect
            // other callers. The values come from the CreditTypes enum, cast to int.
            List<int> creditTypeId = new List<int>();
            // The order of these five additions is the order of the returned list, so index-based
            // reads depend on it.
            creditTypeId.Add((int)CreditTypes.CreditNote);
            creditTypeId.Add((int)CreditTypes.CreditAgainstCustomerOrderNumber);
            creditTypeId.Add((int)CreditTypes.EnhancedOrDeliverySuplementRefund);
            creditTypeId.Add((int)CreditTypes.LostActualRefund);
            // The last of five entries. A new credit type needs its own Add here before it appears
            // in the list.
            creditTypeId.Add((int)CreditTypes.PickupCancelledCredit);

            // Return the list of new Credit type
            return creditTypeId;
        }

        /// <summary>
        /// A .NET custom format: dd is a two-digit day and MM a two-digit month (mm would mean
        /// minutes). Day 7 of month 3 gives "07-03-" followed by the four-digit year.
        /// </summary>
        public static string GenerateCustomerInvoiceAWSfolderDateFormat = "dd-MM-yyyy";
        #endregion

        #region Enhanced Cover List USA/UK
        /// <summary>
        /// Enhanced Cover List
        /// </summary>
        public static decimal[] EnhancedCoverList = new decimal[]{
                                                        5.00M, 10.00M, 15.00M, 20.00M, 30.00M, 40.00M, 50.00M,
                                                        60.00M, 70.00M, 80.00M, 90.00M,
                                                        100.00M, 125.00M, 150.00M, 175.00M, 200.00M, 225.00M,
                                                        250.00M, 275.00M, 300.00M, 325.00M,
                                                        350.00M, 375.00M, 400.00M, 425.00M, 450.00M, 475.00M,
                                                        500.00M, 600.00M, 700.00M, 800.00M, 900.00M
                                                        ,1000.00M,1100.00M,1200.00M,1300.00M,1400.00M,1500.00M,1600.00M,1700.00M,1800.00M,1900.00M
                                                        ,2000.00M,2100.00M,2200.00M,2300.00M,2400.00M,2500.00M,2600.00M,2700.00M,2800.00M,2900.00M
                                                        ,3000.00M,3100.00M,3200.00M,3300.00M,3400.00M,3500.00M,3600.00M,3700.00M,3800.00M,3900.00M
                                                        ,4000.00M,4100.00M,4200.00M,4300.00M,4400.00M,4500.00M,4600.00M,4700.00M,4800.00M,4900.00M
                                                        ,5000.00M,5100.00M,5200.00M,5300.00M,5400.00M,5500.00M,5600.00M,5700.00M,5800.00M,5900.00M
                                                        ,6000.00M,6100.00M,6200.00M,6300.00M,6400.00M,6500.00M,6600.00M,6700.00M,6800.00M,6900.00M
                                                        ,7000.00M,7100.00M,7200.00M,7300.00M,7400.00M,7500.00M};
        /// <summary>
        /// Equal to EnhancedCoverList up to 7500, then continues by 100 to 9900, then by 1000 from
        /// 10000 to 50000. Its Min is 5.00 and its Max is 50000.00.
        /// </summary>
        public static decimal[] EnhancedCoverListUS = new decimal[]{
                                                        5.00M, 10.00M, 15.00M, 20.00M, 30.00M, 40.00M, 50.00M,
                                                        60.00M, 70.00M, 80.00M, 90.00M,
                                                        100.00M, 125.00M, 150.00M, 175.00M, 200.00M, 225.00M,
                                                        250.00M, 275.00M, 300.00M, 325.00M,
                                                        350.00M, 375.00M, 400.00M, 425.00M, 450.00M, 475.00M,
                                                        500.00M, 600.00M, 700.00M, 800.00M, 900.00M
                                                        ,1000.00M,1100.00M,1200.00M,1300.00M,1400.00M,1500.00M,1600.00M,1700.00M,1800.00M,1900.00M
                                                        ,2000.00M,2100.00M,2200.00M,2300.00M,2400.00M,2500.00M,2600.00M,2700.00M,2800.00M,2900.00M
                                                        ,3000.00M,3100.00M,3200.00M,3300.00M,3400.00M,3500.00M,3600.00M,3700.00M,3800.00M,3900.00M
                                                        ,4000.00M,4100.00M,4200.00M,4300.00M,4400.00M,4500.00M,4600.00M,4700.00M,4800.00M,4900.00M
                                                        ,5000.00M,5100.00M,5200.00M,5300.00M,5400.00M,5500.00M,5600.00M,5700.00M,5800.00M,5900.00M
                                                        ,6000.00M,6100.00M,6200.00M,6300.00M,6400.00M,6500.00M,6600.00M,6700.00M,6800.00M,6900.00M
                                                        ,7000.00M,7100.00M,7200.00M,7300.00M,7400.00M,7500.00M,7600.00M,7700.00M,7800.00M,7900.00M
                                                        ,8000.00M,8100.00M,8200.00M,8300.00M,8400.00M,8500.00M,8600.00M,8700.00M,8800.00M,8900.00M
                                                        ,9000.00M,9100.00M,9200.00M,9300.00M,9400.00M,9500.00M,9600.00M,9700.00M,9800.00M,9900.00M
                                                        ,10000.00M,11000.00M,12000.00M,13000.00M,14000.00M,15000.00M,16000.00M,17000.00M,18000.00M,19000.00M
                                                        ,20000.00M,21000.00M,22000.00M,23000.00M,24000.00M,25000.00M,26000.00M,27000.00M,28000.00M,29000.00M
                                                        ,30000.00M,31000.00M,32000.00M,33000.00M,34000.00M,35000.00M,36000.00M,37000.00M,38000.00M,39000.00M
                                                        ,40000.00M,41000.00M,42000.00M,43000.00M,44000.00M,45000.00M,46000.00M,47000.00M,48000.00M,49000.00M
                                                        ,50000.00M};
        #endregion

        /// <summary>
        /// static readonly decimal values, read at run time rather than compiled into callers.
        /// </summary>
        public static readonly decimal DPDMaxInsuranceCover = 5000.0M;
        /// <summary>
        /// The same limit kind in two currencies, kept as separate values.
        /// </summary>
        public static readonly decimal ReceiverTaxIDMax_GBP = 2000.00M;
        public static readonly decimal ReceiverTaxIDMax_USD = 2500.00M;
        /// <summary>
        /// Domestic and international maximums are separate constants.
        /// </summary>
        public static readonly decimal JaldeVioWarrantyMaxValueDomestic = 300.0M;
        public static readonly decimal JaldeVioWarrantyMaxValueInternational = 500.0M;
        /// <summary>
        /// The insurance value and the minimum insurance charge are separate constants.
        /// </summary>
        public static readonly decimal TNTInsuranceValue = 1000.0M;
        public static readonly decimal TNTInsuranceMinChargeValue = 5.0M;

        /// <summary>
        /// Message giving the allowed enhanced cover range
        /// </summary>
        public static string EnhancedCoverRangeMessage = string.Empty;

        /// <summary>
        /// Holds 40 two-letter codes. ArrayList.Contains uses Equals, so matching is ordinal and
        /// case-sensitive: "PK" is found but "pk" is not.
        /// </summary>
        public static readonly ArrayList IgnorePostCodeTNT = new ArrayList { "PK", "LK", "TZ", "CU", "NP", "MZ", "PY", "BW", "NE", "NG", "SX", "MV", "BF", "BI", "CM", "CF", "TD", "DJ", "GA", "GI", "MW", "MR", "NI", "RW", "WS", "SB", "TG", "TV", "UG", "VU", "ZW", "AO", "EG", "KW", "SN", "CV", "PA", "PE", "CI", "SV" };
        /// <summary>
        /// Ten codes, every one of which is also in IgnorePostCodeTNT.
        /// </summary>
        public static readonly ArrayList IgnorePostCodeDHL = new ArrayList { "LK", "TZ", "NP", "MZ", "BW", "NE", "NG", "ZW", "AO", "KW" };

        /// <summary>
        /// A plain int const, compiled into any caller that reads it.
        /// </summary>
        public const int REQUEST_SIZE = 2;

        /// <summary>
        /// Runs once, before the first use of a static field or the first instance. Reading a const
        /// does not trigger it. Static field initialisers, including both cover arrays, have
        /// already run by the time its body executes.
        /// </summary>
        static Constants()
        {
            // With no region detail, the message is left as string.Empty and is never rebuilt
            // later.
            if (GlobalSettings.RegionDetail != null)
            {
                // Picks the US list when PageCulture is exactly "en-US", otherwise the general
                // list. Decimals keep their two decimal places, so with symbol S the result is
                // "Enhanced cover value must be between S5.00 and S50000.00" for US, or
                // "...S7500.00" otherwise.
                EnhancedCoverRangeMessage = "Enhanced cover value must be between "
                    + GlobalSettings.RegionDetail.CurrencySymbol
                    + (GlobalSettings.PageCulture == "en-US" ? EnhancedCoverListUS.Min() : EnhancedCoverList.Min())
                    + " and "
                    + GlobalSettings.RegionDetail.CurrencySymbol
                    + (GlobalSettings.PageCulture == "en-US" ? EnhancedCoverListUS.Max() : EnhancedCoverList.Max());
            }
        }

        #region Constants
        /// <summary>
        /// AMERICAN Countries
        /// </summary>
        public static readonly string[] AmericanCountries = new string[] { 
            "AI", 
            "AR", 
            "AW", 
            "BB", 
            "BM", 
            "BO", 
            "BR", 
            "BS", 
            "CA", 
            "CL", 
            "CO", 
            "CR", 
            "DM", 
            "DO", 
            "EC", 
            "GP", 
            "GT", 
            "GU", 
            "GY", 
            "HN", 
            "HT", 
            "JM", 
            "KN", 
            "KY", 
            "LC", 
            "MQ", 
            "MX", 
            "NI", 
            "PA", 
            "PE", 
            "PR", 
            "PY", 
            "SV", 
            "TC", 
            "TT", 
            "US", 
            "UY", 
            "VE", 
            "VG", 
            "VI", 
            "XM", 
            "XY", 
            "USNJ", 
            "USNY" 
        };
        /// <summary>
        /// EUROPEAN Countries
        /// </summary>
        public static readonly string[] EuropeanCountries = new string[] { 
            "AT", 
            "BE", 
            "BG", 
            "CH", 
            "CZ", 
            "DE", 
            "DK", 
            "EE", 
            "ES", 
            "FI", 
            "FR", 
            "GB", 
            "GR", 
            "HU", 
            "IE", 
            "IS", 
            "IT", 
            "LT", 
            "LU", 
            "LV", 
            "NL", 
            "NO", 
            "PL", 
            "PT", 
            "RO", 
            "SE", 
            "SI", 
            "SK"
        };
        /// <summary>
        /// Country Code for Exporter Reference validation
        /// </summary>
        public static readonly string[] ExporterValidationCountries = new string[] { 
            "AF", 
            "SS", 
            "LB", 
            "MM", 
            "BY", 
            "ZW" 
        };
        /// <summary>
        /// Elevated risk countries
        /// </summary>
        public static readonly string[] ElevatedRiskCountries = new string[] { 
            "AF", 
            "BI", 
            "IQ", 
            "LY", 
            "ML", 
            "NE", 
            "SS", 
            "YE", 
            "SY" 
        };
        /// <summary>
        /// DPD Netherlands remote area countries
        /// </summary>
        public static readonly string[] DPDNetherlandsRemoteAreaCountries = { 
            "HR", 
            "DK", 
            "EE", 
            "FI", 
            "FR", 
            "DE", 
            "GR", 
            "IT", 
            "NL", 
            "NO", 
            "PT", 
            "ES", 
            "SE", 
            "GB" 
        };
        /// <summary>
        /// Prepredit Amount
        /// </summary>
        public static decimal[] PrepaidCreditAmount = new decimal[] { 
            2.50M, 
            5.00M, 
            10.00M, 
            20.00M, 
            50.00M, 
            100.00M, 
            150.00M, 
            200.00M, 
            250.00M, 
            300.00M, 
            350.00M, 
            400.00M, 
            450.00M, 
            500.00M, 
            750.00M, 
            1000.00M 
        };
        /// <summary>
        /// SOUTH AMERICAN Countries
        /// </summary>
        public static readonly string[] SouthAmericanCountries = new string[] { 
            "AR", 
            "EC", 
            "BO", 
            "GY", 
            "UY", 
            "BR", 
            "CL", 
            "PY", 
            "VE", 
            "CO", 
            "PE" 
        };
        /// <summary>
        /// Caribbean Countries
        /// </summary>
        public static readonly string[] CaribbeanCountries = new string[] { 
            "CU", 
            "DO", 
            "PR", 
            "JM", 
            "TT", 
            "GY", 
            "SR", 
            "BS", 
            "BZ", 
            "BB", 
            "LC", 
            "CW", 
            "AW", 
            "GD", 
            "AG", 
            "DM", 
            "KY", 
            "TC", 
            "VG", 
            "MS" 
        };
        #endregion

        /// <summary>
        /// Five exact spellings are listed because List.Contains compares whole strings ordinally,
        /// so "am" or "A.M" would not match.
        /// </summary>
        public static readonly List<string> palletwaysTimedServiceTexts = new List<string> { "A.M.", "AM", "PM", "P.M.", "TIMED" };

        /// <summary>
        /// The text matches the identifier.
        /// </summary>
        public const string LastPrepayCustomerID = "LastPrepayCustomerID";
        /// <summary>
        /// Bare file names with no folder, unlike LetterOfIndemnity.
        /// </summary>
        public const string FragileDoc = "Fragile.pdf";
        public const string DoNotStackDoc = "DoNotStack.pdf";

        #region DHL Parcel tracking codes
        /// <summary>
        /// Two-digit codes kept as strings, so "5" does not equal "05". No code appears in more
        /// than one of these four lists, and a code in none of them has no status here.
        /// </summary>
        public static readonly ArrayList InTransitTrackCodesDHLParcel = new ArrayList { "01", "03", "04", "06", "07", "12", "15", "16", "20", "21", "22", "25", "26", "31", "32", "33", "34", "35", "47", "48", "49", "50", "51", "52", "53", "55", "56", "57", "58", "59", "60", "64", "70", "72", "74", "75" };
        /// <summary>
        /// Holds five codes. "61" is listed after "92", which does not affect Contains.
        /// </summary>
        public static readonly ArrayList DeliveredTrackCodesDHLParcel = new ArrayList { "05", "90", "91", "92", "61" };
        /// <summary>
        /// Three booked-in codes that sit between in-transit numbers without repeating them.
        /// </summary>
        public static readonly ArrayList BookedInTrackCodesDHLParcel = new ArrayList { "02", "54", "73" };
        /// <summary>
        /// Five exception codes, all absent from the other three lists.
        /// </summary>
        public static readonly ArrayList ExceptionTrackCodesDHLParcel = new ArrayList { "08", "09", "10", "11", "62" };
        #endregion

        /// <summary>
        /// A support mailbox address stored as text.
        /// </summary>
        public const string JaldeVioSupportEmail = "support@brand.example";
        /// <summary>
        /// Holds a lower-case form of the same word as ObleRo below. An ordinal comparison treats
        /// the two as different.
        /// </summary>
        public const string JaldeVioCarrierNameForQuickQuote = "oblero";
        public const string ObleRo = "ObleRo";
        /// <summary>
        /// The identifier says commission, but the stored word is Rebate. The report file name
        /// below uses the same word.
        /// </summary>
        public const string SKCommission = "Rebate";
        public const string SKCommissionReport = "RebateReport.csv";
        /// <summary>
        /// Multi-line text with embedded &lt;br/&gt; tags, the same break text as LineBreak.
        /// </summary>
        public const string SKWOAddress = "Example Company Pty Ltd.<br/>Level 1 1 Example Street, Example City<br/>Vic 0000, Australia<br/>";
        /// <summary>
        /// This three-character text also occurs inside DelimiterOfAddress. Splitting
        /// address-joined text on it would cut inside that longer separator.
        /// </summary>
        public const string DelimiterOfPrivacyPolicy = "@$~";
        /// <summary>
        /// A zone name, separate from the "TNT (Domestic)" service name.
        /// </summary>
        public const string TNTDomesticZone = "Domestic";
        /// <summary>
        /// The same text as UKMAIL_VAT and UKMAIL_Packet_VAT.
        /// </summary>
        public const string VAT = "VAT";

        /// <summary>
        /// Holds seven two-letter country codes.
        /// </summary>
        public static readonly string[] NONBeneluxCountriesBE = new string[] { "FI", "EE", "DK", "FR", "LV", "LT", "SE" };

        /// <summary>
        /// Another fixed int id, compiled into callers.
        /// </summary>
        public const int SYMERELCUSTOMERID = 1581;

        /// <summary>
        /// Both attachment paths start and end with an escaped backslash. They differ only in their
        /// first folder.
        /// </summary>
        public const string TicketAttachmentPath = "\\AgedDebtReportFiles\\ChatAttachments\\";
        public const string TicketSystemTicketAttachmentPath = "\\TicketSystemFiles\\ChatAttachments\\";
        /// <summary>
        /// Uses forward slashes and no leading separator, unlike the two backslash paths above.
        /// </summary>
        public const string TicketSystemFilePath = "TicketSystemFiles/ChatAttachments/";

        #region Tracking event fields
        /// <summary>
        /// Tracking event field names. Every value here is the same text as its identifier.
        /// </summary>
        public const string EventCode = "EventCode";
        public const string EventDesc = "EventDesc";
        public const string EventDate = "EventDate";
        public const string TrackingID = "TrackingID";
        public const string ClientCode = "ClientCode";
        public const string SiteCode = "SiteCode";
        public const string ClientOrderRef = "ClientOrderRef";
        public const string ClientSiteOrderRef = "ClientSiteOrderRef";
        public const string DespatchDate = "DespatchDate";
        /// <summary>
        /// DeliveryDate and DespatchDate are separate fields.
        /// </summary>
        public const string DeliveryDate = "DeliveryDate";
        /// <summary>
        /// The carrier event code and description are kept apart from EventCode and EventDesc
        /// above.
        /// </summary>
        public const string CarrierEventCode = "CarrierEventCode";
        public const string CarrierEventDesc = "CarrierEventDesc";
        public const string CarrierOrderReference = "CarrierOrderReference";
        public const string CarrierEventSource = "CarrierEventSource";
        public const string CarrierFreeText1 = "CarrierFreeText1";
        public const string CarrierFreeText2 = "CarrierFreeText2";
        /// <summary>
        /// Signature text, separate from the two free-text fields.
        /// </summary>
        public const string CarrierSignature = "CarrierSignature";
        public const string QuantityDelivered = "QuantityDelivered";
        /// <summary>
        /// The last field in this group.
        /// </summary>
        public const string FirstOfferedDate = "FirstOfferedDate";
        #endregion

        #region Fastway tracking codes
        /// <summary>
        /// Its final four codes (B76, ONB, OW2, OWS) also make up OnBoardTrackCodesFastway, so the
        /// status found depends on which list a caller checks first.
        /// </summary>
        public static readonly ArrayList InTransitTrackCodesFastway = new ArrayList { "ADL", "ALB", "ARM", "AS1", "AZB", "B68", "B71", "B72", "B73", "B78", "BAT", "BBN", "BBO", "BBS", "BDB", "BDS", "BEN", "BER", "BLR", "BLT", "BNE", "BOF", "BON", "BRI", "CAP", "CBR", "CCT", "CFS", "CNS", "COW", "CRN", "CUR", "DAR", "DDY", "DPO", "DUB", "DVP", "EBA", "ENS", "F01", "F02", "F03", "F04", "F05", "G13", "GDC", "GEE", "GFT", "GLD", "GLS", "GOU", "GYM", "HOB", "HSD", "HSS", "IAR", "ICC", "ICH", "INT", "INV", "KAN", "KNX", "KNY", "LAU", "MEB", "MEL", "MKY", "MYB", "NBD", "NEW", "NO", "NRR", "NTH", "O80", "O82", "O83", "OAG", "OFO", "ON1", "ON2", "ON3", "ON4", "ONF", "OO1", "OO2", "OO3", "OO4", "OO5", "OO6", "OO7", "OOA", "OOO", "OOT", "OW1", "OWO", "PER", "PK1", "PK2", "PMQ", "PP4", "PP5", "PQQ", "PRP", "PS1", "RID", "ROC", "SEA", "SHP", "SID", "SSC", "STL", "SUN", "SYD", "TAM", "TAS", "TEM", "TMW", "TOO", "TOW", "TRN", "TTS", "TVL", "TVS", "U16", "ULV", "UNW", "V41", "WAG", "WBY", "WLG", "WOL", "Z60", "Z62", "Z63", "Z64", "Z66", "Z72", "DAM", "B76", "ONB", "OW2", "OWS" };
        /// <summary>
        /// Includes the single-digit codes "3", "4" and "6". These are strings, so "03" would not
        /// match.
        /// </summary>
        public static readonly ArrayList DeliveredTrackCodesFastway = new ArrayList { "3", "4", "6", "ALL", "ATL", "AZ2", "AZ8", "B94", "CCP", "CCQ", "DRU", "LAI", "LCL", "NEI", "OW3", "OWC", "OWD", "OWR", "OWT", "OWU", "PC2", "PCD", "PCY", "PRS", "R34", "R35", "R36", "SIG", "TZD", "YEA", "YES", "Z65" };
        /// <summary>
        /// Eleven pickup codes.
        /// </summary>
        public static readonly ArrayList PickupTrackCodesFastway = new ArrayList { "AM1", "OWP", "PIC", "PP1", "PP2", "PP3", "PPP", "TZO", "TZP", "WIN", "Y21" };
        /// <summary>
        /// Starts with four letter codes and then the digit codes "1" and "2". Most entries are U-
        /// or AZ-prefixed codes.
        /// </summary>
        public static readonly ArrayList ExceptionTrackCodesFastway = new ArrayList { "HAD", "HAM", "HAP", "UL1", "1", "2", "AZ1", "AZ3", "AZ4", "AZ5", "AZ6", "AZ7", "AZ9", "AZA", "B77", "CAR", "CCL", "CCR", "DDF", "LUN", "MIS", "OW4", "OW5", "PCK", "PCR", "RSS", "RTS", "TZ1", "TZ2", "U01", "U02", "U03", "U04", "U05", "U06", "U07", "U08", "U09", "U10", "U11", "U12", "U13", "U14", "U15", "U17", "U18", "U19", "U38", "U42", "UA1", "UA2", "UA3", "UA4", "UA5", "UAR", "UNA", "UND", "Z67" };
        /// <summary>
        /// Four booked-in codes.
        /// </summary>
        public static readonly ArrayList BookedInTrackCodesFastway = new ArrayList { "FUT", "NOC", "NOH", "OWF" };
        /// <summary>
        /// Every entry here is also in InTransitTrackCodesFastway.
        /// </summary>
        public static readonly ArrayList OnBoardTrackCodesFastway = new ArrayList { "ONB", "OW2", "OWS", "B76" };
        #endregion

        #region DHL Columns of csv
        /// <summary>
        /// Column headers for this carrier's CSV. Each value is the exact header text.
        /// </summary>
        public const string DHL_LINE_TYPE = "Line Type";
        /// <summary>
        /// "Invoice Number" is also the text of several other groups' constants.
        /// </summary>
        public const string DHL_INVOICE_NUMBER = "Invoice Number";
        public const string DHL_INVOICE_DATE = "Invoice Date";
        public const string DHL_BILLING_ACCOUNT = "Billing Account";
        public const string DHL_SHIPMENT_NUMBER = "Shipment Number";
        public const string DHL_SHIPMENT_DATE = "Shipment Date";
        /// <summary>
        /// The three shipment references differ only by their trailing digit.
        /// </summary>
        public const string DHL_SHIPMENTREFERENCE1 = "Shipment Reference 1";
        public const string DHL_SHIPMENTREFERENCE2 = "Shipment Reference 2";
        public const string DHL_SHIPMENTREFERENCE3 = "Shipment Reference 3";
        public const string DHL_PRODUCT = "Product";
        public const string DHL_PRODUCT_NAME = "Product Name";
        public const string DHL_Pieces = "Pieces";
        /// <summary>
        /// The identifier says name, but the stored header is the sender's city. DHL_DEST_NAME does
        /// the same for the receiver.
        /// </summary>
        public const string DHL_ORIG_NAME = "Senders City";
        public const string DHL_DEST_NAME = "Receivers City";
        public const string DHL_ORIG_COUNTRY_CODE = "Orig Country Code";
        public const string DHL_ORIG_COUNTRY_NAME = "Orig Country Name";
        public const string DHL_SENDERS_NAME = "Senders Name";
        /// <summary>
        /// Sender addresses 1 to 3 are mirrored by the receiver addresses below.
        /// </summary>
        public const string DHL_SENDERS_ADDRESS1 = "Senders Address 1";
        public const string DHL_SENDERS_ADDRESS2 = "Senders Address 2";
        public const string DHL_SENDERS_ADDRESS3 = "Senders Address 3";
        public const string DHL_SENDERS_POSTCODE = "Senders Postcode";
        public const string DHL_SENDERS_CONTACT = "Senders Contact";
        public const string DHL_DEST_COUNTRY_CODE = "Dest Country Code";
        public const string DHL_DEST_COUNTRY_NAME = "Dest Country Name";
        public const string DHL_RECEIVERS_NAME = "Receivers Name";
        public const string DHL_RECEIVERS_ADDRESS1 = "Receivers Address 1";
        public const string DHL_RECEIVERS_ADDRESS2 = "Receivers Address 2";
        public const string DHL_RECEIVERS_ADDRESS3 = "Receivers Address 3";
        public const string DHL_RECEIVERS_POSTCODE = "Receivers Postcode";
        public const string DHL_RECEIVERS_CONTACT = "Receivers Contact";
        /// <summary>
        /// The unit is part of the header text, in brackets.
        /// </summary>
        public const string DHL_WEIGHT_KG = "Weight (kg)";
        /// <summary>
        /// The header itself says the total includes VAT.
        /// </summary>
        public const string DHL_TOTAL_CHARGE = "Total amount (incl. VAT)";

        /// <summary>
        /// The tax total is a separate column from the inclusive total above.
        /// </summary>
        public const string DHL_TOTAL_TAX = "Total Tax";

        /// <summary>
        /// The weight charge and the two discount amounts are separate columns.
        /// </summary>
        public const string DHL_WEIGHT_CHARGE = "Weight Charge";
        public const string DHL_Discount_1_Amount = "Discount 1 Amount";
        public const string DHL_Discount_2_Amount = "Discount 2 Amount";
        #endregion

        #region DHL Booking rate Card Columns of csv
        /// <summary>
        /// Short upper-case headers for the booking rate card, unlike the mixed-case invoice
        /// headers above.
        /// </summary>
        public const string DHL_WWE_SHIPMENT_DATE = "DATE";
        public const string DHL_WWE_AWB_NUMBER = "AWB";
        public const string DHL_WWE_SHIPPER_REFERENCE = "REF";
        public const string DHL_WWE_WEIGHT = "WEIGHT";
        public const string DHL_WWE_DHL_PRODUCT_DESCRIPTION = "PRODUCT";
        /// <summary>
        /// The identifier says tax amount, but the header is "VAT".
        /// </summary>
        public const string DHL_WWE_TAX_AMOUNT = "VAT";
        /// <summary>
        /// The header is spelled NETT.
        /// </summary>
        public const string DHL_WWE_NETT_CHARGE = "NETT";
        /// <summary>
        /// The invoice number header here is just "INVOICE".
        /// </summary>
        public const string DHL_WWE_INVOICE_NO = "INVOICE";
        #endregion
                
        #region PALLET WAYS COLUMNS 

        /// <summary>
        /// Pallet invoice headers, each matched as written.
        /// </summary>
        public const string PALLET_GRP_ACC = "Group Account";
        public const string PALLET_INVOICE_NUMBER = "Invoice Number";
        public const string PALLET_CON_REF = "Con Number";
        public const string PALLET_CUST_REF = "Cust Ref";        
        /// <summary>
        /// The identifier says invoice date, but the stored header is "Job Date".
        /// </summary>
        public const string PALLET_INVOICE_DATE = "Job Date";        
        public const string PALLET_DLY_LOCN = "Delivery Customer";
        /// <summary>
        /// Full, light, half, quarter and mini-quarter pallet counts are separate columns. The
        /// light column's header reads "Lights Pallets".
        /// </summary>
        public const string PALLET_FULL_NO = "Full Pallets";
        public const string PALLET_LGT_NO = "Lights Pallets";
        public const string PALLET_HALF_NO = "Half Pallets";
        /// <summary>
        /// Singular "Pallet", unlike the plural headers above.
        /// </summary>
        public const string PALLET_QTR_NO = "Quarter Pallet";
        public const string PALLET_MINI_QTR_NO = "Mini Qtr";
        /// <summary>
        /// The identifiers say address lines, but the headers are "Delivery Town" and "County".
        /// </summary>
        public const string PALLET_DELY_ADDR1 = "Delivery Town";
        public const string PALLET_DELY_ADDR2 = "County";
        public const string PALLET_DLY_PSTCDE = "Delivery Postcode";
        public const string PALLET_SERVICE = "Service";
        public const string PALLET_ZONE = "Zone";
        public const string PALLET_WEIGHT = "Weight";
        /// <summary>
        /// The identifier says price, but the header is "Charge".
        /// </summary>
        public const string PALLET_PRICE = "Charge";
        #endregion

        #region PALLETEX COLUMNS 
        /// <summary>
        /// PascalCase headers with no spaces, except the single-word ones.
        /// </summary>
        public const string PALLEX_CUSTOMER = "Customer";
        public const string PALLEX_CONSIGNMENTNO = "ConsignmentNo";
        public const string PALLEX_CONSIGNMENTDATE = "ConsignmentDate";
        public const string PALLEX_SERVICETYPE = "ServiceType";
        public const string PALLEX_CONSIGNMENTNOTES = "ConsignmentNotes";
        public const string PALLEX_CUSTOMERREFERENCE = "CustomerReference";
        public const string PALLEX_SERVICE = "Service";
        /// <summary>
        /// DelCol and ColDelZone are separate headers.
        /// </summary>
        public const string PALLEX_DELCOL = "DelCol";
        public const string PALLEX_COLDELZONE = "ColDelZone";
        /// <summary>
        /// FullPallet is singular, while HalfPallets and QuarterPallets are plural.
        /// </summary>
        public const string PALLEX_FULLPALLET = "FullPallet";
        public const string PALLEX_HALFPALLETS = "HalfPallets";
        public const string PALLEX_QUARTERPALLETS = "QuarterPallets";
        /// <summary>
        /// Total and Charge are separate columns.
        /// </summary>
        public const string PALLEX_TOTAL = "Total";
        public const string PALLEX_WEIGHT = "Weight";
        public const string PALLEX_CHARGE = "Charge";

        #endregion

        #region STAR TRACK
        /// <summary>
        /// Header texts for this group. "Service" is shared with several other groups.
        /// </summary>
        public const string STARTRACK_SERVICE = "Service";
        /// <summary>
        /// TNT_CONSIGNMENT_NUMBER returns this for the "au" type.
        /// </summary>
        public const string STARTRACK_CONSIGNMENT = "Connote";
        public const string STARTRACK_INVOICE_DATE = "Invoice Date";
        public const string STARTRACK_ITEMS = "Items";
        public const string STARTRACK_REFERENCE = "Reference";
        public const string STARTRACK_ACCOUNT_NUMBER = "Account Number";
        /// <summary>
        /// The stored spelling must be matched exactly as written.
        /// </summary>
        public const string STARTRACK_CUST_REFERENCE = "Refererence 1";
        public const string STARTRACK_RECEIVER_NAME = "Receiver Name 1";
        public const string STARTRACK_RECEIVER_ADDRESS = "Receiver Address 1";
        public const string STARTRACK_RECEIVER_ADDRESS_2 = "Receiver Address 2";
        /// <summary>
        /// The identifier's spelling differs from the header's "Suburb". Match the header.
        /// </summary>
        public const string STARTRACK_RECEIVER_SUBRUB = "Receiver Suburb";
        public const string STARTRACK_RECEIVER_POSTCODE = "Postcode";
        public const string STARTRACK_RECEIVER_STATE = "State";
        public const string STARTRACK_RECEIVER_PHONENUMBER = "Phone Number";
        /// <summary>
        /// Dead weight and billed weight are separate columns.
        /// </summary>
        public const string STARTRACK_ACTUAL_WEIGHT = "Dead Weight";
        public const string STARTRACK_BILLED_WEIGHT = "Weight";
        /// <summary>
        /// The surcharge headers use short forms, DG and CR.
        /// </summary>
        public const string STARTRACK_DG_SURCHARGE = "DG Surcharge";
        public const string STARTRACK_CR_SURCHARGE = "CR Charge";
        public const string STARTRACK_COST = "Cost";
        public const string STARTRACK_DELIVERY_DEPOT = "Delivery Depot";
        public const string STARTRACK_DESPATCH_DATE = "Despatch Date";
        /// <summary>
        /// A receiver-details column, separate from the name and address ones above.
        /// </summary>
        public const string STARTRACK_RECEIVER_DETAILS = "Receiver Details";

        /// <summary>
        /// Unlike the strings above, these three are int column positions, not header names.
        /// </summary>
        public const int STARTRACK_CHARGETYPE = 55;
        public const int STARTRACK_CHARGETYPE_EXPLANATION = 59;
        /// <summary>
        /// The invoice number is taken by position, not by a header name.
        /// </summary>
        public const int STARTRACK_INVOICE_NUMBER = 7;
        #endregion

        #region FASTWAY

        /// <summary>
        /// The identifier says account number, but the header is "Customer".
        /// </summary>
        public const string FASTWAY_ACCOUNT_NUMBER = "Customer";
        public const string FASTWAY_Label_Number = "Label Number";
        public const string FASTWAY_INVOICE_NUMBER = "Invoice No";
        /// <summary>
        /// A two-letter header.
        /// </summary>
        public const string FASTWAY_RF_CODE = "RF";
        public const string FASTWAY_Label_Colour = "Label Colour";
        public const string FASTWAY_BILLED_WEIGHT = "Weight";
        public const string FASTWAY_Date_Issued = "Date Issued";
        public const string FASTWAY_INVOICE_DATE = "Invoice Date";
        public const string FASTWAY_Pickup_Date = "Pickup Date";
        /// <summary>
        /// The bracketed GST note is part of the header text.
        /// </summary>
        public const string FASTWAY_Label_Cost = "Label Cost (Ex GST)";
        public const string FASTWAY_CUSTOMER_REFERENCE = "Reference";
        /// <summary>
        /// Pickup address headers have no space before the digit, unlike the destination ones
        /// below.
        /// </summary>
        public const string FASTWAY_Pickup_Street_Address1 = "Pickup Street Address1";
        public const string FASTWAY_Pickup_Street_Address2 = "Pickup Street Address2";
        public const string FASTWAY_Pickup_Town = "Pickup Town";
        /// <summary>
        /// Ends in "Postcode" with a lower-case c.
        /// </summary>
        public const string FASTWAY_Pickup_POSTCODE = "Pickup Postcode";
        /// <summary>
        /// Has a space before the digit, unlike the pickup address headers.
        /// </summary>
        public const string FASTWAY_Destination_Street_Address1 = "Destination Street Address 1";
        public const string FASTWAY_Destination_Street_Address2 = "Destination Street Address 2";
        public const string FASTWAY_Destination_Town = "Destination Town";
        /// <summary>
        /// The last Fastway header.
        /// </summary>
        public const string FASTWAY_DESTINATION_POSTCODE = "Destination Postcode";
        #endregion
    }
}

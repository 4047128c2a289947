/*
 * Holds shared lookup values for shipping work: carrier product, service and package codes, field
 * and section names for a dispatch file layout, charge descriptions, tracking columns and
 * statuses, preference keys, document paths and several business enumerations. Every struct here
 * holds only const members and no instance data, so each acts as a named group of compile-time
 * constants. The enums give integer identities to choices such as deal stages, designations and
 * export types. Nothing here runs code or keeps state. Because const values are copied into each
 * calling assembly at compile time, changing one means rebuilding every assembly that uses it.
 */
using System;

namespace ZalmeRex.Model.Common
{
    namespace GlobalTypes
    {
        /// <summary>
        /// Several spellings of the same product sit side by side: domestic express is written
        /// three ways, each with and without the 9:00 and 12:00 suffixes. Code that recognises a
        /// product text by comparing it with these constants has to test every variant. The values
        /// are upper case, and C# string equality is case-sensitive unless a comparer says
        /// otherwise.
        /// </summary>
        public struct DHLProductShortName
        {
            public const string DHL_WORLDWIDE_EXPRESS = "EXPRESS WORLDWIDE";
            public const string DHL_WORLDWIDE_EXPRESS_NONDOC = "EXPRESS WORLDWIDE NONDOC";
            public const string DHL_WORLDWIDE_EXPRESS_DOC = "EXPRESS WORLDWIDE DOC";
            public const string DHL_ECONOMY_SELECT = "ECONOMY SELECT";
            public const string DHL_DOM_EXPRESS = "DOM EXPRESS";
            public const string DHL_DOMESTIC_EXPRESS = "DOMESTIC EXPRESS";
            public const string DHL_EXPRESS_DOMESTIC = "EXPRESS DOMESTIC";
            public const string DHL_WORLDWIDE_EXPRESS_900 = "EXPRESS 9:00";
            public const string DHL_WORLDWIDE_EXPRESS_1200 = "EXPRESS 12:00";
            public const string DHL_DOM_EXPRESS_900 = "DOM EXPRESS 9:00";
            public const string DHL_DOMESTIC_EXPRESS_900 = "DOMESTIC EXPRESS 9:00";
            public const string DHL_EXPRESS_DOMESTIC_900 = "EXPRESS DOMESTIC 9:00";
            public const string DHL_DOM_EXPRESS_1200 = "DOM EXPRESS 12:00";
            public const string DHL_DOMESTIC_EXPRESS_1200 = "DOMESTIC EXPRESS 12:00";
            public const string DHL_EXPRESS_DOMESTIC_1200 = "EXPRESS DOMESTIC 12:00";
        }

        /// <summary>
        /// Codes are two-character strings, so the leading zero in "01" to "06" and "09" is kept.
        /// Parsing one to an int and formatting it back would give "1", which no longer equals
        /// "01". The sequence skips 07 and 08.
        /// </summary>
        public struct DHLServiceTypes
        {
            public const string DHL_Worldwide_Express = "01";
            public const string DHL_ECONOMY_SELECT = "02";
            public const string DHL_DOMESTIC_EXPRESS = "03";
            public const string DHL_WORLDWIDE_EXPRESS_900 = "04";
            public const string DHL_WORLDWIDE_EXPRESS_1200 = "05";
            public const string DHL_DOMESTIC_EXPRESS_900 = "06";
            public const string DHL_DOMESTIC_EXPRESS_1200 = "09";
            public const string DHL_WORLDWIDE_EXPRESS_1030 = "10";
        }

        /// <summary>
        /// This struct holds seven display names against the eight codes in the struct above, and
        /// the 10:30 code has no matching entry here. The name for code "01" is spelled
        /// DHL_WORLDWIDE_EXPRESS here but DHL_Worldwide_Express above, so pairing the two structs
        /// by member name needs care.
        /// </summary>
        public struct DHLServiceTypesName
        {
            public const string DHL_WORLDWIDE_EXPRESS = "DHL Express Worldwide";
            public const string DHL_ECONOMY_SELECT = "DHL Economy Select";
            public const string DHL_DOMESTIC_EXPRESS = "DHL Domestic Express";
            public const string DHL_WORLDWIDE_EXPRESS_900 = "DHL Worldwide Express 9:00";
            public const string DHL_WORLDWIDE_EXPRESS_1200 = "DHL Worldwide Express 12:00";
            public const string DHL_DOMESTIC_EXPRESS_900 = "DHL Domestic Express 9:00";
            public const string DHL_DOMESTIC_EXPRESS_1200 = "DHL Domestic Express 12:00";
        }

        /// <summary>
        /// DDP is set to 0, so it is also default(DHLTermsTrade), the value an unset field of this
        /// type holds. DDU and DAP follow as 1 and 2, and inserting a member before them would
        /// renumber them.
        /// </summary>
        public enum DHLTermsTrade
        {
            DDP = 0,
            DDU,
            DAP
        }

        /// <summary>
        /// Account numbers are held as text, so they compare as strings and keep any formatting
        /// exactly as written. The last member is a label rather than a number.
        /// </summary>
        public struct DPDAdhocAccount
        {
            public const string DPD660170 = "660170";
            public const string DPD280446 = "280446";
            public const string DPD490274 = "490274";
            public const string DPDAdHoc = "DPD(AdHoc)";
        }

        /// <summary>
        /// Package type values in upper case. They differ only in case from the DPDPackageTypes
        /// texts further down, for example "PARCEL" here against "Parcel" there, so the two structs
        /// are not interchangeable under a case-sensitive comparison.
        /// </summary>
        public struct DPDCSVPackageTypes
        {
            public const string DPDParcel = "PARCEL";
            public const string DPDExpresspak = "EXPRESSPAK";
            public const string DPDFreight = "FREIGHT";
            public const string DPDNTC = "NTC";
        }

        /// <summary>
        /// Country codes are three-digit strings keyed by two-letter member names. Being strings,
        /// they compare as text: "826" does not equal "0826", and it never equals the integer 826
        /// without a conversion.
        /// </summary>
        public struct DPDDestinationCountryCode
        {
            public const string GB = "826";
            public const string IE = "372";
        }

        /// <summary>
        /// Field names for the header section of the dispatch record, with the section tag in the
        /// first constant. The S-prefixed and R-prefixed groups hold parallel names (NAME1, NAME2,
        /// STREET, HOUSENO, COUNTRYN, POSTAL, CITY, CONTACT, PHONE, FAX, EMAIL, COMMENT, ILN), plus
        /// DEPOT and CUSTID pairs. RSTATE exists only in the R group. MPSCREF1 to MPSCREF4 give
        /// four reference slots.
        /// </summary>
        public struct DPDDispatchMPSEXPDATAHeader
        {
            public const string MPSEXPHEADER = "MPSEXP:HEADER";
            public const string MPSID = "MPSID";
            public const string MPSCOMP = "MPSCOMP";
            public const string MPSCOMPLBL = "MPSCOMPLBL";
            public const string MPSCREF1 = "MPSCREF1";
            public const string MPSCREF2 = "MPSCREF2";
            public const string MPSCREF3 = "MPSCREF3";
            public const string MPSCREF4 = "MPSCREF4";
            public const string MPSCOUNT = "MPSCOUNT";
            public const string MPSVOLUME = "MPSVOLUME";
            public const string MPSWEIGHT = "MPSWEIGHT";
            public const string SDEPOT = "SDEPOT";
            public const string SCUSTID = "SCUSTID";
            public const string SCUSTSUBID = "SCUSTSUBID";
            public const string DELISUSR = "DELISUSR";
            public const string SNAME1 = "SNAME1";
            public const string SNAME2 = "SNAME2";
            public const string SSTREET = "SSTREET";
            public const string SHOUSENO = "SHOUSENO";
            public const string SCOUNTRYN = "SCOUNTRYN";
            public const string SPOSTAL = "SPOSTAL";
            public const string SCITY = "SCITY";
            public const string SCONTACT = "SCONTACT";
            public const string SPHONE = "SPHONE";
            public const string SFAX = "SFAX";
            public const string SEMAIL = "SEMAIL";
            public const string SCOMMENT = "SCOMMENT";
            public const string SILN = "SILN";
            public const string CDATE = "CDATE";
            public const string CTIME = "CTIME";
            public const string CUSER = "CUSER";
            public const string HARDWARE = "HARDWARE";
            public const string RDEPOT = "RDEPOT";
            public const string ESORT = "ESORT";
            public const string RCUSTID = "RCUSTID";
            public const string RNAME1 = "RNAME1";
            public const string RNAME2 = "RNAME2";
            public const string RSTREET = "RSTREET";
            public const string RHOUSENO = "RHOUSENO";
            public const string RCOUNTRYN = "RCOUNTRYN";
            public const string RSTATE = "RSTATE";
            public const string RPOSTAL = "RPOSTAL";
            public const string RCITY = "RCITY";
            public const string RCONTACT = "RCONTACT";
            public const string RPHONE = "RPHONE";
            public const string RFAX = "RFAX";
            public const string REMAIL = "REMAIL";
            public const string RCOMMENT = "RCOMMENT";
            public const string RILN = "RILN";
            public const string MPSSERVICE = "MPSSERVICE";
            public const string MPSSDATE = "MPSSDATE";
            public const string MPSSTIME = "MPSSTIME";
            public const string LATEPICKUP = "LATEPICKUP";
            public const string UMVER = "UMVER";
            public const string UMVERREF = "UMVERREF";
            public const string PODMAN = "PODMAN";
        }

        /// <summary>
        /// Message-section field names. MPSEXPMSG is the section tag, and MPSID is the same field
        /// name found in the header, parcel and pickup sections. The rest form five numbered groups
        /// of TYPE, VALUE, RULE and LANG, so these names cover exactly five messages.
        /// </summary>
        public struct DPDDispatchMPSEXPDATAMsg
        {
            public const string MPSEXPMSG = "MPSEXP:MSG";
            public const string MPSID = "MPSID";
            public const string MSGTYPE1 = "MSGTYPE1";
            public const string MSGVALUE1 = "MSGVALUE1";
            public const string MSGRULE1 = "MSGRULE1";
            public const string MSGLANG1 = "MSGLANG1";
            public const string MSGTYPE2 = "MSGTYPE2";
            public const string MSGVALUE2 = "MSGVALUE2";
            public const string MSGRULE2 = "MSGRULE2";
            public const string MSGLANG2 = "MSGLANG2";
            public const string MSGTYPE3 = "MSGTYPE3";
            public const string MSGVALUE3 = "MSGVALUE3";
            public const string MSGRULE3 = "MSGRULE3";
            public const string MSGLANG3 = "MSGLANG3";
            public const string MSGTYPE4 = "MSGTYPE4";
            public const string MSGVALUE4 = "MSGVALUE4";
            public const string MSGRULE4 = "MSGRULE4";
            public const string MSGLANG4 = "MSGLANG4";
            public const string MSGTYPE5 = "MSGTYPE5";
            public const string MSGVALUE5 = "MSGVALUE5";
            public const string MSGRULE5 = "MSGRULE5";
            public const string MSGLANG5 = "MSGLANG5";
        }

        /// <summary>
        /// Parcel-section field names. MPSID and DELISUSR repeat names also used in the header.
        /// Each parcel has its own four CREF slots and a group of four HINS-prefixed names.
        /// </summary>
        public struct DPDDispatchMPSEXPDATAParcel
        {
            public const string MPSEXPPARCEL = "MPSEXP:PARCEL";
            public const string MPSID = "MPSID";
            public const string PARCELNO = "PARCELNO";
            public const string CREF1 = "CREF1";
            public const string CREF2 = "CREF2";
            public const string CREF3 = "CREF3";
            public const string CREF4 = "CREF4";
            public const string DELISUSR = "DELISUSR";
            public const string SERVICE = "SERVICE";
            public const string VOLUME = "VOLUME";
            public const string WEIGHT = "WEIGHT";
            public const string HINSURE = "HINSURE";
            public const string HINSAMOUNT = "HINSAMOUNT";
            public const string HINSCURRENCY = "HINSCURRENCY";
            public const string HINSCONTENT = "HINSCONTENT";
            public const string HAZLQ = "HAZLQ";
        }

        /// <summary>
        /// Pickup-section names repeat the header's address parts with a P prefix (NAME1, NAME2,
        /// STREET, HOUSENO, COUNTRYN, POSTAL, CITY, CONTACT, PHONE, FAX, EMAIL, ILN), without a
        /// state or comment field. They add date, tour, quantity and day fields, two
        /// FROMTIME/TOTIME pairs, and two dispatch names.
        /// </summary>
        public struct DPDDispatchMPSEXPDATAPickup
        {
            public const string MPSEXPPICKUP = "MPSEXP:PICKUP";
            public const string MPSID = "MPSID";
            public const string PTYPE = "PTYPE";
            public const string PNAME1 = "PNAME1";
            public const string PNAME2 = "PNAME2";
            public const string PSTREET = "PSTREET";
            public const string PHOUSENO = "PHOUSENO";
            public const string PCOUNTRYN = "PCOUNTRYN";
            public const string PPOSTAL = "PPOSTAL";
            public const string PCITY = "PCITY";
            public const string PCONTACT = "PCONTACT";
            public const string PPHONE = "PPHONE";
            public const string PFAX = "PFAX";
            public const string PEMAIL = "PEMAIL";
            public const string PILN = "PILN";
            public const string PDATE = "PDATE";
            public const string PTOUR = "PTOUR";
            public const string PQUANTITY = "PQUANTITY";
            public const string PDAY = "PDAY";
            public const string PFROMTIME1 = "PFROMTIME1";
            public const string PTOTIME1 = "PTOTIME1";
            public const string PFROMTIME2 = "PFROMTIME2";
            public const string PTOTIME2 = "PTOTIME2";
            public const string DISPSYS = "DISPSYS";
            public const string DISPREF = "DISPREF";
        }

        /// <summary>
        /// These codes share member names with the prefixes in the next struct: Normal goes with
        /// "101" and "MPS", and B2C with "327" and "B2C". The B2C code here is not the same as
        /// DPDServiceTypes.B2C ("136"), so take the code from the struct that matches the file
        /// being built.
        /// </summary>
        public struct DPDDispatchMPSEXPDATAServiceTypeCode
        {
            public const string Normal = "101";
            public const string B2C = "327";
        }

        public struct DPDDispatchMPSEXPDATAServiceTypePrefix
        {
            public const string Normal = "MPS";
            public const string B2C = "B2C";
        }

        /// <summary>
        /// The depot value is a four-character string. Its leading zero survives only because it is
        /// stored as text; converting it to a number would drop it.
        /// </summary>
        public struct DPDDispatchNetherlandsCommon
        {
            public const string Depot = "0530";
            public const string MSGRULE1 = "904";
        }

        /// <summary>
        /// The extension includes its leading dot. It can therefore be appended straight to a file
        /// name, or compared with the result of Path.GetExtension, which also keeps the dot.
        /// </summary>
        public struct DPDDispatchNetherlandsFileExtensions
        {
            public const string Sem = ".sem";
        }

        /// <summary>
        /// Section keywords and fixed values for the dispatch file layout. VersionNumber is text
        /// rather than a double, so writing it never depends on the current culture's decimal
        /// separator. PTYPE and HARDWARE hold one-character fixed values for the like-named fields
        /// in the pickup and header sections.
        /// </summary>
        public struct DPDDispatchNetherlandsHeaderFooter
        {
            public const string Header = "HEADER";
            public const string File = "FILE";
            public const string DEF = "DEF";
            public const string Parcel = "PARCEL";
            public const string Pickup = "PICKUP";
            public const string End = "END";

            public const string MPSEXPDATA = "MPSEXPDATA";
            public const string VERSION = "VERSION";
            public const string VersionNumber = "1.2";
            public const string CRDATA01 = "CRDATA01";
            public const string PTYPE = "1";
            public const string HARDWARE = "K";
            public const string MSG = "MSG";
            public const string MSGLanguage = "en";
        }

        public struct DPDExtraChargeCode
        {
            public const string ExtArea = "A";
        }
        public struct DPDGEOGAZ
        {
            public const string GEOGAZUK = "GEOGAZUK";
            public const string GEOGAZ = "GEOGAZ";
        }

        /// <summary>
        /// Postcode strings that include their internal space, so a comparison against the same
        /// postcode written without the space fails. DPDIEPsuedoPostcodeNL below uses the same two
        /// member names with one-character values.
        /// </summary>
        public struct DPDIEPsuedoPostcode
        {
            public const string SouthernIreland = "ZZ75 0AA";
            public const string SouthernIreland_Dublin = "ZZ71 0AA";
        }

        public struct DPDIEPsuedoPostcodeNL
        {
            public const string SouthernIreland = "2";
            public const string SouthernIreland_Dublin = "1";
        }

        /// <summary>
        /// Two of these codes are upper case and two lower case. Plain string equality in C# is
        /// ordinal and case-sensitive, so input must match the exact casing shown, including the
        /// space in the Saturday entry.
        /// </summary>
        public struct DPDNLChargeDescriptionCode
        {
            public const string COD = "COD";
            public const string MAUT = "mautpreis";
            public const string TOLL = "verzoll";
            public const string SD = "SAT DELIVERY";
        }

        /// <summary>
        /// Mixed-case package names. They differ in case from the DPDCSVPackageTypes values for the
        /// same two kinds: "ExpressPak" here, "EXPRESSPAK" there.
        /// </summary>
        public struct DPDPackageTypes
        {
            public const string Parcel = "Parcel";
            public const string Expresspak = "ExpressPak";
        }

        /// <summary>
        /// Record type codes are strings, so "60" to "69" compare and sort as text, not numbers.
        /// Product ("63") is declared after FileTrailer ("69"); declaration order has no effect on
        /// const values. The set mixes two-digit codes with letter codes and the words EOF and
        /// Various.
        /// </summary>
        public struct DPDRecordTypes
        {
            public const string FileHeader = "60";
            public const string CustomerConsignmentShipment = "61";
            public const string Tokens = "68";
            public const string FileTrailer = "69";
            public const string Product = "63";
            public const string CollectionRecordType = "C1";
            public const string EOR = "E1";
            public const string EOF = "EOF";
            public const string Various = "Various";
        }

        /// <summary>
        /// Service texts must match exactly. NXTDAY and NEXTDAY are separate members with different
        /// values, as are CLASIC and DPDCLASSIC, so a test for one value does not catch the other.
        /// </summary>
        public struct DPDServiceBase
        {
            public const string DPDTwoDay = "2DAY";
            public const string DPDClassic = "CLASIC";
            public const string DPDNxtDay = "NXTDAY";
            public const string DPDNextDay = "NEXTDAY";
            public const string DPDSaturday = "SAT";
            public const string DPDSaturday1000 = "SAT10";
            public const string DPDSaturday1200 = "SAT12";
            public const string DPD1000 = "DPD10";
            public const string DPD1200 = "DPD12";
            public const string DPDClassicNL = "DPDCLASSIC";
            public const string DPDHome = "DPDHOME";
            public const string DPDParcelB2B = "DPDParcelB2B";
            public const string DPDParcelB2C = "DPDParcelB2C";
            public const string CollectionRequest = "CollectionRequest";

        }

        /// <summary>
        /// Service codes by service and package kind. B2C and DPDClassicExpressPak both hold "136",
        /// so using both as case labels in one switch is a compile error, and mapping "136" back to
        /// a member cannot tell them apart. Each ExpressPak code is its parcel code with the middle
        /// digit changed from 1 to 3, for example "812" to "832" and "818" to "838".
        /// CollectionRequest is the only non-numeric code.
        /// </summary>
        public struct DPDServiceTypes
        {
            public const string DPDClassicOrB2B = "101";
            public const string B2C = "136";
            public const string TwoDay = "811";
            public const string NextDay = "812";
            public const string DPD1200 = "813";
            public const string DPD1000 = "814";
            public const string Saturday = "816";
            public const string Sat1200 = "817";
            public const string Sat1000 = "818";
            public const string DPDClassicExpressPak = "136";
            public const string NextDayExpressPak = "832";
            public const string DPD1200ExpressPak = "833";
            public const string DPD1000ExpressPak = "834";
            public const string SaturdayExpressPak = "836";
            public const string Sat1200ExpressPak = "837";
            public const string Sat1000ExpressPak = "838";
            public const string CollectionRequest = "CR";
        }

        /// <summary>
        /// BookedIn holds the text "PARCEL NOT FOUND". The member name and the stored text differ,
        /// so search by value, not by name, when tracing where this status is matched.
        /// </summary>
        public struct DPDShipmentStatus
        {
            public const string JobComplete = "JOB COMPLETE";
            public const string BookedIn = "PARCEL NOT FOUND";
        }

        /// <summary>
        /// The band limits are strings, so ordering them as text puts "100" and "125" before "25".
        /// A numeric comparison needs int.Parse or similar first.
        /// </summary>
        public struct DPDWeeklyShipments
        {
            public const string Up_To_25 = "25";
            public const string Up_To_50 = "50";
            public const string Up_To_75 = "75";
            public const string Up_To_100 = "100";
            public const string Up_To_125 = "125";
            public const string Up_To_150 = "150";
        }

        /// <summary>
        /// Seven of these texts are identical to entries in DXFrieghtChargeDescription:
        /// ManualEntry, BackshiftChkWeigh, PrivateAddress, BulkBreak-B2B, IncorrAddress, Carded and
        /// Bookin. Matching on those values alone cannot tell the two services apart. Only the
        /// entries with the service prefix differ.
        /// </summary>
        public struct DXExpressChargeDescription
        {
            public const string DXExpress_One_Man_Delivery = "DXExpress1-ManDelivery";
            public const string DXExpress_Manual_Entry = "ManualEntry";
            public const string DXExpress_Backshift_Chk_Weigh = "BackshiftChkWeigh";
            public const string DXExpress_Private_Address = "PrivateAddress";
            public const string DXExpress_Bulk_Break_B2B = "BulkBreak-B2B";
            public const string DXExpress_Incorr_Address = "IncorrAddress";
            public const string DXExpress_Pre_930 = "DXExpress-Pre9:30";
            public const string DXExpress_AM_Delivery = "DXExpress-AMDelivery";
            public const string DXExpress_Carded = "Carded";
            public const string DXExpress_Saturday_Next_Day = "DXExpress-SaturdayNextDay";
            public const string DXExpress_Bookin = "Bookin";
        }

        /// <summary>
        /// The parcel package code is "KG", the same value as DXFreightPackageTypes.Parcel.
        /// </summary>
        public struct DXExpressPackageTypes
        {
            public const string Parcel = "KG";
        }

        /// <summary>
        /// Member for member, these values are identical to DXFrieghtServiceBase. They differ from
        /// DXFreightServiceTypes in two places: the before-9:30 entry ("93" here, "930" there) and
        /// the Saturday entry ("SA" here, "SAT" there).
        /// </summary>
        public struct DXExpressServiceBase
        {
            public const string DXExpressOvernight = "ON";
            public const string DXExpressThreeDay = "3D";
            public const string DXExpressOvernightBefore930 = "93";
            public const string DXExpressOvernightAM = "AM";
            public const string DXExpressOvernightSaturday930 = "S93";
            public const string DXExpressSaturday = "SA";
            public const string DXExpressaAdditional = "AD";
        }

        public struct DXExpressServiceMethods
        {
            public const string DXCourier = "DXExpress (Courier)";
            public const string DXSecure = "DXExpress (Secure)";
        }

        public struct DXExpressServiceTypeCode
        {
            public const string SNDC = "SNDC";
            public const string P12C = "P12C";
            public const string SANDC = "SANDC";
            public const string SAP12C = "SAP12C";
            public const string SNDS = "SNDS";
            public const string P12S = "P12S";
            public const string SANDS = "SANDS";
            public const string SNDH = "SNDH";
            public const string SANDH = "SANDH";
        }

        /// <summary>
        /// Column positions counted from zero, running from companyName = 0 to destinationSiteID =
        /// 12, so casting a member to int gives its position. Inserting or reordering a member
        /// shifts every later position by one.
        /// </summary>
        public enum DXExpressTrackingColumns
        {
            companyName = 0,
            customerRef,
            despatch_Date,
            serviceType,
            parcelNumber,
            eventDate,
            signature_Details,
            customerConRef,
            status,
            toPostcode,
            toTown,
            toCompnay,
            destinationSiteID
        }

        /// <summary>
        /// Member names are the two-letter status codes themselves, so Enum.Parse or Enum.TryParse
        /// on a status text gives the member directly. Parsing is case-sensitive unless ignoreCase
        /// is passed. AD is 0 and is therefore also the default value.
        /// </summary>
        public enum DXExpressTrackingStatus
        {
            AD = 0,
            ER,
            PR,
            DS,
            ED
        }
        /// <summary>
        /// The member names are the same as in DXFreightServiceTypes, which holds the codes for the
        /// same six entries. This struct holds the shorter printed texts, such as "9:30" against
        /// the code "930".
        /// </summary>
        public struct DXFreightLabelServiceDescription
        {
            public const string Overnight = "OVERNIGHT";
            public const string Three_Day = "THREE DAY";
            public const string Overnight_Before_930 = "9:30";
            public const string Overnight_AM = "AM";
            public const string Overnight_Saturday_930 = "SAT 9:30";
            public const string Overnight_Saturday = "SAT";
        }

        /// <summary>
        /// Two-letter package codes. The Parcel value "KG" is shared with the express package
        /// struct.
        /// </summary>
        public struct DXFreightPackageTypes
        {
            public const string Docpak10 = "NP";
            public const string Docpak5 = "DP";
            public const string Parcel = "KG";
            public const string Idw = "ID";
            public const string LenghtOver3Metres = "L3";
            public const string Pallet = "PA";
        }

        public struct DXFreightServiceTypes
        {
            public const string Overnight = "ON";
            public const string Three_Day = "3D";
            public const string Overnight_Before_930 = "930";
            public const string Overnight_AM = "AM";
            public const string Overnight_Saturday_930 = "S93";
            public const string Overnight_Saturday = "SAT";
        }

        /// <summary>
        /// Contains the same seven texts shared with the express struct, plus two entries found
        /// only here, BackshiftCube and Cubed, whose member names carry no prefix.
        /// </summary>
        public struct DXFrieghtChargeDescription
        {
            public const string DXFrieght_One_Man_Delivery = "DXFreight1-ManDelivery";
            public const string DXFrieght_Manual_Entry = "ManualEntry";
            public const string DXFrieght_Backshift_Chk_Weigh = "BackshiftChkWeigh";
            public const string DXFrieght_Private_Address = "PrivateAddress";
            public const string DXFrieght_Bulk_Break_B2B = "BulkBreak-B2B";
            public const string DXFrieght_Incorr_Address = "IncorrAddress";
            public const string DXFrieght_Pre_930 = "DXFreight-Pre9:30";
            public const string DXFrieght_AM_Delivery = "DXFreight-AMDelivery";
            public const string DXFrieght_Carded = "Carded";
            public const string DXFrieght_Saturday_Next_Day = "DXFreight-SaturdayNextDay";
            public const string DXFrieght_Bookin = "Bookin";
            public const string Backshift_Cube = "BackshiftCube";
            public const string Cubed = "Cubed";
        }

        public struct DXFrieghtServiceBase
        {
            public const string DXFrieghtOvernight = "ON";
            public const string DXFrieghtThreeDay = "3D";
            public const string DXFrieghtOvernightBefore930 = "93";
            public const string DXFrieghtOvernightAM = "AM";
            public const string DXFrieghtOvernightSaturday930 = "S93";
            public const string DXFrieghtSaturday = "SA";
            public const string DXFrieghtaAdditional = "AD";
        }

        /// <summary>
        /// Stages are numbered from 1, so default(DealStages) is 0, which names no stage.
        /// Enum.IsDefined returns false for it, and ToString gives "0" rather than a stage name.
        /// </summary>
        public enum DealStages
        {
            Find = 1,
            Profile = 2,
            Demo = 3,
            Comparison = 4,
            Close = 5,
            Retain = 6,
            Lost = 7
        }

        /// <summary>
        /// Numbering starts at 1, so an unset DealType holds 0, which matches no member.
        /// </summary>
        public enum DealType
        {
            Mail = 1,
            Domestic = 2,
            International = 3
        }

        /// <summary>
        /// Implicit numbering from 0 gives Reminder 0, PromiseToPay 1, Chaser 2 and Notes 3.
        /// Inserting a member before the end renumbers every member after it.
        /// </summary>
        public enum DebtMasterType
        {
            Reminder,
            PromiseToPay,
            Chaser,
            Notes
        }

        /// <summary>
        /// Promise_To_Pay is 1 and Reminder implicitly 2. In DebtMasterType, Reminder is 0 and
        /// PromiseToPay is 1, so casting an int from one enum to the other mismatches them.
        /// </summary>
        public enum DebtReportDateType
        {
            Promise_To_Pay = 1,
            Reminder
        }

        /// <summary>
        /// Numbered from 1: Notes 1, Call 2, Query 3, File 4. Notes here is 1 while
        /// DebtMasterType.Notes is 3, so the two enums are not interchangeable by value.
        /// </summary>
        public enum DebtReportNotesType
        {
            Notes = 1,
            Call,
            Query,
            File
        }

        /// <summary>
        /// Every member has an explicit number, so reordering lines keeps all values. Nothing is
        /// assigned to 31–44 or 68: (DefaultPreferences)35 is a legal cast that names no member,
        /// and Enum.IsDefined reports false for it. A new member needs a number no other member
        /// already uses, because a duplicate would silently alias an existing preference.
        /// </summary>
        public enum DefaultPreferences
        {
            IsThermalPrint = 0,
            IsCommercialInvoiceRequired = 1,
            DefaultReadyTime = 2,
            DefaultCloseTime = 3,
            DefaultStartupPage = 4,
            CollectionSchedule = 5,
            IsSaveToAddressBook = 6,
            IsResidential = 7,
            DefaultServiceId = 8,
            DefaultServiceTypeCode = 9,
            DefaultPackageTypeCode = 10,
            SavePackageDescription = 11,
            EnhancedCover = 12,
            TransportationCharges = 13,
            TransportationChargesAccountNumber = 14,
            PickupLocation = 15,
            LocationDescription = 16,
            OnOurWayNotificationsEmail = 17,
            OnOurWayNotificationsSMS = 18,
            IsEbayDefultCSV = 19,
            IsAmazonDefultCSV = 20,
            IsResidentialPlugin = 21,
            EnhancedCoverPlugin = 22,
            CollectionSchedulePlugin = 23,
            DomCartTotalPlugin = 24,
            DomCourierPricePlugin = 25,
            AlwaysFillPackageDetailsWithMyPreferences = 26,
            AdditionalCostPlugin = 27,
            IntCartTotalPlugin = 28,
            IntCourierPricePlugin = 29,
            zonalGroup = 30,
            DefaultQuickShipCollectionAddress = 45,
            BatchFileId = 46,
            QuoteDefaultDelieveryCountry = 47,
            QubeVuRights = 48,
            DefaultQVHost = 49,
            QubeVuScanMode = 50,
            IsAutoQuotationSave = 51,
            IsQuoteCollectionResidential = 52,
            IsQuoteDeliveryResidential = 53,
            ShipmentChargesOnCommercialInvoice = 54,
            Currency = 55,
            SenderVATNumber = 56,
            IsBillToReceiver =57,
            AcceptZalmeRexTermsAndConditions=58,
            AcceptCarrierTermsAndConditions=59,
            ShowPostCodeAnyWhere=60,
            AllowExactAmountForWallet=61,
            AdditionalCostPluginInt=62,
            QuickQuoteOrderByTimed = 63,
            VanillaQuotePreference=64,
            DefaultServiceIdImport =65,
            DefaultServiceTypeCodeImport =66,
            DefaultPackageTypeCodeImport=67,
            SenderEORINumber= 69,
            IsNewTicketNotificationRequired = 70,
            IsTurnOffUnseenNotifications = 71,
            AdditionalCostDomUnit = 72,
            AdditionalCostIntUnit = 73
        }

        /// <summary>
        /// HTML line-break tag in self-closing form, for joining lines of text with a break.
        /// </summary>
        public struct Delimiter
        {
            public const string BR = "<br/>";
        }

        /// <summary>
        /// Implicit numbering runs in declaration order from Default = 0 and Manager = 1 up to
        /// ObleRo_HO_Manager = 13, even though several members share a source line. Inserting a
        /// member anywhere but the end renumbers every member after it.
        /// </summary>
        public enum Designation
        {
            Default = 0, Manager,
            Customer_Support_Manager, Customer_Support,
            Invoice_Inquery_Manager, Invoice_Inquery,
            IT_Support_Manager, IT_Support, Credit_Controller_Manager,
            Credit_Controller, Franchise_Support_Manager, Franchise_Support, Directors,
            ObleRo_HO_Manager
        }

        /// <summary>
        /// Integer constants rather than an enum, so they compare with a plain int without a cast.
        /// No name is given to 0.
        /// </summary>
        public struct DeviceType{
            public const int iOS = 1;
            public const int android = 2;
        }
      
        /// <summary>
        /// Integer constants. TNT_NL is written as 3*100, a constant expression the compiler folds
        /// to 300. Several entries share a value, such as 5000 and 4000, so a value alone does not
        /// identify its member. Dividing an int by one of these in integer arithmetic truncates the
        /// result.
        /// </summary>
        public struct DimFactors
        {
            public const int TNT_DHL_DPD = 4000;
            public const int DPDEurope = 5000;
            public const int DXFreight = 5000;
            public const int TNT_NL = 3*100;
            public const int TNT_NL_European = 250;
            public const int TNT_NL_NonEuropean = 200;
            public const int TNT_BE = 250;
            public const int TNT_BE_European = 250;
            public const int TNT_BE_NonEuropean = 200;
            public const int DHL_Parcel_BE = 4000;
            public const int DXExpress = 5000;
            public const int Hermes = 5000;
        }

        /// <summary>
        /// Centimeter, Centimeters and Cm are aliases equal to CM (0), and Inch and Inches are
        /// aliases equal to IN (1). Enum.Parse accepts any alias. ToString on a value shared by
        /// several names may return any of them, so code should compare values rather than rely on
        /// getting "CM" back.
        /// </summary>
        public enum DimensionUnits
        {
            CM = 0,
            IN,
            Centimeter = CM,
            Centimeters = CM,
            Cm = CM,
            Inch = IN,
            Inches = IN
        }

        /// <summary>
        /// Display names for document kinds. Manifest has a single entry here but two paths in
        /// DocumentsURL below.
        /// </summary>
        public struct DocumentTypes
        {
            public const string ExtendedDescription = "Ext. Description";
            public const string Receipt = "Receipt";
            public const string CommercialInvoice = "Commercial Invoice";
            public const string Manifest = "Manifest";
            public const string Label = "Label";
        }

        /// <summary>
        /// Relative composite format strings for string.Format. ExtendedDescription and both
        /// manifest paths take a tracking id in {0}; CommercialInvoice, ImportLabel and ImageLabel
        /// take an id. Receipt needs three arguments: {0} id, {1} customerId and {2} hidePrice.
        /// Passing fewer arguments than the highest index requires throws FormatException.
        /// </summary>
        public struct DocumentsURL
        {
            public const string ExtendedDescription = "Customer/BookingHistory/ExtendedDescription?trackingId={0}";
            public const string Receipt = "Customer/BookingHistory/GenerateReceipt?id={0}&customerId={1}&hidePrice={2}&isAttachment=true";
            public const string CommercialInvoice = "Customer/BookingHistory/CommercialInvoice?id={0}&isAttachment=true";
            public const string ManifestTNT = "Customer/BookingHistory/TNTManifestAttachment?trackingId={0}&isAttachment=true";
            public const string ManifestUPS = "EODManifest/EODManifestReportPDF?serviceName=&serviceDate=&trackingId={0}";
            public const string ImportLabel = "Customer/BookingHistory/ImportBookingDetail?id={0}";
            public const string ImageLabel = "Customer/BookingHistory/ViewLabel?id={0}&prepareLabel=true";
        }

        /// <summary>
        /// With [DataContract] on an enum, DataContractSerializer handles only members marked
        /// [EnumMember] and writes them by name. All three here are marked, and renaming one
        /// changes the serialized text. Numbering starts at 1, so an unset value of 0 matches no
        /// member and cannot be serialized.
        /// </summary>
        [System.Runtime.Serialization.DataContract]
        public enum DutiesPayorTypes
        {
            [System.Runtime.Serialization.EnumMember]
            Duties_To_Be_Paid_By_Receiver = 1,

            [System.Runtime.Serialization.EnumMember]
            Duties_To_Be_Paid_By_Sender,

            [System.Runtime.Serialization.EnumMember]
            Duties_To_Be_Paid_By_Third_Party
        }
        /// <summary>
        /// Courier is 1 and Secure is 2. Nothing is 0, so an unset field of this type holds an
        /// unnamed value.
        /// </summary>
        public enum DxExpressShipmentMode
        {
            Courier = 1,
            Secure = 2
        }

        /// <summary>
        /// Economy is 0 and so is the default; Express is 1.
        /// </summary>
        public enum EcoExpTypeMode
        {
            Economy = 0,
            Express = 1
        }

        /// <summary>
        /// The first option is 0, so it is what an unset field of this type holds.
        /// </summary>
        public enum EEICertificateGenerationOption
        {
            UPSFileMyEEIForMe = 0,
            IHaveSelfFiledWithAESDirect = 1
        }

        /// <summary>
        /// Numbered from 1, so 0 names no filing data type.
        /// </summary>
        public enum EEIFilingDataType
        {
            EEIFileHistoryData = 1,
            EEIFileCommoditiesData = 2
        }

        /// <summary>
        /// Explicit values from 1 to 8, with 0 unnamed. Adding a member needs the next free number.
        /// </summary>
        public enum EeiFilingMaster
        {
            ModeOfTransport = 1,
            FilingOptions = 2,
            IdNumberType = 3,
            ConsigneeType = 4,
            ExportInformationCode = 5,
            OriginofGoods = 6,
            LicenseTypeCode = 7,
            InboundType=8
        }

        /// <summary>
        /// Same data-contract rules as DutiesPayorTypes above: every member is marked, and members
        /// are written by name. Permanent = 0 is the default and is serializable. Temporary is 1
        /// and Re_export is 2.
        /// </summary>
        [System.Runtime.Serialization.DataContract]
        public enum ExportTypes
        {
            [System.Runtime.Serialization.EnumMember]
            Permanent = 0,

            [System.Runtime.Serialization.EnumMember]
            Temporary,

            [System.Runtime.Serialization.EnumMember]
            Re_export
        }

        /// <summary>
        /// AU is 1 and NZ is 6. Casting 2 to 5 gives values that name no member, so Enum.IsDefined
        /// is needed before trusting a cast.
        /// </summary>
        public enum FastWayCountryList
        {
            AU = 1,
            NZ = 6
        }

        /// <summary>
        /// The values are message texts rather than codes. The last is a short text ending in a
        /// colon and a space, so an equality test matches only that exact text and not a longer
        /// message that starts with it.
        /// </summary>
        public struct FastwayErrorCodes
        {
            public const string SHIPMENT_IN_PROGRESS = "The amount of labels doesn't match the quanity";
            public const string Pickup_Postcode_Not_Serviced = "Pickup Postal Code is not linked to an RF";
            public const string NO_SHIPMENT_TO_DELETE = "Please enter a pickup Address 1 'PickupAddr1'.";
            
            public const string SHIPMENT_NOT_WITH_CONTRACT_ERROR = "Label colour: ";
        }

        /// <summary>
        /// Absolute service endpoint addresses. CreateShipmentUrl and GetRateUrl hold the same
        /// address. CreateLabelUrl and GetTrackingPodUrl use a host name without the leading label
        /// the other four carry.
        /// </summary>
        public struct FastwayInformation
        {
            public const string CreateShipmentUrl = "https://au.api.fastway.org/v3/dynamiclabels/allocate-with-consignor-consignee-details";
            public const string CreateCollectionUrl = "https://au.api.fastway.org/v3/collections/pickuprequestwithtimecycle";
            public const string CreateLabelUrl = "https://api.fastway.org/v3/dynamiclabels/generate-label-for-labelnumber";
            public const string CheckScanUrl = "https://au.api.fastway.org/v3/tracktrace/hasscans";
            public const string GetRateUrl = "https://au.api.fastway.org/v3/dynamiclabels/allocate-with-consignor-consignee-details";
            public const string GetTrackingPodUrl = "https://api.fastway.org/v3/tracktrace/detail";
        }

        /// <summary>
        /// Satchel codes share one prefix with a paper-size suffix from A2 to A5, and the three box
        /// codes share one suffix. Parcel is a plain word.
        /// </summary>
        public struct FastwayPackageTypeCode
        {
            public const string Parcel = "Parcel";
            public const string A2_Satchel = "SAT-NAT-A2";
            public const string A3_Satchel = "SAT-NAT-A3";
            public const string A4_Satchel = "SAT-NAT-A4";
            public const string A5_Satchel = "SAT-NAT-A5";
            public const string Small_Box = "SML-FLAT-RATE-PARCEL";
            public const string Medium_Box = "MED-FLAT-RATE-PARCEL";
            public const string Large_Box = "LRG-FLAT-RATE-PARCEL";
        }

        public struct FastwayPackageTypeNames
        {
            public const string Parcel = "Parcel";
            public const string Satchel = "Satchel";
            public const string Box = "Box";
        }

        /// <summary>
        /// These values match FastwayServiceTypes member for member, including "Box service".
        /// FastwayPackageTypeNames holds just "Box", so the structs are not interchangeable for the
        /// box entry.
        /// </summary>
        public struct FastwayPackageTypes
        {
            public const string Parcel = "Parcel";
            public const string Satchel = "Satchel";
            public const string Box = "Box service";
        }

        /// <summary>
        /// Parameter names are matched as exact text and case. TimeCycle's value starts with a
        /// lower-case letter. LabelNumbers includes the [0] index, so it names only the first
        /// element. The Postcode and Postalcode entries are separate keys for both pickup and
        /// delivery.
        /// </summary>
        public struct FastwayParameters
        {
            public const string Api_Key = "api_key";
            public const string PickupName = "PickupName";
            public const string PickupPhone = "PickupPhone";
            public const string PickupAddr1 = "PickupAddr1";
            public const string PickupStreet = "PickupStreet";
            public const string PickupAddr2 = "PickupAddr2";
            public const string PickupPostcode = "PickupPostcode";
            public const string PickupPostalcode = "PickupPostalcode";
            public const string PickupTown = "PickupTown";
            public const string PickupSuburb = "PickupSuburb";
            public const string PickupSpecialInstruction = "PickupSpecialInstruction";
            public const string PickupRFCode = "PickupRFCode";
            public const string DeliveryRFCode = "DeliveryRFCode";
            public const string DeliveryCompany = "DeliveryCompany";
            public const string DeliveryName = "DeliveryName";
            public const string DeliveryContactName = "DeliveryContactName";
            public const string DeliveryContactPhone = "DeliveryContactPhone";
            public const string DeliveryEmailAddress = "DeliveryEmailAddress";
            public const string DeliveryAddr1 = "DeliveryAddr1";
            public const string DeliveryStreet = "DeliveryStreet";
            public const string DeliveryAddr2 = "DeliveryAddr2";
            public const string DeliveryPostcode = "DeliveryPostcode";
            public const string DeliverySuburb = "DeliverySuburb";
            public const string DeliveryPostalcode = "DeliveryPostalcode";
            public const string DeliveryTown = "DeliveryTown";
            public const string WeightInKg = "WeightInKg";
            public const string CountryCode = "CountryCode";
            public const string ClientIdentifier = "ClientIdentifier";
            public const string SpecialInstructions1 = "SpecialInstructions1";
            public const string Quanity = "Quanity";
            public const string LabelNo = "LabelNo";
            public const string RequirePrint = "RequirePrint";
            public const string LabelNumber = "LabelNumber";
            public const string LabelColour = "LabelColour";
            public const string RequiresPickup = "RequiresPickup";
            public const string PickupDate = "PickupDate";
            public const string TimeCycle = "timeCycle";
            public const string TestMode = "TestMode";
            public const string Type = "Type";
            public const string LabelNumbers = "LabelNumbers[0]";
        }

        public struct FastwayServiceTypes
        {
            public const string Parcel = "Parcel";
            public const string Satchel = "Satchel";
            public const string Box = "Box service";
        }

        public struct FastwayServiceTypesNames
        {
            public const string Parcel = "Parcel Service";
            public const string Satchel = "Satchel Service";
            public const string Box = "Box Service";
        }

        /// <summary>
        /// Single-letter status codes, compared as strings, so "t" does not match InTransit.
        /// </summary>
        public struct FastwayTrackingStatusTypes
        {
            public const string InTransit = "T";
            public const string Delievered = "D";
            public const string BookedIn = "P";
        }

        /// <summary>
        /// Members are named by short codes, but the values are long descriptions. Matching
        /// incoming text must therefore use the values, not the member names.
        /// </summary>
        public struct FedexChargeDescription
        {
            public const string FRT = "Transportation Charge";
            public const string FSC = "Fuel Surcharge";
            public const string VAT = "Great Britain VAT 20.%";
            public const string ESD = "Extended Area Surcharge";
            public const string DAS = "Outside Delivery Area";
            public const string ADC = "Duty and Tax forwarding surcharge";
            public const string AHC = "Additional Handling";
            public const string MSC = "Miscellaneous Charges";
            public const string IP = "International Priority";
            public const string AddressCorrection = "Address correction";
            public const string Discount = "Discount";
                
        }

        /// <summary>
        /// Package codes are unpadded strings from "2" to "10". FedExCSVPackageTypes uses padded
        /// two-digit codes with different values for the same kinds, for example "3" for the
        /// envelope here against "06" there.
        /// </summary>
        public struct FedexPackageTypes
        {
            public const string Fedex_Box = "2";
            public const string Fedex_Envelope = "3";
            public const string Fedex_Pak = "7";
            public const string Your_Packaging = "10";
        }

        public struct FedExCSVPackageTypes
        {
            public const string FedExBox = "03";
            public const string FedExBox13 = "13";
            public const string FedExEnvelope = "06";
            public const string FedExPak = "02";
            public const string CustomerPackaging = "01";
        }

        /// <summary>
        /// Two-digit service codes kept as strings, so the leading zero in "01", "04" and "06" is
        /// preserved.
        /// </summary>
        public struct FedExServiceBase
        {
            public const string FedExInternationalPriority = "01";
            public const string FedExInternationalPriorityFreight = "70";
            public const string FedExInternationalFirst = "06";
            public const string FedExEconomyService = "04";
        }
    }
}

/*
 * Booking and invoice service codes for three Bagit bag sizes, XL, Large and Medium, with a
 * booking struct and an _Invoice struct for each size. Booking codes start with a size prefix, 27
 * for XL, 26 for Large and 25 for Medium, and end in a digit: 0 for next day, 1 for AM, 2 for
 * 10:30 and 5 for Saturday. Each size's 09:00 service has its own short code, and the invoice
 * structs have no 09:00 member.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// UK Mail BagitXL Service Types
    /// </summary>
    public struct UKMailBagitXLServiceTypes
    {
        /// <summary>
        /// XL booking codes run from 270 to 275; for example, AM is 27 plus the final digit 1,
        /// giving 271.
        /// </summary>
        public const string UKMail_Next_Working_Day_Bagit = "270";
        public const string UKMail_Next_Working_Day_AM_Bagit = "271";
        public const string UKMail_Next_Working_Day_1030_Bagit = "272";
        /// <summary>
        /// The 09:00 code breaks the 27x pattern and has only two digits, so it cannot be built
        /// from the prefix.
        /// </summary>
        public const string UKMail_Next_Working_Day_0900_Bagit = "12";
        public const string UKMail_Saturday_Delivery_Bagit = "275";
    }

    /// <summary>
    /// UK Mail BagitXLInvoice Service Types
    /// </summary>
    public struct UKMailBagitXLServiceTypes_Invoice
    {
        /// <summary>
        /// Invoice codes use their own scheme: a tens digit per size, 1 for XL, then 0, 1, 9 and 3
        /// for next day, AM, 10:30 and Saturday. So booking 272 pairs by member name with invoice
        /// 19.
        /// </summary>
        public const string UKMail_Next_Working_Day_Bagit = "10";
        public const string UKMail_Next_Working_Day_AM_Bagit = "11";
        public const string UKMail_Next_Working_Day_1030_Bagit = "19";
        public const string UKMail_Saturday_Delivery_Bagit = "13";
    }

    /// <summary>
    /// UK Mail Bagit Service Types
    /// </summary>
    public struct UKMailBagitLargeServiceTypes
    {
        public const string UKMail_Next_Working_Day_Bagit = "260";
        public const string UKMail_Next_Working_Day_AM_Bagit = "261";
        public const string UKMail_Next_Working_Day_1030_Bagit = "262";
        public const string UKMail_Next_Working_Day_0900_Bagit = "22";
        public const string UKMail_Saturday_Delivery_Bagit = "265";
    }

    /// <summary>
    /// UK Mail BagitInvoice Service Types
    /// </summary>
    public struct UKMailBagitLargeServiceTypes_Invoice
    {
        public const string UKMail_Next_Working_Day_Bagit = "20";
        public const string UKMail_Next_Working_Day_AM_Bagit = "21";
        public const string UKMail_Next_Working_Day_1030_Bagit = "29";
        public const string UKMail_Saturday_Delivery_Bagit = "23";
    }

    /// <summary>
    /// UK Mail Bagit Service Types
    /// </summary>
    public struct UKMailBagitMediumServiceTypes
    {
        public const string UKMail_Next_Working_Day_Bagit = "250";
        public const string UKMail_Next_Working_Day_AM_Bagit = "251";
        public const string UKMail_Next_Working_Day_1030_Bagit = "252";
        public const string UKMail_Next_Working_Day_0900_Bagit = "32";
        public const string UKMail_Saturday_Delivery_Bagit = "255";
    }

    /// <summary>
    /// UK Mail BagitInvoice Service Types
    /// </summary>
    public struct UKMailBagitMediumServiceTypes_Invoice
    {
        public const string UKMail_Next_Working_Day_Bagit = "30";
        public const string UKMail_Next_Working_Day_AM_Bagit = "31";
        public const string UKMail_Next_Working_Day_1030_Bagit = "39";
        public const string UKMail_Saturday_Delivery_Bagit = "33";
    }
}

/*
 * UK Mail booking codes, plus a label struct and an invoice-code struct. Standard codes sit at 220
 * to 226 and Bagit codes at 240 to 245. Each ends in 0 for next day, 1 for AM, 2 for 10:30, 5 for
 * Saturday or 6 for Saturday by 10:30. Each _BR member is its base code with the BR suffix from
 * UKMailAccountSuffix appended.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// UK Mail Service Types
    /// </summary>
    public struct UKMailServiceTypes
    {
        public const string UKMail_Next_Working_Day = "220";
        public const string UKMail_Next_Working_Day_AM = "221";
        public const string UKMail_Next_Working_Day_1030 = "222";
        /// <summary>
        /// The 09:00 services break the 22x pattern with the one-digit codes 3 and 5, so they
        /// cannot be built from a prefix.
        /// </summary>
        public const string UKMail_Next_Working_Day_0900 = "3";
        public const string UKMail_Saturday = "225";
        public const string UKMail_Saturday_By_1030AM = "226";
        public const string UKMail_Saturday_By_0900AM = "5";
        public const string UKMail_Next_Working_Day_Bagit = "240";
        public const string UKMail_Next_Working_Day_AM_Bagit = "241";
        public const string UKMail_Next_Working_Day_1030_Bagit = "242";
        public const string UKMail_Next_Working_Day_0900_Bagit = "42";
        public const string UKMail_Saturday_Delivery_Bagit = "245";
        /// <summary>
        /// For example, next working day 220 plus BR gives 220BR; concatenation must keep the base
        /// code unchanged.
        /// </summary>
        public const string UKMail_Next_Working_Day_BR = "220BR";
        public const string UKMail_Next_Working_Day_AM_BR = "221BR";
        public const string UKMail_Next_Working_Day_1030_BR = "222BR";
        public const string UKMail_Next_Working_Day_0900_BR = "3BR";
        public const string UKMail_Saturday_BR = "225BR";
        public const string UKMail_Saturday_By_1030AM_BR = "226BR";
        public const string UKMail_Saturday_By_0900AM_BR = "5BR";
        public const string UKMail_Next_Working_Day_Bagit_BR = "240BR";
        public const string UKMail_Next_Working_Day_AM_Bagit_BR = "241BR";
        public const string UKMail_Next_Working_Day_1030_Bagit_BR = "242BR";
        public const string UKMail_Next_Working_Day_0900_Bagit_BR = "42BR";
        public const string UKMail_Saturday_Delivery_Bagit_BR = "245BR";
        /// <summary>
        /// The 48 and 72 hour codes take the hour count as their value.
        /// </summary>
        public const string UKMail_48HOUR = "48";
        public const string UKMail_48HOUR_PLUS = "72";
        public const string UKMail_48HOUR_BR = "48BR";
        public const string UKMail_48HOUR_PLUS_BR = "72BR";
        /// <summary>
        /// Pairs with the European_Road label in UKMailServiceTypesNames. The member name is
        /// spelled Raod, so references must use that spelling.
        /// </summary>
        public const string UKMail_European_Raod = "204";
        public const string UKMail_Packet = "545";
        
    }
    /// <summary>
    /// UK Mail Service TypesNames
    /// </summary>
    public struct UKMailServiceTypesNames
    {
        public const string European_Road = "European Road";
        public const string Packet = "Packet+";
    }
    /// <summary>
    /// UK Mail Service Types_Invoice
    /// </summary>
    public struct UKMailServiceTypes_Invoice
    {
        /// <summary>
        /// Invoice codes mix short codes with three-digit 21x and 23x codes; each member name ends
        /// with its own value.
        /// </summary>
        public const string UKMail_Next_Working_Day_1 = "1";
        public const string UKMail_Next_Working_Day_1030_9 = "9";
        public const string UKMail_Next_Working_Day_AM_2 = "2";
        public const string UKMail_Saturday_4 = "4";

        /// <summary>
        /// The 21x codes reuse the booking final digits, so booking 221 pairs by name with invoice
        /// 211.
        /// </summary>
        public const string UKMail_Next_Working_Day_210 = "210";
        public const string UKMail_Next_Working_Day_1030_212 = "212";
        public const string UKMail_Next_Working_Day_AM_211 = "211";
        public const string UKMail_Saturday_215 = "215";
        public const string UKMail_Saturday_By_1030AM_7 = "7";
        public const string UKMail_Saturday_By_1030AM_216 = "216";
        public const string UKMail_Next_Working_Day_Bagit_40 = "40";
        public const string UKMail_Next_Working_Day_1030_Bagit_49 = "49";
        public const string UKMail_Next_Working_Day_AM_Bagit_41 = "41";
        public const string UKMail_Saturday_Bagit_43 = "43";
        public const string UKMail_Next_Working_Day_Bagit_230 = "230";
        public const string UKMail_Next_Working_Day_1030_Bagit_232 = "232";
        public const string UKMail_Next_Working_Day_AM_Bagit_231 = "231";
        public const string UKMail_Saturday_Bagit_235 = "235";
        
    }
}

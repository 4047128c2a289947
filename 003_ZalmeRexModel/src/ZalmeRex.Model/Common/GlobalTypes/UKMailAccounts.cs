/*
 * Display names for four UK Mail account kinds. Lookups must match these exact strings, including
 * the brackets and the plus sign.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// UK Mail Accounts
    /// </summary>
    public struct UKMailAccounts
    {
        public const string UKMailAdhocConsignmentAccount = "DHL Parcel Adhoc (Consignment)";
        public const string UKMailBoxRateAccount = "DHL Parcel 10+ (Box Rate)";
        public const string UKMailEuropeanAccount = "DHL Parcel (European)";
        public const string UKMailPacketsAccount = "DHL Parcel (Packet+)";

    }
}

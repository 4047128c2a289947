/*
 * Two holders of string codes: upper-case charge category detail codes whose values equal their
 * names, and lower-case vehicle service names with spaces, matched as exact text.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public struct CHARGE_CATEGORY_DETAIL_CODE
    {
        public const string WEIGHTDIFFERENCE = "WEIGHTDIFFERENCE";
        public const string WALLETCUSTOMER = "WALLETCUSTOMER";
    }
    public struct CITYSPRINT_ServiveTypeName
    {
        public const string LARGE_VAN = "large van";
        public const string SMALL_VAN = "small van";
        public const string PRIORITY_BIKE = "priority bike";
        public const string PRIORITY_VAN = "priority van";
         public const string PRIORITY_TRANSIT = "priority transit";
         public const string BIKE = "bike";
         public const string PUSH_BIKE="push bike";
    }
}

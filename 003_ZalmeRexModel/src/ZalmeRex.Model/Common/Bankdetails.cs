/*
 * Fixed bank detail text for display, each value a const string embedded at compile time.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public struct BankDetails
    {
        public const string BankName = "HSBC";
        public const string BankNumber = "sort code 00-00-00";
        public const string AccountNumber = "00000000";
        public const string AccountNumber2 = "";
    }
}
